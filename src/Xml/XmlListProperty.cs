/*
 * Reads and writes a list-valued property as a run of Item elements.
 */
using System;
using System.Collections;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
    public class XmlListProperty<ParentType, PropertyType> : XmlProperty<ParentType, PropertyType>
    {
        protected const string ItemName = "Item";

        public XmlListProperty()
            : base(ItemName, true, false)
        {
        }

        /// <summary>
        /// Each call handles one Item node. If the parent node has no item yet, or the item is a
        /// value, the node is read as a whole object; otherwise its properties are read into the
        /// existing item. Index counts
        /// the nodes handled, and any exception becomes a false return.
        /// </summary>
        public override bool ReadProperty(XmlTypeNode parentNode, XmlTypeNode propertyNode)
        {
            try
            {
                XmlType xmlType = GetPropertyXmlType(parentNode, propertyNode);

                // A value-type element is never an existing object to read into, even when the
                // array already holds its default value.
                if (parentNode.Item == null || typeof(PropertyType).IsValueType)
                {
                    parentNode.Item = xmlType.ReadObject(propertyNode);
                }
                else
                {
                    xmlType.ReadProperties(propertyNode, parentNode.Item);
                }

                parentNode.Index++;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// parent must implement IList. Each element is written through WriteValue in list order.
        /// </summary>
        public override void WriteProperty(XmlTypeWriter writer, object parent)
        {
            IList list = parent as IList;

            foreach (object obj in list)
            {
                WriteValue(writer, obj, parent);
            }
        }
    }
}
