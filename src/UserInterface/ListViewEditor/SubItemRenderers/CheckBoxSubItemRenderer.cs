/*
 * Draws the first cell of a row whose list has an enabled property: the row's check box, checked
 * as the enabled property is, followed by the column's text. Its Property is the enabled property,
 * while the column's own editor stays with the cell.
 */
using System.Drawing;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
    public class CheckBoxSubItemRenderer : TextSubItemRenderer
    {
        /// <summary>
        /// The check box sits this many pixels in from the cell's left edge.
        /// </summary>
        private const int CheckBoxLeft = 4;

        private readonly bool drawText;

        public CheckBoxSubItemRenderer(ListViewItem item, ColumnProperty property, bool drawText)
            : base(item, property)
        {
            this.drawText = drawText;
            Editor = property.Editor;
        }

        public static Size CheckBoxSize
        {
            get { return UserInterfaceExtensions.CheckBoxSize; }
        }

        public override ColumnProperty Property
        {
            get { return EnabledProperty ?? property; }
        }

        protected override void DrawSubItem(Graphics graphics, Rectangle bounds)
        {
            string text = TextValue;
            bool isChecked = EnabledProperty != null && (bool)EnabledProperty.GetValue(item.Tag);
            int x = CheckBoxLeft;

            DrawBackground(graphics, bounds);
            graphics.DrawCheckBox(bounds, listView.Enabled, false, false, isChecked, ref x);
            if (drawText)
            {
                graphics.DrawText(text, item.Font, bounds, x + 2, ForeColor, BackColor);
            }
            displayedValue = text;
        }
    }
}
