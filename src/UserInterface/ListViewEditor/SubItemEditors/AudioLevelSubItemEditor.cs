/*
 * Edits an audio level inside a list view cell with a narrow, borderless, right-aligned
 * single-line text box placed at fixed offsets in the cell. Typed text becomes an integer passed
 * through AudioLevelSubItemRenderer.ForceLevelBounds. Any level at or below LevelMin is shown as
 * "-∞".
 */
using System;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public class AudioLevelSubItemEditor : TextBoxSubItemEditor
    {
        // All sizes/positions in this class is taken from visual test, please dont
        // change these size/positioning values, unless you are sure.
        protected const int AudioLevelEditorWidth = 18;

        public AudioLevelSubItemEditor(ColumnProperty property)
            : base(property)
        {
            this.textBox.BorderStyle = BorderStyle.None;
            this.textBox.Width = AudioLevelEditorWidth;
            this.textBox.TextAlign = HorizontalAlignment.Right;
        }

        protected override int GetLeft(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Left + 1;
        }

        protected override int GetTop(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Top + 2;
        }

        protected override int GetWidth(ListViewItem.ListViewSubItem subItem)
        {
            return AudioLevelEditorWidth;
        }

        /// <summary>
        /// Always single line, so UpdateEditor never turns on Multiline and the inherited GetHeight
        /// takes its non-multiline branch.
        /// </summary>
        protected override bool GetMultiline(ListViewItem.ListViewSubItem subItem)
        {
            return false;
        }

        public override object Value
        {
            get
            {
                // Empty text or a lone minus sign yields the property's current value read from
                // the item's Tag, so the level stays unchanged.
                if (this.textBox.Text == "" ||
                    this.textBox.Text == "-")
                {
                    return this.property.GetValue(this.item.Tag);
                }

                Int32 result;
                if (Int32.TryParse(this.textBox.Text, out result))
                {
                    result = AudioLevelSubItemRenderer.ForceLevelBounds(result);

                    return result;
                }

                // Any text that fails to parse, including the "-∞" written by the setter, maps to
                // LevelMin, so showing a minimum level and reading it back round-trips.
                return AudioLevelSubItemRenderer.LevelMin;
            }
            set
            {
                // The value must be a boxed Int32, because the cast throws otherwise.
                Int32 currentValue = (Int32)value;
                String newText = currentValue.ToString();
                if (currentValue <= AudioLevelSubItemRenderer.LevelMin)
                {
                    newText = "-∞";
                }

                this.textBox.Text = newText;
            }
        }
    }
}
