/*
 * Maps a member name and its value to an XML property name, and applies a name to a child node.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public interface IXmlPropertyNameConverter
	{
		string GetXmlPropertyName(string name, object value);
		void SetXmlPropertyName(XmlTypeNode child);
	}
}
