/*
 * Edits an opacity cell as a small, borderless, right-aligned, single-line text box and turns its
 * text into an int for the base editor.
 */
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public class OpacitySubItemEditor : TextBoxSubItemEditor
    {
        /// <summary>
        /// Fixed width in pixels. It sets the box width and is also reported as the editor width
        /// regardless of the column width.
        /// </summary>
        protected const int OpacityEditorWidth = 20;

        public OpacitySubItemEditor(ColumnProperty property)
            : base(property)
        {
            textBox.BorderStyle = BorderStyle.None;
            textBox.Width = OpacityEditorWidth;
            textBox.TextAlign = HorizontalAlignment.Right;
        }

        protected override int GetLeft(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Left + 1;
        }

        protected override int GetTop(ListViewItem.ListViewSubItem subItem)
        {
            // Places the box one pixel right of and two pixels below the cell's top-left corner.
            return subItem.Bounds.Top + 2;
        }

        protected override int GetWidth(ListViewItem.ListViewSubItem subItem)
        {
            return OpacityEditorWidth;
        }

        protected override bool GetMultiline(ListViewItem.ListViewSubItem subItem)
        {
            return false;
        }

        public override object Value
        {
            get
            {
                // While the text is empty or only a minus sign, the value currently stored on the
                // row's Tag object is returned unchanged.
                if (textBox.Text == "" || textBox.Text == "-")
                    return property.GetValue(item.Tag);

                int value;

                // Non-numeric text such as "abc" yields 0, which is not passed through
                // ForceLevelBounds.
                if (!int.TryParse(textBox.Text, out value))
                {
                    return 0;
                }

                // Parsed numbers are limited by the renderer's ForceLevelBounds, so the editor and
                // the renderer keep the same range.
                value = OpacitySubItemRenderer.ForceLevelBounds(value);

                return value;
            }
            set
            {
                // The assigned value must be a boxed int, and it is shown as plain decimal text.
                var opacity = (int) value;
                var text = opacity.ToString();
                textBox.Text = text;
            }
        }
    }
}
