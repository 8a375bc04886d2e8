using System;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	/// <summary>
	/// Specifies a type should be ignored when writing out XML.
	/// </summary>
	public class XmlIgnoreTypeAttribute : Attribute
	{
		/// <summary>
		/// Creates a new XmlIgnoreTypeAttribute object.
		/// </summary>
		public XmlIgnoreTypeAttribute()
		{ }
	}
}
