/*
 * Contract for handling one child node of a type node as an invalid property.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public interface IXmlInvalidPropertyReader
	{
		void ReadInvalidProperty(XmlType type, XmlTypeNode node, XmlTypeNode child);
	}
}
