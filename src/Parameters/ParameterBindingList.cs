using System.Collections.Generic;

namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    /// <summary>
    /// The ids of the targets that a parameter is bound to.
    /// </summary>
    public class ParameterBindingList : List<string>
    {
    }
}
