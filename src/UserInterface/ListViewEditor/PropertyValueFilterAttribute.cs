using System;
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
    /// <summary>
    /// Names the IPropertyValueFilter type, with a parameterless constructor, that limits the
    /// values offered for a property.
    /// </summary>
    public class PropertyValueFilterAttribute : ValueAttribute
    {
        public PropertyValueFilterAttribute(Type filterType)
            : base(filterType)
        {
        }
    }
}
