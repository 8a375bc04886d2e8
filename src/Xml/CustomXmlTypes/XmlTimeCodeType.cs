/*
 * Serializes time codes as plain text; reading parses that text against a shared frame rate.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes {
	using System;
	using TimeCode;
	public class XmlTimeCodeType:XmlType {
		public XmlTimeCodeType()
			: base(typeof(TimeCode)) {
			isBasicType = true;
		}
		public override Object ReadObject(XmlTypeNode node) {
			// The frame rate comes from whatever XmlFrameRateType last recorded, so the read order
			// matters.
			return new TimeCode(XmlFrameRateType.LastUsed, node.Text);
		}

		public override void WriteObject(XmlTypeWriter writer, Object value, XmlWriteParameters parameters) {
			string text = ConvertTypeToText(value);
			writer.WriteString(text);
		}
	}
}
