/*
 * Carries a Type through the ValueAttribute base and hands it back through the Type property,
 * which is null if the stored value is not a Type.
 */
using System;
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes
{
    public class ListTypeAttribute : ValueAttribute
    {
        public ListTypeAttribute(Type type)
            : base(type)
        {
        }

        public Type Type
        {
            get { return this.value as Type; }
        }
    }
}
