/*
 * Describes SizeF to the XML layer through reflection: Initialize finds the constructor that takes
 * two floats and registers Width and Height as float attribute properties, keyed by property name.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes {
    internal class XmlSizeFType : XmlType {
        public XmlSizeFType() : base(typeof(SizeF)) {
            Initialize();
        }

        public override void Initialize() {
            Type[] constructorParamTypes = new Type[] { typeof(float), typeof(float) };
            constructor = type.GetConstructor(constructorParamTypes);
            constructorParameters = constructor.GetParameters();

            PropertyInfo[] allProperties = type.GetProperties();
            string[] propertyNames = new string[] { "Width", "Height" };
            foreach(string propertyName in propertyNames) {
                // First throws InvalidOperationException if SizeF has no public property with this
                // name.
                PropertyInfo property = allProperties.First(item => item.Name == propertyName);
                var xmlAttributeProperty = new XmlAttributeProperty<SizeF, float>(property, true, true);
                properties[property.Name] = xmlAttributeProperty;
            }
        }
    }
}
