using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes
{
    /// <summary>
    /// Marks the bool property that turns a row of the list-view editor on and off.
    /// </summary>
    public class EnabledPropertyAttribute : ValueAttribute
    {
        public EnabledPropertyAttribute()
            : base(true)
        {
        }
    }
}
