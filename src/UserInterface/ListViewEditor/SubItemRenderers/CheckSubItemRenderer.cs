/*
 * Draws a boolean list-view cell as a check image and records the text shown for it.
 */
using System.Drawing;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Drawing;
using Renlerix.Enterprise.Infrastructure.Properties;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
    public class CheckSubItemRenderer : SubItemRenderer
    {
        public CheckSubItemRenderer(ListViewItem item, ColumnProperty property)
            : base(item, property)
        {
        }

        /// <summary>
        /// Value must be a boxed bool; anything else throws on the cast.
        /// </summary>
        protected bool BoolValue
        {
            get { return (bool) Value; }
        }

        public override string TextValue
        {
            get { return BoolValue.ToString(); }
        }

        protected override void DrawSubItem(Graphics graphics, Rectangle bounds)
        {
            string text = TextValue;

            DrawBackground(graphics, bounds);

            if (BoolValue)
            {
                Bitmap image = Properties.Resources.check_black;

                // A selected row in a focused list gets the white image instead of the black one.
                if (item.Selected && listView.Focused)
                {
                    image = Properties.Resources.check_white;
                }

                graphics.DrawImage(image, bounds, ContentAlignment.TopCenter);
            }

            // Records True or False as the displayed text, even though only an image is drawn, and
            // nothing is drawn for false.
            displayedValue = TextValue;
        }
    }
}
