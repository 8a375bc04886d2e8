/*
 * Hosts a TextBoxDropDown on a ToolStrip and exposes its selection, items, text and commands by
 * forwarding each member to it. The constructor subscribes once to each of the control's five
 * events and raises the matching event of this host. Subscribers therefore see the host as sender,
 * while the event arguments pass through unchanged. All state, including the menu items and the
 * selected object, lives in the hosted control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Objects;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripTextBoxDropDown : ToolStripControlHost
    {
        /// <summary>
        /// The hosted control, the same instance as Control; every member below reads or writes it.
        /// </summary>
        protected TextBoxDropDown textBox;

        public event ToolStripItemClickedEventHandler ItemClicked;

        public event Action<object> ObjectRemoved;

        public event EventHandler TextChanged;

        public event EventHandler<TextChangingEventArgs> TextChanging;

        public event EventHandler SelectedObjectChanged;

        public ToolStripTextBoxDropDown()
            : base(new TextBoxDropDown())
        {
            this.textBox = this.Control as TextBoxDropDown;
            // Each relay swaps in this host for the inner control as sender. ObjectRemoved has no
            // sender and passes the removed object as is.
            this.textBox.ItemClicked += (sender, args) => this.ItemClicked.DynamicRaise(new object[]{this, args});
            this.textBox.TextChanging += (sender, args) => this.TextChanging.DynamicRaise(new object[]{this, args});
            this.textBox.TextChanged += (sender, args) => this.TextChanged.DynamicRaise(new object[]{this, args});
            this.textBox.ObjectRemoved += (obj) => this.ObjectRemoved.DynamicRaise(new object[]{obj});
            this.textBox.SelectedObjectChanged += (sender, args) => this.SelectedObjectChanged.DynamicRaise(new object[]{this, args});
        }

        /// <summary>
        /// Selection follows the inner rules: the object must already be in the menu with an
        /// exactly matching type, or nothing changes.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                return this.textBox.SelectedObject;
            }

            set
            {
                this.textBox.SelectedObject = value;
            }
        }

        public Image DropDownImage
        {
            get
            {
                return this.textBox.DropDownImage;
            }

            set
            {
                this.textBox.DropDownImage = value;
            }
        }

        public string ToolTip
        {
            get
            {
                return this.textBox.Tooltip;
            }

            set
            {
                this.textBox.Tooltip = value;
            }
        }
        public bool CheckSelectedItems
        {
            get
            {
                return this.textBox.CheckSelectedItems;
            }

            set
            {
                this.textBox.CheckSelectedItems = value;
            }
        }

        public Type SelectableObjectType
        {
            get
            {
                return this.textBox.SelectableObjectType;
            }

            set
            {
                this.textBox.SelectableObjectType = value;
            }
        }

        public bool ReadOnlyText
        {
            get
            {
                return this.textBox.ReadOnlyText;
            }

            set
            {
                this.textBox.ReadOnlyText = value;
            }
        }

        /// <summary>
        /// Text goes to the inner box and its selected item without raising TextChanging.
        /// Committing still waits for Enter, focus loss or an OK form close.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.textBox.Text;
            }

            set
            {
                this.textBox.Text = value;
            }
        }

        /// <summary>
        /// The same collection as the inner menu, so adding items here changes the drop-down
        /// directly.
        /// </summary>
        public ToolStripItemCollection Items
        {
            get
            {
                return this.textBox.Items;
            }
        }

        public void AddSeperator()
        {
            this.textBox.AddSeperator();
        }

        public ToolStripMenuItem AddCommand( string text, Action command )
        {
            return this.textBox.AddCommand( text, command );
        }
        /// <summary>
        /// The inner call clears the whole menu, including commands added through AddCommand,
        /// before loading.
        /// </summary>
        public void LoadObjects<T>( ListObject<T> objects, string property )
        {
            this.textBox.LoadObjects( objects, property );
        }
        public void SelectAll()
        {
            this.textBox.SelectAll();
        }

        public bool Contains( object obj )
        {
            return this.textBox.Contains( obj );
        }
        public bool Remove( object obj )
        {
            return this.textBox.Remove( obj );
        }
    }
}
