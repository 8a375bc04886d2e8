/*
 * Writes Guid values as XML text in Guid.ToString's default hyphenated form and reads them back
 * with the Guid constructor, which throws on malformed text.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    internal class XmlGuidType : XmlType
    {
        public XmlGuidType() : base(typeof(Guid)) { }

        public override object ReadObject(XmlTypeNode node)
        {
            return new Guid(node.Text);
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            Guid guidValue = (Guid)value;
            writer.WriteString(guidValue.ToString());
        }
    }
}
