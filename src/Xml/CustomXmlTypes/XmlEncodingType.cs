/*
 * Stores a text Encoding as its web name and restores it by that name.
 */
using System.Text;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    public class XmlEncodingType : XmlType
    {
        public XmlEncodingType()
            : base(typeof (Encoding))
        {
        }

        public override bool IgnoreType
        {
            get { return true; }
        }

        public override object ReadObject(XmlTypeNode node)
        {
            try
            {
                // An unknown or empty name is caught and replaced by Encoding.Default, which is
                // the system's ANSI code page under .NET Framework.
                return Encoding.GetEncoding(node.Text);
            }
            catch
            {
                return Encoding.Default;
            }
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            Encoding encoding = value as Encoding;

            // Example: UTF-8 is written as utf-8, which GetEncoding accepts on read.
            writer.WriteString(encoding.WebName);
        }
    }
}
