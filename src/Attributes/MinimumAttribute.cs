/*
 * Marks a member with an integer minimum, passed to the ValueAttribute base.
 */
using Renlerix.Enterprise.Infrastructure.Resources;

namespace Renlerix.Enterprise.Infrastructure.Attributes
{
    public class MinimumAttribute : ValueAttribute
    {
        public MinimumAttribute(int minimum) : base(minimum)
        {
        }
    }
}
