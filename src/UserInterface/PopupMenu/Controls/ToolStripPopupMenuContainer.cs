/*
 * Opens the popup when its tool-strip button is clicked: below the button, lined up with its left
 * or right edge by MenuAlignment, or with the tool strip's edge when AlignWithToolStrip is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls
{
    public class ToolStripPopupMenuContainer : PopupMenuContainer
    {
        private readonly ToolStripItem button;

        public ToolStripPopupMenuContainer(ToolStripItem button)
        {
            this.button = button;
            button.Click += (sender, e) => ShowMenu();
        }

        public bool AlignWithToolStrip { get; set; }

        protected override Control Parent
        {
            get { return button.Owner; }
        }

        protected override void ShowMenu()
        {
            ToolStrip toolStrip = button.Owner;
            if (toolStrip == null || Control == null)
            {
                return;
            }

            base.ShowMenu();

            Rectangle bounds = button.Bounds;
            bool right = MenuAlignment == LeftRightAlignment.Right;
            int left = right ? bounds.Right - Control.Width : bounds.Left;
            if (AlignWithToolStrip)
            {
                left = right ? toolStrip.Width - Control.Width : 0;
            }
            Menu.Show(toolStrip, new Point(left, bounds.Bottom));
        }
    }
}
