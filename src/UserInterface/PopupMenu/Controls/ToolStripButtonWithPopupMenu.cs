/*
 * Toolbar button that shows a popup menu through a ToolStripPopupMenuContainer, handing it the
 * alignment, hosted control and menu control settings. The container's showing and closing events
 * switch the button's Checked state, so the button looks pressed only while the menu is open.
 */
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls
{
    public class ToolStripButtonWithPopupMenu : ToolStripButton, IPopupMenuContainer
    {
        private readonly ToolStripPopupMenuContainer container;
        private bool alignWithToolStrip;

        public ToolStripButtonWithPopupMenu()
        {
            this.container = new ToolStripPopupMenuContainer(this);
            // The lambdas drop the event arguments and call the virtual hooks, so subclasses react
            // by overriding them.
            this.container.MenuShowing += (sender, e) => OnMenuShowing();
            this.container.MenuClosing += (sender, e) => OnMenuClosing();
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Localizable(true)]
        public bool AlignWithToolStrip
        {
            get
            {
                return alignWithToolStrip;
            }
            set
            {
                // Stored here as well as forwarded, so the getter answers from the field rather
                // than from the container.
                alignWithToolStrip = value;
                container.AlignWithToolStrip = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization, so the designer never
        /// writes this value into form code.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public Control Control
        {
            get
            {
                return this.container.Control;
            }
            set
            {
                this.container.Control = value;
            }
        }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Browsable(true)]
        public LeftRightAlignment MenuAlignment
        {
            get { return this.container.MenuAlignment; }
            set { this.container.MenuAlignment = value; }
        }

        [System.ComponentModel.DesignerSerializationVisibilityAttribute(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.ComponentModel.Browsable(false)]
        public PopupMenuControlBase PopupMenuControlBase
        {
            get { return container.PopupMenuControlBase; }
            set { container.PopupMenuControlBase = value; }
        }

        /// <summary>
        /// Overrides that skip the base call leave Checked unchanged.
        /// </summary>
        protected virtual void OnMenuClosing()
        {
            this.Checked = false;
        }

        protected virtual void OnMenuShowing()
        {
            this.Checked = true;
        }
    }
}
