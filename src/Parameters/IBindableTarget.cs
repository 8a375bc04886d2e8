namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    /// <summary>
    /// A target that can be dragged onto a parameter to bind it; the caller's drag payload.
    /// </summary>
    public interface IBindableTarget
    {
        string Name { get; }
    }
}
