/*
 * Handles strings directly instead of through reflected properties. Reading returns the element's
 * text as it is. Writing emits the string as CDATA or as escaped text, depending on the write
 * parameters, and neither override uses the property dictionary or a constructor.
 */
using System;
using System.Xml;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
	/// <summary>
	/// Overrides WriteObject to write out string objects.
	/// </summary>
	public class XmlStringType : XmlType
	{
		/// <summary>
		/// Creates a new XmlStringType object.
		/// </summary>
		public XmlStringType() : base(typeof(string))
		{ }

		/// <summary>
		/// Returns the object for this XmlType.
		/// </summary>
		/// <param name="node">XML node that serves as the root node for the object to read.</param>
		/// <returns>The read object.</returns>
		public override object ReadObject(XmlTypeNode node)
		{
			return node.Text;
		}

		/// <summary>
		/// Writes the specified string.
		/// </summary>
		/// <param name="writer">XmlTypeWriter to use to write the object.</param>
		/// <param name="value">Object to write.</param>
		/// <param name="parameters">XmWriteParameters to specify how to write the object.</param>
		public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
		{
			// Write out as CDATA if specified, otherwise write normal string. Cast
			// to string is necessary to avoid casting issues when using WriteCharacterData().
			if (parameters == XmlWriteParameters.WriteAsCharacterData)
			{
				// Only the exact value WriteAsCharacterData selects CDATA; any other value,
				// including WriteConstructorProperties, writes plain text.
				writer.WriteCharacterData((string)value);
			}
			else
			{
				writer.WriteString((string)value);
			}
		}
	}
}
