using System;
using System.Reflection;
using System.Xml;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
    /// <summary>
    /// Represents a property of an XML Schema Type
    /// that will be converted and stored as an XML Text Node
    /// </summary>
    /// <typeparam name="ParentType">The type of the object who owns this property</typeparam>
    /// <typeparam name="PropertyType">The type of the property</typeparam>
    public class XmlTextProperty<ParentType, PropertyType> : XmlProperty<ParentType, PropertyType>
    {
        #region Constructors

        public XmlTextProperty(PropertyInfo property, string name, bool alwaysWrite, bool isConstructorProperty)
            : base(property, name, alwaysWrite, isConstructorProperty)
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the type of xml node that this property represents
        /// </summary>
        public override XmlNodeType NodeType { get { return XmlNodeType.Text; } }

        #endregion

        #region Public Methods

        public override bool ReadProperty(XmlTypeNode parentNode, XmlTypeNode propertyNode)
        {
            if (setMethod == null)
            {
                return isConstructorProperty;
            }

            try
            {
                PropertyType value = (PropertyType)xmlType.ReadObject(propertyNode);
                SetValue(parentNode, value);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override void WriteProperty(XmlTypeWriter writer, object parent)
        {
            PropertyType value = getMethod((ParentType)parent);

            if (isValueType == false)
            {
                if (value == null) return;
            }

            xmlType.WriteText(writer, value);
        }

        #endregion
    }
}
