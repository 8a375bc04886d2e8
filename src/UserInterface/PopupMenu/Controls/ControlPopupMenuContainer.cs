/*
 * Uses an ordinary Control as the popup menu's anchor: the control gets a hand cursor, its
 * MouseDown is routed to the inherited OnParentMouseDown, and the menu is shown against it after
 * the base ShowMenu runs.
 */
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls
{
    public class ControlPopupMenuContainer : PopupMenuContainer
    {
        private readonly Control parent;

        public ControlPopupMenuContainer(Control parent)
        {
            this.parent = parent;
            parent.Cursor = Cursors.Hand;
            parent.MouseDown += OnParentMouseDown;
        }

        protected override Control Parent
        {
            get { return parent; }
        }

        protected override void ShowMenu()
        {
            base.ShowMenu();
            Menu.Show(parent);
        }
    }
}
