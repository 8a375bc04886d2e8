/*
 * Contract for writing a sequence of properties through an XmlTypeWriter.
 */
using System.Collections.Generic;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	public interface IXmlPropertyWriter
	{
        void WriteProperties(XmlTypeWriter writer, IEnumerable<IXmlProperty> properties);
	}
}
