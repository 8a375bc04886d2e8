namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    /// <summary>
    /// Supplies the parameter lists that ParameterEditorListControl edits; handed in by the caller.
    /// </summary>
    public interface IParameterListProvider
    {
        string[] SupportedParameterListNames { get; }

        ParameterList Provide(string listName);
    }
}
