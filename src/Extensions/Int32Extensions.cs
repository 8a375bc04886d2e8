/*
 * Extends int with an inclusive range test, e.g. 5.Between(1, 5) is true.
 */
namespace Renlerix.Enterprise.Infrastructure.Extensions
{
    public static class Int32Extensions
    {
        public static bool Between(this int value, int minimum, int maximum)
        {
            // If minimum exceeds maximum, no value passes, so this returns false.
            return value >= minimum && value <= maximum;
        }
    }
}
