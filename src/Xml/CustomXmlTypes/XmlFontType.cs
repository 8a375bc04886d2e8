/*
 * Converts Font objects to and from XML. Writing puts the family name, the invariant-culture size
 * and a comma-separated list of set styles into attributes. Reading collects Name, Size and Style
 * child nodes before building a new Font.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    public class XmlFontType : XmlType
    {
        public XmlFontType() :
            base(typeof (Font))
        {
        }

        public override object ReadObject(XmlTypeNode node)
        {
            string name = "";
            // Missing child nodes leave these defaults: an empty name, size zero and Regular
            // style.
            float size = 0;
            FontStyle style = FontStyle.Regular;

            foreach (XmlTypeNode childNode in node.ChildNodes)
            {
                switch (childNode.Name)
                {
                    case "Name":
                        name = childNode.Text;
                        break;
                    case "Size":
                        // Invariant culture keeps the decimal point the same regardless of locale,
                        // matching the writer.
                        size = float.Parse(childNode.Text, CultureInfo.InvariantCulture);
                        break;
                    case "Style":
                        // Example: "Bold,Italic" ORs Bold and Italic into the style; an unknown
                        // name makes Enum.Parse throw.
                        foreach (string s in childNode.Text.Split(','))
                        {
                            var e = (FontStyle) Enum.Parse(typeof (FontStyle), s);
                            style |= e;
                        }
                        break;
                }
            }

            return new Font(name, size, style);
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            var font = value as Font;

            writer.WriteAttribute("Name", font.FontFamily.Name);
            writer.WriteAttribute("Size", font.Size.ToString(CultureInfo.InvariantCulture));

            var styles = Enum.GetValues(typeof(FontStyle)).Cast<FontStyle>();

            var s = "";
            foreach (var style in styles)
            {
                // Regular is zero, so it never passes this test and is never written; a regular
                // font gets no Style attribute at all.
                if ((font.Style & style) != FontStyle.Regular)
                {
                    if (s != "")
                        s += ",";
                    s += style;
                }
            }

            if (s != "")
                writer.WriteAttribute("Style", s); 
        }
    }
}
