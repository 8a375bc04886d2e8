/*
 * Turns a CLR type into an XML type name, and turns a child node back into a type.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public interface IXmlTypeNameConverter
	{
		string ConvertToTypeName(Type type);
		Type ConvertToType(XmlTypeNode child);
	}
}
