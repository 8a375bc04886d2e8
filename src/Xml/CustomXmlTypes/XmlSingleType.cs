/*
 * Reads and writes float values as invariant-culture text, using the round-trip "R" format so that
 * a written value parses back to the same float.
 */
using System.Globalization;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes {
    public class XmlSingleType : XmlType {
        public XmlSingleType() : base(typeof(float)) {
        }

        public override object ReadObject(XmlTypeNode node) {
            return float.Parse(node.Text, CultureInfo.InvariantCulture);
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters) {
            string xmlString = ((float)value).ToString("R", CultureInfo.InvariantCulture);
            writer.WriteString(xmlString);
        }
    }
}
