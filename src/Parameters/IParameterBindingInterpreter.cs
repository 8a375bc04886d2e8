namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    /// <summary>
    /// Turns a binding-target id into the name that the editors show; handed in by the caller.
    /// </summary>
    public interface IParameterBindingInterpreter
    {
        string GetFriendlyName(string parameterListName, string bindingTarget);
    }
}
