/*
 * Shows a control in a popup under a parent control. A subclass names the parent and decides when
 * the popup opens; ShowMenu raises MenuShowing, and closing the popup raises MenuClosing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls
{
    public abstract class PopupMenuContainer : IPopupMenuContainer
    {
        private readonly PopupMenuDropDown menu;

        protected PopupMenuContainer()
        {
            menu = new PopupMenuDropDown(this);
            menu.Closed += (sender, e) =>
            {
                if (MenuClosing != null)
                {
                    MenuClosing(this, EventArgs.Empty);
                }
            };
        }

        public event EventHandler MenuShowing;
        public event EventHandler MenuClosing;

        /// <summary>
        /// The control that the popup shows.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Left puts the popup's left edge under the parent's; Right lines up the right edges.
        /// </summary>
        public LeftRightAlignment MenuAlignment { get; set; }

        public PopupMenuControlBase PopupMenuControlBase { get; set; }

        protected PopupMenuDropDown Menu
        {
            get { return menu; }
        }

        protected abstract Control Parent { get; }

        protected virtual void ShowMenu()
        {
            if (MenuShowing != null)
            {
                MenuShowing(this, EventArgs.Empty);
            }
        }

        protected void OnParentMouseDown(object sender, MouseEventArgs e)
        {
            ShowMenu();
        }

        /// <summary>
        /// The drop-down that holds the container's control.
        /// </summary>
        protected class PopupMenuDropDown : ToolStripDropDown
        {
            private readonly PopupMenuContainer container;

            public PopupMenuDropDown(PopupMenuContainer container)
            {
                this.container = container;
                Padding = Padding.Empty;
            }

            /// <summary>
            /// Opens the popup below the parent, aligned by the container's MenuAlignment.
            /// </summary>
            public void Show(Control parent)
            {
                int width = container.Control == null ? 0 : container.Control.Width;
                int left = container.MenuAlignment == LeftRightAlignment.Right ? parent.Width - width : 0;
                Show(parent, new Point(left, parent.Height));
            }

            /// <summary>
            /// Opens the popup at a point in the parent's coordinates.
            /// </summary>
            public new void Show(Control parent, Point location)
            {
                Items.Clear();
                if (container.Control == null)
                {
                    return;
                }
                Items.Add(new ToolStripControlHost(container.Control) { AutoSize = false, Size = container.Control.Size, Margin = Padding.Empty, Padding = Padding.Empty });
                base.Show(parent, location);
            }
        }
    }
}
