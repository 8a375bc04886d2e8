/*
 * Stores an integer maximum as a ValueAttribute value, readable via GetIntAttribute.
 */
namespace Renlerix.Enterprise.Infrastructure.Attributes
{
    public class MaximumAttribute : ValueAttribute
    {
        public MaximumAttribute(int maximum) : base(maximum) { }
    }
}
