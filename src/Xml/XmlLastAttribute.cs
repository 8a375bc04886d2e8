using System;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	/// <summary>
	/// Specifies a property should be written out last when writing XML. Use only when absolutely needed.
	/// </summary>
	public class XmlLastAttribute : Attribute
	{
		/// <summary>
		/// Creates a new XmlLastAttribute object.
		/// </summary>
		public XmlLastAttribute()
		{ }
	}
}
