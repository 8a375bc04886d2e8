/*
 * Writes a bool as the text True or False and parses it back, without any property reflection.
 */
using System;
using System.Xml;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
	public class XmlBoolType : XmlType
	{
		/// <summary>
		/// Creates a new XmlBoolType object.
		/// </summary>
		public XmlBoolType() : base(typeof(Boolean))
		{ }

		/// <summary>
		/// Returns the object for this XmlType.
		/// </summary>
		/// <param name="node">XML node that serves as the root node for the object to read.</param>
		/// <returns>The read object.</returns>
		public override object ReadObject(XmlTypeNode node)
		{
			// Boolean.Parse ignores case and surrounding whitespace but throws for anything else,
			// including 1, 0 or missing text.
			return Boolean.Parse(node.Text);
		}

		/// <summary>
		/// Writes the specified bool.
		/// </summary>
		/// <param name="writer">XmlTypeWriter to use to write the object.</param>
		/// <param name="value">Object to write.</param>
		/// <param name="parameters">XmWriteParameters to specify how to write the object.</param>
		public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
		{
			writer.WriteString(value.ToString());
		}
	}
}
