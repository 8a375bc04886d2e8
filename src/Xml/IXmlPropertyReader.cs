/*
 * Contract for reading every property of an XML type from one node.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public interface IXmlPropertyReader
	{
		void ReadProperties(XmlType type, XmlTypeNode node);
	}
}
