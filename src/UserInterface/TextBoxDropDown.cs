/*
 * Combines an editable text box with a button that toggles a drop-down menu of objects and
 * commands. LoadObjects fills the menu by reflection, one item per object, with the object in Tag
 * and a string property as the item's text. Picking an item makes it SelectedObject, copies its
 * text into the box and keeps the item in textBox.Tag. Typing is mirrored into that item at once,
 * but the object itself changes only in ChangeText, where TextChanging handlers may veto the edit.
 * Items tagged with an Action run it when clicked instead of raising ItemClicked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.Properties;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class TextBoxDropDown : UserControl
    {
        /// <summary>
        /// Set only by the SelectedObject setter, and only when a menu item holds an equal object.
        /// </summary>
        private object selectedObject = null;
        /// <summary>
        /// Tracks whether the last button click opened the menu, so that the next click closes it.
        /// Item clicks, leaving the button and most menu closes reset it.
        /// </summary>
        private bool menuIsShowing = false;
        /// <summary>
        /// The string property that supplies item text and receives committed edits. It stays null
        /// until LoadObjects finds a matching property, and while it is null ChangeText writes
        /// nothing back.
        /// </summary>
        private PropertyInfo propertyInfo;
        private ToolTip tooltip;
        private IContainer components;
        private TextBox textBox;
        private Button button;
        private ContextMenuStrip contextMenuStrip;

        public TextBoxDropDown()
        {
            this.InitializeComponent();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.contextMenuStrip.ShowImageMargin = false;
            this.contextMenuStrip.Margin = new Padding(0);
            // The control is kept exactly one text box high, here and in OnResize.
            this.Height = this.textBox.Height;
            // Enter and focus loss are two of the three points where an edit is committed through
            // ChangeText.
            this.textBox.PreviewKeyDown += this.textBox_PreviewKeyDown;
            this.textBox.LostFocus += this.textBox_LostFocus;

            this.tooltip = new ToolTip(this.components);
            this.tooltip.SetToolTip(this, string.Empty);
        }

        private void ClearAllCheckedItems()
        {
            foreach (var item in this.Items)
            {
                if (item is ToolStripMenuItem)
                {
                    (item as ToolStripMenuItem).Checked = false;
                }
            }
        }

        /// <summary>
        /// Only an OK result commits the pending edit. Any other close leaves the edit neither
        /// written back nor reverted.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (sender is Form)
            {
                if ((sender as Form).DialogResult == DialogResult.OK)
                {
                    this.ChangeText();
                }
            }
        }

        private void RegisterFormClosingEvent()
        {
            Form form = this.ParentForm;
            if (form != null)
            {
                // Removing before adding keeps a single subscription, since both OnParentChanged
                // and OnHandleCreated call this for the same form.
                form.FormClosing -= this.OnFormClosing;
                form.FormClosing += this.OnFormClosing;
            }
        }

        public event ToolStripItemClickedEventHandler ItemClicked;

        public event Action<object> ObjectRemoved;

        public event EventHandler<TextChangingEventArgs> TextChanging;

        public event EventHandler TextChanged;

        public event EventHandler SelectedObjectChanged;
        /// <summary>
        /// Turning this on marks only the first item whose Tag equals the selected object and
        /// leaves other checks alone. Turning it off clears every check mark.
        /// </summary>
        public bool CheckSelectedItems
        {
            get
            {
                return this.checkSelectedItems;
            }

            set
            {
                this.checkSelectedItems = value;
                if (this.checkSelectedItems)
                {
                    if (this.selectedObject == null)
                    {
                        return;
                    }

                    foreach (var item in this.Items.OfType<ToolStripMenuItem>().Select((ToolStripMenuItem item) => item).Where((ToolStripMenuItem menuItem) => this.selectedObject.Equals(menuItem.Tag)))
                    {
                        item.Checked = true;
                        break;
                    }
                }
                else
                {
                    this.ClearAllCheckedItems();
                }
            }
        }
        private bool checkSelectedItems = true;
        [Browsable(false)]
        public object SelectedObject
        {
            get
            {
                return this.selectedObject;
            }

            set
            {
                // The handler is detached while the text is replaced because textBox.Tag still
                // points at the old item until below. Otherwise the handler would copy the new
                // text into that old item.
                this.textBox.TextChanged -= this.textBox_TextChanged;
                bool isChanged = false;
                foreach (var item in this.Items)
                {
                    if (item is ToolStripMenuItem)
                    {
                        ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                        if (menuItem.Tag != null)
                        {
                            // Types must match exactly as well as by Equals, and a null value
                            // never matches. Setting null, or an object not in the menu, therefore
                            // changes nothing and raises no event.
                            if (menuItem.Tag.GetType() == value?.GetType() && menuItem.Tag.Equals(value))
                            {
                                this.ClearAllCheckedItems();
                                if (this.CheckSelectedItems)
                                {
                                    menuItem.Checked = true;
                                }

                                this.textBox.Text = menuItem.Text;
                                this.textBox.Tag = menuItem;
                                this.selectedObject = value;
                                isChanged = true;
                                break;
                            }
                        }
                    }
                }

                if (isChanged)
                {
                    // Raised on every match, including reselecting the object that was already
                    // selected.
                    this.SelectedObjectChanged.DynamicRaise(new object[]{this, EventArgs.Empty});
                }

                this.textBox.TextChanged += this.textBox_TextChanged;
            }
        }
        public bool ReadOnlyText
        {
            get
            {
                return this.textBox.ReadOnly;
            }

            set
            {
                this.textBox.ReadOnly = value;
            }
        }

        public override string Text
        {
            get
            {
                return this.textBox.Text;
            }

            // Setting Text updates the box and the tagged item only. No TextChanging is raised,
            // and the object's property is untouched until ChangeText runs.
            set
            {
                new TextChangingEventArgs(value);
                this.textBox.Text = value;
                if (this.textBox.Tag is ToolStripMenuItem)
                {
                    (this.textBox.Tag as ToolStripMenuItem).Text = value;
                }
            }
        }

        public virtual Image DropDownImage
        {
            get
            {
                return this.button.Image;
            }

            set
            {
                // Null falls back to the built-in down arrow image.
                this.button.Image = value ?? Properties.Resources.down;
            }
        }

        public virtual string Tooltip
        {
            get
            {
                return this.tooltip.GetToolTip(this);
            }

            set
            {
                this.tooltip.SetToolTip(this, value);
            }
        }

        [Browsable(false)]
        public Type SelectableObjectType { get; set; }

        public ToolStripItemCollection Items
        {
            get
            {
                return this.contextMenuStrip.Items;
            }
        }

        protected override void OnParentChanged( EventArgs e )
        {
            base.OnParentChanged( e );
            this.RegisterFormClosingEvent();
        }

        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );
            // A parent added to its form after this control was placed raises no ParentChanged here.
            this.RegisterFormClosingEvent();
        }

        public void AddSeperator()
        {
            this.Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// The Action in Tag is run by contextMenuStrip_ItemClicked, which then skips ItemClicked
        /// for this item.
        /// </summary>
        public ToolStripMenuItem AddCommand(string text, Action command)
        {
            ToolStripMenuItem item = new ToolStripMenuItem
                                     {
                                         Text = text,
                                         Tag = command,
                                         Enabled = true
                                     };
            this.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Reads item text through reflection: with LoadObjects(list, "Name"), each item shows its
        /// object's Name and carries the object in Tag. The property must be a public string
        /// property with that name, or the menu is left empty. An optional string ToolTipText
        /// property fills the item tooltips.
        /// </summary>
        public void LoadObjects<T>(ListObject<T> objects, string property)
        {
            this.SelectableObjectType = typeof(T);
            var properties = this.SelectableObjectType.GetProperties();

            //If a property is used to display text, get it's propertyInfo.
            this.propertyInfo = properties.FirstOrDefault(info => info.Name == property && info.PropertyType == typeof(string));

            // If a property is used to display toolTipText then get the propertyInfo
            var propInfo = properties.FirstOrDefault(info => info.Name == "ToolTipText" && info.PropertyType == typeof(string));

            // Clearing comes before the checks, so commands and separators added earlier are
            // removed too. A null list or a missing property leaves the menu empty, while
            // SelectableObjectType is still set to T.
            this.Items.Clear();

            if (objects == null || this.propertyInfo == null)
            {
                return;
            }

            foreach (T obj in objects)
            {
                var text = (string)this.propertyInfo.GetValue( obj, null );
                var item = this.Items.Add(text);
                item.Tag = obj;
                item.ToolTipText = propInfo != null ? (string)propInfo.GetValue(obj, null) : string.Empty;
            }
        }

        public void SelectAll()
        {
            this.textBox.SelectAll();
        }

        protected override void OnResize( EventArgs e )
        {
            base.OnResize( e );
            this.Height = this.textBox.Height;
            this.button.Height = this.textBox.Height;
        }

        /// <summary>
        /// The menu is made as wide as the control and opened just below it.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (!this.menuIsShowing)
            {
                this.contextMenuStrip.Width = this.Width;
                this.contextMenuStrip.Show(this, new Point(0, this.Height));
                this.menuIsShowing = true;
            }
            else
            {
                this.contextMenuStrip.Hide();
                this.menuIsShowing = false;
            }
        }
        /// <summary>
        /// Removes only the first item whose Tag has exactly the type of obj and equals it.
        /// ObjectRemoved fires only when an item was removed.
        /// </summary>
        public bool Remove(object obj)
        {
            bool found = false;
            foreach (ToolStripItem item in this.Items)
            {
                if (item is ToolStripMenuItem)
                {
                    ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                    if (menuItem.Tag.GetType() == obj.GetType() && menuItem.Tag.Equals(obj))
                    {
                        this.Items.Remove(item);
                        found = true;
                        break;
                    }
                }
            }

            if (found)
            {
                this.ObjectRemoved.DynamicRaise(new object[]{obj});
            }

            return found;
        }

        /// <summary>
        /// Unlike Remove, this needs only Equals, not the same exact type. Null returns false.
        /// </summary>
        public bool Contains( object obj )
        {
            if ( obj != null ) {
                return this.Items.OfType<ToolStripMenuItem>().Select( ( ToolStripMenuItem item ) => item ).Any( ( ToolStripMenuItem menuItem ) => obj.Equals( menuItem.Tag ) );
            }
            return false;
        }

        /// <summary>
        /// Mirrors every edit into the selected item right away, so the menu shows the new text
        /// before it is committed.
        /// </summary>
        private void textBox_TextChanged( object sender, EventArgs e )
        {
            if ( this.textBox.Tag is ToolStripMenuItem ) {
                ( this.textBox.Tag as ToolStripMenuItem ).Text = this.textBox.Text;
            }
        }

        /// <summary>
        /// Commits an edit: originalText is read from the object's property, and only a different
        /// text goes further. With Name "Alpha" and the box holding "Beta", TextChanging gets
        /// "Beta". Unless a handler clears Change, Name becomes "Beta" and TextChanged follows;
        /// otherwise the box and the item go back to "Alpha". After a write the texts match, so a
        /// later Enter, focus loss or OK close does nothing.
        /// </summary>
        private void ChangeText()
        {
            if (this.textBox.Tag is ToolStripMenuItem)
            {
                ToolStripMenuItem menuItem = this.textBox.Tag as ToolStripMenuItem;
                // When the object is not of SelectableObjectType, or no property is known,
                // originalText is empty. Any non-empty text then still raises TextChanging, but
                // nothing is written back.
                string originalText = menuItem.Tag.GetType() == this.SelectableObjectType && this.propertyInfo != null ? (string)this.propertyInfo.GetValue(menuItem.Tag, null) : string.Empty;
                if (originalText != this.textBox.Text)
                {
                    TextChangingEventArgs args = new TextChangingEventArgs(this.textBox.Text);
                    this.TextChanging.DynamicRaise(new object[]{this, args});

                    if (args.Change)
                    {
                        if (menuItem.Tag.GetType() == this.SelectableObjectType && this.propertyInfo != null)
                        {
                            this.propertyInfo.SetValue(menuItem.Tag, this.textBox.Text, null);
                            this.TextChanged.DynamicRaise(new object[]{this, EventArgs.Empty});
                        }
                    }
                    else
                    {
                        this.textBox.Text = menuItem.Text = originalText;
                    }
                }
            }
        }

        private void textBox_PreviewKeyDown( object sender, PreviewKeyDownEventArgs e ) {
            if ( e.KeyCode == Keys.Return ) {
                this.ChangeText();
            }
        }

        private void textBox_LostFocus( object sender, EventArgs e )
        {
            this.ChangeText();
        }

        private void contextMenuStrip_ItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            // Any item click closes the menu, so the next button click opens it again.
            this.menuIsShowing = false;

            // Only items tagged with an object of exactly SelectableObjectType become the
            // selection. Such items then also raise ItemClicked below.
            if (e.ClickedItem is ToolStripMenuItem && e.ClickedItem.Tag.GetType() == this.SelectableObjectType)
            {
                this.SelectedObject = e.ClickedItem.Tag;
            }

            if (e.ClickedItem.Tag is Action)
            {
                (e.ClickedItem.Tag as Action).DynamicInvoke();
            }
            else
            {
                this.ItemClicked.DynamicRaise(new object[]{this, e});
            }
        }
        private void button_Leave( object sender, EventArgs e ) {
            this.menuIsShowing = false;
        }

        private void contextMenuStrip_Closed( object sender, ToolStripDropDownClosedEventArgs e )
        {
            // A click on the button closes the menu first; the flag stays so that click only hides it.
            if (e.CloseReason != ToolStripDropDownCloseReason.AppClicked || !this.button.Bounds.Contains(this.PointToClient(Cursor.Position)))
            {
                this.menuIsShowing = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The menu belongs to the components container, so disposing the control disposes it too.
        /// ShowCheckMargin leaves room for the check marks set by CheckSelectedItems and
        /// SelectedObject.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.textBox = new TextBox();
            this.button = new Button();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.SuspendLayout();

            // textBox
            this.textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBox.Location = new Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new Size(112, 20);
            this.textBox.TabIndex = 0;
            this.textBox.TextChanged += this.textBox_TextChanged;

            // button
            this.button.Dock = DockStyle.Right;
            this.button.Image = Properties.Resources.down;
            this.button.Location = new Point(111, 0);
            this.button.Name = "button";
            this.button.Size = new Size(20, 22);
            this.button.TabIndex = 1;
            this.button.UseVisualStyleBackColor = true;
            this.button.Click += this.button_Click;
            this.button.Leave += this.button_Leave;

            // contextMenuStrip
            this.contextMenuStrip.Name = "contextMenuStrip1";
            this.contextMenuStrip.ShowCheckMargin = true;
            this.contextMenuStrip.Size = new Size(83, 4);
            this.contextMenuStrip.ItemClicked += this.contextMenuStrip_ItemClicked;
            this.contextMenuStrip.Closed += this.contextMenuStrip_Closed;

            // TextBoxDropDown
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.button);
            this.Controls.Add(this.textBox);
            this.Name = "TextBoxDropDown";
            this.Size = new Size(131, 22);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
