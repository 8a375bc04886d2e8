/*
 * Maps System.Drawing.Size to an element carrying Width and Height as attributes and builds it
 * through the Size(int, int) constructor. The constructor runs Initialize at once, and the
 * override skips the base reflection, ordering and element-type check, registering only those two
 * properties.
 */
using System;
using System.Drawing;
using System.Linq;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
	/// <summary>
	/// Forces write out Width and Height property of the size structure as attributes.
	/// </summary>
	class XmlSizeType : XmlType
	{
		/// <summary>
		/// Creates a new XmlSizeType object.
		/// </summary>
		public XmlSizeType() : base(typeof(Size))
		{
			Initialize();
		}

		/// <summary>
		/// Performs reflection to find XmlProperty objects for this type.
		/// </summary>
		public override void Initialize()
		{
			// Find specific constructor.
			Type[] types =
			{
				typeof(int),
				typeof(int)
			};

			constructor = type.GetConstructor(types);
			constructorParameters = constructor.GetParameters();

			var typeProperties = type.GetProperties();
			var propertyNames = new string[] { "Width", "Height" };

			foreach (var propertyName in propertyNames)
			{
				// First throws if either name is missing; the two properties are registered in
				// Width, Height order.
				var property = typeProperties.First(item => item.Name == propertyName);
				var xmlProperty = new XmlAttributeProperty<Size, int>(property, true, true);
				properties[property.Name] = xmlProperty;
			}
		}
	}
}
