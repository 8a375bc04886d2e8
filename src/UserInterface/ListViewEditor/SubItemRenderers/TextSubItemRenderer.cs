/*
 * The default renderer: draws the cell's value as plain text, converted the way the list view
 * converts it, with a null value drawn as an empty string.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
    public class TextSubItemRenderer : SubItemRenderer
    {
        public TextSubItemRenderer(ListViewItem item, ColumnProperty property)
            : base(item, property)
        {
        }

        public override string TextValue
        {
            get
            {
                object value = Value;
                if (value == null)
                {
                    return "";
                }
                return TypeDescriptor.GetConverter(value).ConvertToString(value);
            }
        }
    }
}
