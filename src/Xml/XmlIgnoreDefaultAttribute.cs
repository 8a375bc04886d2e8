using System;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
	/// <summary>
	/// Specifies a property is not written when it holds its default value: the given one, or the
	/// default of its type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class XmlIgnoreDefaultAttribute : Attribute
	{
		public XmlIgnoreDefaultAttribute()
		{ }

		public XmlIgnoreDefaultAttribute(object defaultValue)
		{
			DefaultValue = defaultValue;
			HasDefaultValue = true;
		}

		public bool HasDefaultValue { get; private set; }

		public object DefaultValue { get; private set; }
	}
}
