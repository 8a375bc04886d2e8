/*
 * Keeps one editing control lying over a single column's subitem in a list view, loading and
 * showing the value of the row it sits on. UpdateEditor binds the editor to an item, copies the
 * property's value into the control and then sets the control's bounds and visibility.
 * ShouldUpdate checks the bound subitem, visibility, value and bounds against a given item to
 * decide whether a fresh UpdateEditor call is needed. A subclass must create its control,
 * subscribe OnValueChanged and call InitializeControl in its constructor, because every later step
 * uses that control. The numeric subclass clamps incoming values to a minimum and maximum read
 * from attributes.
 */
using System;
using System.Windows.Forms;

using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public abstract class SubItemEditor
    {
        protected ColumnHeader column;
        protected ColumnProperty property;
        protected ListViewItem item;
        protected ListViewItem.ListViewSubItem subItem;
        protected Control control;
        /// <summary>
        /// True only while UpdateEditor writes Value. OnValueChanged then returns early, so loading
        /// a row's value does not raise ValueChanged as if the user had edited it.
        /// </summary>
        protected bool updatingEditor;
        public event Action<SubItemEditor> ValueChanged;
        public event Action<SubItemEditor> VisibleChanged;

        /// <summary>
        /// The column is read once here. Its Index is reused later to pick the subitem from every
        /// item.
        /// </summary>
        protected SubItemEditor(ColumnProperty property)
        {
            this.property = property;
            this.column = property.Column;
        }

        public ColumnHeader Column
        {
            get
            {
                return column;
            }
        }

        public virtual Control Control
        {
            get
            {
                return control;
            }
        }

        public ColumnProperty Property
        {
            get
            {
                return property;
            }
        }

        public ListViewItem.ListViewSubItem SubItem
        {
            get
            {
                return subItem;
            }
        }

        public abstract object Value { get; set; }

        protected virtual int GetLeft(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Left;
        }

        protected virtual int GetTop(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Top;
        }

        /// <summary>
        /// The width comes from the column rather than from the subitem bounds.
        /// </summary>
        protected virtual int GetWidth(ListViewItem.ListViewSubItem subItem)
        {
            return this.Column.Width;
        }

        protected virtual int GetHeight(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Height;
        }

        /// <summary>
        /// The editor is shown only for a non-null item that passes IsEnabled, and only while the
        /// owning list view has focus.
        /// </summary>
        protected virtual bool GetVisible(ListViewItem item)
        {
            if (item == null)
            {
                return false;
            }

            if (item.IsEnabled() == false)
            {
                return false;
            }

            return item.ListView.Focused;
        }

        /// <summary>
        /// Until this runs, control is null, so ShouldUpdate, UpdateEditor and SetToolTip would
        /// throw.
        /// </summary>
        protected void InitializeControl(Control control)
        {
            this.control = control;
            this.control.VisibleChanged += new EventHandler(ControlVisibleChanged);
        }

        /// <summary>
        /// The signature matches EventHandler, so subclasses can hook it straight to their
        /// control's change event.
        /// </summary>
        protected void OnValueChanged(object sender, EventArgs e)
        {
            if (updatingEditor)
            {
                return;
            }

            if (ValueChanged != null)
            {
                ValueChanged.Invoke(this);
            }
        }

        protected void ControlVisibleChanged(object sender, EventArgs e)
        {
            if (VisibleChanged != null)
            {
                VisibleChanged.Invoke(this);
            }
        }

        public virtual void SetToolTip(ToolTip toolTip)
        {
            toolTip.SetToolTip(this.control, this.property.ToolTip);
        }

        public bool ShouldUpdate()
        {
            return ShouldUpdate(this.item);
        }

        /// <summary>
        /// The checks run from cheapest to dearest. If the item has no subitem at this column's
        /// index (index 3 with only 3 subitems), itemSubItem stays null and only identity,
        /// visibility and value are compared.
        /// </summary>
        public virtual bool ShouldUpdate(ListViewItem item)
        {
            ListViewItem.ListViewSubItem itemSubItem = null;

            if (item != null)
            {
                if (item.SubItems.Count > this.column.Index)
                {
                    itemSubItem = item.SubItems[this.column.Index];
                }
            }

            if (this.subItem != itemSubItem)
            {
                return true;
            }

            if (this.control.Visible != GetVisible(item))
            {
                return true;
            }

            if (item == null)
            {
                return false;
            }

            var itemValue = this.property.GetValue(item.Tag);
            // Equals compares the boxed values, so the value must come back from the Value getter
            // in the same type the property returns.
            if (itemValue.Equals(this.Value) == false)
            {
                return true;
            }

            if (itemSubItem == null)
            {
                return false;
            }

            // Bounds are compared only when a subitem exists. They use the same Get* methods as
            // UpdateEditor, so an override changes both sides alike.
            if (this.control.Left != GetLeft(itemSubItem))
            {
                return true;
            }

            if (this.control.Top != GetTop(itemSubItem))
            {
                return true;
            }

            if (this.control.Width != GetWidth(itemSubItem))
            {
                return true;
            }

            if (this.control.Height != GetHeight(itemSubItem))
            {
                return true;
            }

            return false;
        }

        public void UpdateEditor()
        {
            UpdateEditor(this.item);
        }

        /// <summary>
        /// The item is stored even when the editor ends up hidden, so the parameterless overloads
        /// go on checking the same row.
        /// </summary>
        public virtual void UpdateEditor(ListViewItem item)
        {
            this.item = item;
            this.subItem = null;

            if (item != null)
            {
                if (item.SubItems.Count > this.column.Index)
                {
                    this.subItem = item.SubItems[this.column.Index];
                }
            }

            if ((this.subItem == null) ||
                (GetVisible(item) == false))
            {
                this.control.Visible = false;
                return;
            }

            // The flag stays set only around the Value write. An exception from the setter would
            // leave it true and silence later ValueChanged events.
            updatingEditor = true;
            this.Value = this.property.GetValue(item.Tag);
            updatingEditor = false;

            // The value is set before the bounds, and Visible is set last.
            this.control.Left = GetLeft(this.subItem);
            this.control.Top = GetTop(this.subItem);
            this.control.Width = GetWidth(this.subItem);
            this.control.Height = GetHeight(this.subItem);
            this.control.Visible = true;
        }
    }

    public class NumericUpDownSubItemEditor : SubItemEditor
    {
        protected SubItemControls.NumericUpDownControl numericUpDown;

        public NumericUpDownSubItemEditor(ColumnProperty property)
            : base(property)
        {
            // Int32.MinValue and Int32.MaxValue are passed as fallbacks for when the property has
            // no Minimum or Maximum attribute.
            this.numericUpDown = new SubItemControls.NumericUpDownControl
            {
                Minimum = property.GetAttribute<Infrastructure.Attributes.MinimumAttribute, int>(Int32.MinValue),
                Maximum = property.GetAttribute<Infrastructure.Attributes.MaximumAttribute, int>(Int32.MaxValue),
            };
            this.numericUpDown.ValueChanged += new EventHandler(OnValueChanged);
            InitializeControl(this.numericUpDown);
        }

        public override object Value
        {
            get
            {
                // The control's value is cast to int, which drops any fractional part.
                return (int)this.numericUpDown.Value;
            }
            set
            {
                int i;
                // The value is parsed from its string form. With Maximum 100, a value of 150
                // becomes 100, and text that does not parse, such as "abc", falls back to Minimum.
                if (Int32.TryParse(value.ToString(), out i))
                {
                    if (i < this.numericUpDown.Minimum)
                    {
                        this.numericUpDown.Value = this.numericUpDown.Minimum;
                        return;
                    }

                    if (i > this.numericUpDown.Maximum)
                    {
                        this.numericUpDown.Value = this.numericUpDown.Maximum;
                        return;
                    }

                    this.numericUpDown.Value = i;
                    return;
                }

                this.numericUpDown.Value = this.numericUpDown.Minimum;
            }
        }

        /// <summary>
        /// The control is nudged 1 pixel right and made 4 pixels narrower than the column, so it
        /// sits inside the cell's edges.
        /// </summary>
        protected override int GetLeft(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Left + 1;
        }

        protected override int GetTop(ListViewItem.ListViewSubItem subItem)
        {
            // The vertical offset comes from GetCenterOffset, applied to the cell height and to
            // the control's own height less one.
            int offset = ((subItem.Bounds.Height).GetCenterOffset(this.numericUpDown.Height - 1));
            return subItem.Bounds.Top + offset;
        }

        protected override int GetWidth(ListViewItem.ListViewSubItem subItem)
        {
            return this.Column.Width - 4;
        }

        /// <summary>
        /// This returns the control's own height, so the Height assignment in UpdateEditor leaves
        /// it unchanged.
        /// </summary>
        protected override int GetHeight(ListViewItem.ListViewSubItem subItem)
        {
            return numericUpDown.Height;
        }

        /// <summary>
        /// The tooltip is handed to the numeric control's own SetToolTip rather than set directly
        /// on the control.
        /// </summary>
        public override void SetToolTip(ToolTip toolTip)
        {
            this.numericUpDown.SetToolTip(toolTip, this.property.ToolTip);
        }
    }
}
