/*
 * Stores a Color as hex text and reads it back. Opaque colors are written as six digits RRGGBB and
 * others as eight digits AARRGGBB. On reading, six digits are taken as opaque and any other length
 * is parsed as given.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    using System.Drawing;
    using System.Globalization;

    using Renlerix.Enterprise.Infrastructure.Xml;

    public class XmlColorType : XmlType
    {
        public XmlColorType()
            : base(typeof(Color))
        {
            this.isBasicType = true;
        }

        public override object ReadObject(XmlTypeNode node)
        {
            string text = node.Text;

            // Colours without an alpha component are fully opaque
            if (node.Text.Length == 6)
            {
                // For example, "FF8000" becomes "FFFF8000", which is alpha 255.
                text = "FF" + text;
            }

            // Hex parsing fills all 32 bits, so an alpha of 0x80 or more yields a negative int,
            // which FromArgb accepts as is.
            int argb = int.Parse(text, NumberStyles.HexNumber);
            return Color.FromArgb(argb);
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            Color color = (Color)value;
            int colorValue = 0;
            string text = "";

            if (color.A == 255)
            {
                // Alpha is dropped for opaque colors; for example, R=255, G=128, B=0 gives
                // 0xFF8000 and the text "FF8000".
                colorValue = (color.R << 16) + (color.G << 8) + color.B;
                text = string.Format("{0:X6}", colorValue);
            }
            else
            {
                colorValue = color.ToArgb();
                // A negative ARGB value still prints as eight hex digits, so alpha 0x80 gives text
                // starting with "80".
                text = string.Format("{0:X8}", colorValue);
            }

            writer.WriteString(text);
        }
    }
}
