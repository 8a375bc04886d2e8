/*
 * The registry of XmlType handlers, one per Type, and the Stream helpers that read and write an
 * object as an XML document.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes;

namespace Renlerix.Enterprise.Infrastructure.Xml
{
    public static class XmlExtensions
    {
        private static readonly Dictionary<Type, Func<XmlType>> customTypes = new Dictionary<Type, Func<XmlType>>
        {
            { typeof(bool), () => new XmlBoolType() },
            { typeof(byte[]), () => new XmlByteArrayType() },
            { typeof(Color), () => new XmlColorType() },
            { typeof(double), () => new XmlDoubleType() },
            { typeof(Encoding), () => new XmlEncodingType() },
            { typeof(Font), () => new XmlFontType() },
            { typeof(TimeCode.FrameRate), () => new XmlFrameRateType() },
            { typeof(Guid), () => new XmlGuidType() },
            { typeof(Image), () => new XmlImageType() },
            { typeof(int), () => new XmlIntType() },
            { typeof(long), () => new XmlLongType() },
            { typeof(float), () => new XmlSingleType() },
            { typeof(Size), () => new XmlSizeType() },
            { typeof(SizeF), () => new XmlSizeFType() },
            { typeof(string), () => new XmlStringType() },
            { typeof(TimeCode.TimeCode), () => new XmlTimeCodeType() },
            { typeof(TimeSpan), () => new XmlTimeSpanType() },
            { typeof(Version), () => new XmlVersionType() },
        };

        private static readonly ConcurrentDictionary<Type, XmlType> xmlTypes = new ConcurrentDictionary<Type, XmlType>();
        private static readonly object initializeLock = new object();

        /// <summary>
        /// Gets the XmlType that reads and writes the type: a custom handler of the type or of a
        /// base type, else a reflected XmlType, cached before it is initialized so that a type that
        /// refers to itself finds its own entry.
        /// </summary>
        public static XmlType GetXmlType(this Type type)
        {
            XmlType xmlType;
            if (xmlTypes.TryGetValue(type, out xmlType)) return xmlType;

            lock (initializeLock)
            {
                if (xmlTypes.TryGetValue(type, out xmlType)) return xmlType;

                for (Type baseType = type; baseType != null; baseType = baseType.BaseType)
                {
                    Func<XmlType> factory;
                    if (customTypes.TryGetValue(baseType, out factory))
                    {
                        xmlType = factory();
                        xmlTypes[type] = xmlType;
                        return xmlType;
                    }
                }

                xmlType = new XmlType(type);
                xmlTypes[type] = xmlType;
                xmlType.Initialize();
                return xmlType;
            }
        }

        /// <summary>
        /// Gets a name of the type that Type.GetType resolves.
        /// </summary>
        public static string GetTypeName(this Type type)
        {
            return type.AssemblyQualifiedName ?? type.FullName ?? type.Name;
        }

        /// <summary>
        /// Whether a value of the type is written as text alone: primitives, strings and enums.
        /// </summary>
        public static bool IsBasicType(this Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string);
        }

        /// <summary>
        /// Reads the stream's root element into a T.
        /// </summary>
        public static T ReadObject<T>(this Stream stream)
        {
            var settings = new XmlReaderSettings { IgnoreWhitespace = true, IgnoreComments = true, IgnoreProcessingInstructions = true };
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                reader.MoveToContent();
                return (T)typeof(T).GetXmlType().ReadObject(reader);
            }
        }

        /// <summary>
        /// Writes the value as an XML document in UTF-8, under an element named rootName.
        /// </summary>
        public static void WriteObject(this Stream stream, object value, string rootName, Type type, bool writeConstructorProperties)
        {
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                XmlType xmlType = value.GetType().GetXmlType();
                string typeName = value.GetType() == type ? "" : xmlType.TypeName;
                XmlWriteParameters parameters = writeConstructorProperties ? XmlWriteParameters.WriteConstructorProperties : XmlWriteParameters.None;
                new XmlTypeWriter(writer).WriteObject(rootName, value, xmlType, typeName, parameters);
            }
        }
    }
}
