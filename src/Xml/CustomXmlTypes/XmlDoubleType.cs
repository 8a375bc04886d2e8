using System;
using System.Globalization;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
	/// <summary>
	/// Represents an XmlType for handling Double objects and writing and reading them from xml files
	/// </summary>
	public class XmlDoubleType : XmlType
	{
		public XmlDoubleType()
			: base(typeof(Double))
		{
		}

		/// <summary>
		/// Reads an instance of the respective Type from the given XmlTypeNode
		/// </summary>
		/// <param name="node">The XmlTypeNode that we retrieve the object from</param>
		/// <returns>A new instance of the type whose properties are set from the xml data</returns>
		public override object ReadObject(XmlTypeNode node)
		{
			return Double.Parse(node.Text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes an instance of the given type's properties to the xml node for storage
		/// Only used for inherited or replaced types
		/// </summary>
		/// <param name="writer">The xml writer we are using to write out properties and data</param>
		/// <param name="value">The object whose properties we are writing to xml</param>
		public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
		{
            writer.WriteString(((double)value).ToString("R", CultureInfo.InvariantCulture));
		}
	}
}
