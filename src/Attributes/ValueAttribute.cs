using System;

namespace Renlerix.Enterprise.Infrastructure.Attributes
{
    /// <summary>
    /// Base of the attributes that carry one value, read back through Value.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public abstract class ValueAttribute : Attribute
    {
        protected object value;

        protected ValueAttribute(object value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }
    }
}
