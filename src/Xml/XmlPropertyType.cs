/*
 * Chooses whether a property is stored as an XML attribute or as an element.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public enum XmlPropertyType
	{
		Attribute,
		Element
	}
}
