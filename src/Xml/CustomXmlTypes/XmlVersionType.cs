using System;
using System.Xml;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
	/// <summary>
	/// Overrides the WriteObject method to write out only the version in text
	/// rather than the Major, Minor, Build, Revision properties.
	/// </summary>
	public class XmlVersionType : XmlType
	{
		/// <summary>
		/// Creates a new XmlVersionType object.
		/// </summary>
		public XmlVersionType() : base(typeof(Version))
		{
		}

		/// <summary>
		/// Returns the object for this XmlType.
		/// </summary>
		/// <param name="node">XML node that serves as the root node for the object to read.</param>
		/// <returns>The read object.</returns>
		public override object ReadObject(XmlTypeNode node)
		{
			// Throws for null or empty text, fewer than two parts, or a non-numeric part such as
			// 1.x.
			return new Version(node.Text);
		}

		/// <summary>
		/// Writes the specified Version.
		/// </summary>
		/// <param name="writer">XmlTypeWriter to use to write the object.</param>
		/// <param name="value">Object to write.</param>
		/// <param name="parameters">XmWriteParameters to specify how to write the object.</param>
		public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
		{
			var versionText = ConvertTypeToText(value);
			writer.WriteString(versionText);
		}
	}
}
