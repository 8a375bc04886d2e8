/*
 * Describes one serializable member: its XML name, node kind and type, how to read it from a node,
 * and how to write it from its parent object.
 */
using System.Xml;
using System.ComponentModel;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public interface IXmlProperty
	{
		/// <summary>
		/// Localizable(false) marks the name as not meant for translation.
		/// </summary>
		[Localizable(false)]
		string Name { get; }
		bool HasSetMethod { get; }
		bool IsConstructorProperty { get; }
		bool AlwaysWrite { get; }
		XmlNodeType NodeType { get; }
		XmlType XmlType { get; }

		object GetValue(object parent);

		bool ReadProperty(XmlTypeNode parentNode, XmlTypeNode propertyNode);
		void WriteProperty(XmlTypeWriter writer, object parent);
	}
}
