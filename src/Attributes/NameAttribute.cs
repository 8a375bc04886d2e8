/*
 * Attribute carrying a string name, which it hands unchanged to the ValueAttribute base.
 */
namespace Renlerix.Enterprise.Infrastructure.Attributes
{
    public class NameAttribute : ValueAttribute
    {
        public NameAttribute(string name) : base(name)
        {
            // Intentionally left empty.
        }
    }
}
