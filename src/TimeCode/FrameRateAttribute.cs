/*
 * Attribute that tags a member with a frame rate, handing the double unchanged to the
 * ValueAttribute base constructor.
 */
using Renlerix.Enterprise.Infrastructure.Attributes;
using Renlerix.Enterprise.Infrastructure.Converters;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
    public class FrameRateAttribute : ValueAttribute
    {
        public FrameRateAttribute(double frameRate) : base(frameRate)
        {
            // Intentionally left empty.
        }
    }
}
