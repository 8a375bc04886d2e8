/*
 * Stores TimeSpan values as element text. They are parsed with TimeSpan.Parse on read and written
 * through the base type's text conversion.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    public class XmlTimeSpanType : XmlType
    {
        public XmlTimeSpanType()
            : base(typeof (TimeSpan))
        {
            isBasicType = true;
        }

        public override object ReadObject(XmlTypeNode node)
        {
            // Example: "01:30:00" reads back as one and a half hours; malformed text throws
            // FormatException.
            return TimeSpan.Parse(node.Text);
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            string text = ConvertTypeToText(value);
            writer.WriteString(text);
        }
    }
}
