/*
 * Attaches a tooltip string to a member by passing it to the ValueAttribute base constructor.
 */
using System;
using Renlerix.Enterprise.Infrastructure.Attributes;
        
namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes
{
    public class ToolTipAttribute : ValueAttribute
    {
        public ToolTipAttribute(String toolTip)
            : base(toolTip)
        {
        }
    }
}
