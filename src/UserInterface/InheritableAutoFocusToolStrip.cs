/*
 * Public subclass of AutoFocusToolStrip that only forwards the container-taking constructor and
 * adds no behavior.
 */
using System.ComponentModel;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class InheritableAutoFocusToolStrip : AutoFocusToolStrip
    {
        public InheritableAutoFocusToolStrip(IContainer container) : base(container)
        {
        }
    }
}
