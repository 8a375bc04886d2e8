/*
 * Edits a list view cell's text with a text box that switches between single-line and multiline
 * layout depending on the cell's height. Every layout override asks GetMultiline, so a subclass
 * that overrides it changes position, size and the Multiline flag together. UpdateEditor applies
 * that flag to the box, and each edit raises OnValueChanged through TextChanged.
 */
using System;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public class TextBoxSubItemEditor : SubItemEditor
    {
        protected TextBox textBox;

        public TextBoxSubItemEditor(ColumnProperty property)
            : base(property)
        {
            this.textBox = new TextBox();
            this.textBox.ScrollBars = ScrollBars.Vertical;
            this.textBox.TextChanged += this.OnValueChanged;
            this.InitializeControl(this.textBox);
        }

        // All sizes/positions in this class is taken from test, please dont
        // change these size/positioning values, unless you are sure.

        protected override int GetLeft(ListViewItem.ListViewSubItem subItem)
        {
            // Multiline boxes start three pixels left of the cell, while single-line boxes start
            // at its left edge.
            if (this.GetMultiline(subItem))
            {
                return subItem.Bounds.Left - 3;
            }

            return subItem.Bounds.Left;
        }

        protected override int GetTop(ListViewItem.ListViewSubItem subItem)
        {
            if (this.GetMultiline(subItem))
            {
                Int32 offset = subItem.Bounds.Height.GetCenterOffset(this.GetHeight(subItem));
                return subItem.Bounds.Top + offset;
            }
            else
            {
                // A single-line box is centred using the text box's own height minus one rather
                // than GetHeight.
                Int32 offset = subItem.Bounds.Height.GetCenterOffset(this.textBox.Height - 1);
                return subItem.Bounds.Top + offset;
            }
        }

        protected override int GetWidth(ListViewItem.ListViewSubItem subItem)
        {
            if (this.GetMultiline(subItem))
            {
                // For example, a 100-pixel column gives a 99-pixel multiline box or a 96-pixel
                // single-line one.
                return this.Column.Width - 1;
            }

            return this.Column.Width - 4;
        }

        protected override int GetHeight(ListViewItem.ListViewSubItem subItem)
        {
            if (this.GetMultiline(subItem))
            {
                // For example, a 30-pixel-high cell exceeds 21, so the box is multiline and 32
                // pixels high; a cell of 21 or less stays single line.
                return subItem.Bounds.Height + 2;
            }
            else
            {
                return base.GetHeight(subItem);
            }
        }

        protected virtual bool GetMultiline(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Height > 21;
        }

        public override object Value
        {
            get
            {
                return this.textBox.Text;
            }
            set
            {
                // A null value throws here, since ToString is called on it.
                this.textBox.Text = value.ToString();
            }
        }

        public override void UpdateEditor(ListViewItem item)
        {
            base.UpdateEditor(item);

            // subItem is checked only after base.UpdateEditor runs, and when it is null the
            // Multiline flag keeps its previous setting.
            if (this.subItem == null)
            {
                // Item have no subitem for this index
                return;
            }

            this.textBox.Multiline = this.GetMultiline(this.subItem);
        }
    }
}
