/*
 * Wraps an XmlWriter so that custom XmlType handlers can write elements, attributes, text, CDATA
 * and Base64 through one object, and drives object serialization. WriteObject opens an element,
 * may tag it with a TypeName attribute, and hands the value to its XmlType, which calls back into
 * this writer for its content. The element is then closed. A stack of the objects being written is
 * shared by these nested calls, so a value reached again inside itself is skipped instead of
 * recursing forever.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
    [Localizable(false)]
    public class XmlTypeWriter
    {
        private XmlWriter writer;

        /// <summary>
        /// Holds the values whose elements are still open. Contains compares with Equals, so an
        /// equal value nested inside also counts as already being written.
        /// </summary>
        private Stack stack;

        public XmlTypeWriter(XmlWriter writer)
        {
            this.writer = writer;
            stack = new Stack();
        }

        public void WriteStartElement(string name)
        {
            writer.WriteStartElement(name);
        }

        public void WriteEndElement()
        {
            writer.WriteEndElement();
        }

        public void WriteAttribute(string name, string text)
        {
            writer.WriteAttributeString(name, text);
        }

        public void WriteCharacterData(string text)
        {
            writer.WriteCData(text);
        }

        public void WriteString(string text)
        {
            writer.WriteString(text);
        }

        public void WriteString(string name, string text)
        {
            writer.WriteElementString(name, text);
        }

        public void WriteBase64(byte[] buffer)
        {
            writer.WriteBase64(buffer, 0, buffer.Length);
        }

        public void WriteObject(string name, object value)
        {
            // value must not be null here, because its runtime type chooses the XmlType.
            Type type = value.GetType();
            WriteObject(name, value, type);
        }

        public void WriteObject(string name, object value, Type type)
        {
            XmlType xmlType = type.GetXmlType();
            WriteObject(name, value, xmlType, "", XmlWriteParameters.WriteConstructorProperties);
        }

        public void WriteObject(string name, object value, XmlType xmlType)
        {
            WriteObject(name, value, xmlType, "", XmlWriteParameters.WriteConstructorProperties);
        }

        public void WriteObject(string name, object value, XmlType xmlType, string typeName,
            XmlWriteParameters parameters)
        {
            // A value already on the stack produces no element at all, not even an empty one.
            if (stack.Contains(value))
                return;

            stack.Push(value);
            writer.WriteStartElement(name);

            // An empty typeName writes no TypeName attribute, and the shorter overloads always
            // pass an empty one.
            if (typeName != "")
                writer.WriteAttributeString("TypeName", typeName);

            xmlType.WriteObject(this, value, parameters);
            writer.WriteEndElement();
            stack.Pop();
        }
    }
}
