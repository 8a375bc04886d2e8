/*
 * Maps one reflected property to an XML attribute on its parent element, handing the text
 * conversion to the property's xml type.
 */
namespace Renlerix.Enterprise.Infrastructure.Xml {
	using System;
	using System.Reflection;
	using System.Xml;
	using System.Xml.Schema;

	/// <summary>
	/// Represents an xml attribute type
	/// </summary>
	public class XmlAttributeProperty<ParentType, PropertyType> : XmlProperty<ParentType, PropertyType> {

		#region constructor(s)
		/// <summary>
		/// Uses the property's own name as the attribute name.
		/// </summary>
		public XmlAttributeProperty(PropertyInfo property, bool alwaysWrite, bool isConstructorProperty)
			: this(property, property.Name, alwaysWrite, isConstructorProperty) {
		}
		public XmlAttributeProperty(PropertyInfo property, string name, bool alwaysWrite, bool isConstructorProperty)
			: base(property, name, alwaysWrite, isConstructorProperty) {
		}
		#endregion


		/// <summary>
		/// Property node type.
		/// </summary>
		/// <value>Attribute</value>
		public override XmlNodeType NodeType {
			get { return XmlNodeType.Attribute; }
		}

		protected override void WriteValue(XmlTypeWriter writer, object value, object parent) {
			// A null reference value writes no attribute at all; value types are always written.
			if (!isValueType && value == null) {
				return;
			}

			// The name is resolved from the value and the parent before writing.
			string name = GetPropertyName(value, parent);
			xmlType.WriteAttribute(writer, name, value);
		}
	}
}
