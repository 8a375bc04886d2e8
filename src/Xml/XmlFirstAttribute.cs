using System;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	/// <summary>
	/// Specifies a property should be written out first when writing XML.
	/// </summary>
	public class XmlFirstAttribute : Attribute
	{
		/// <summary>
		/// Creates a new XmlFirstAttribute object.
		/// </summary>
		public XmlFirstAttribute()
		{ }
	}
}
