/*
 * Reads and writes byte arrays as Base64 text in XML; reading uses Convert.FromBase64String, which
 * throws FormatException on text that is not valid Base64.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    public class XmlByteArrayType : XmlType
    {
        public XmlByteArrayType()
            : base(typeof(byte[]))
        {
        }

        public override object ReadObject(XmlTypeNode node)
        {
            return Convert.FromBase64String(node.Text);
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            var byteValue = value as byte[];
            writer.WriteBase64(byteValue);
        }
    }
}
