using System.Collections.Generic;
using System.ComponentModel;

namespace Renlerix.Enterprise.Infrastructure.Objects
{
    /// <summary>
    /// A list that raises list-changed notices, so that a grid bound to it follows its changes.
    /// </summary>
    public class ListObject<T> : BindingList<T>
    {
        public new virtual void Add(T item)
        {
            base.Add(item);
        }

        public virtual void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
