using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemControls
{
    /// <summary>
    /// The NumericUpDown that numeric sub-item editors place over a cell.
    /// </summary>
    public class NumericUpDownControl : NumericUpDown
    {
        /// <summary>
        /// Sets the tool tip on the control and on its text box and buttons, which cover it.
        /// </summary>
        public void SetToolTip(ToolTip toolTip, string text)
        {
            toolTip.SetToolTip(this, text);
            foreach (Control child in Controls)
            {
                toolTip.SetToolTip(child, text);
            }
        }
    }
}
