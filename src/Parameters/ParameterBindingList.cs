using System.Collections.Generic;

namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    /// <summary>
    /// The ids of the targets that a parameter is bound to.
    /// </summary>
    public class ParameterBindingList : List<string>
    {
        /// <summary>
        /// Adds the id unless the list holds it already.
        /// </summary>
        public new void Add(string item)
        {
            if (!Contains(item))
                base.Add(item);
        }
    }
}
