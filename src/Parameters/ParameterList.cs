/*
 * Holds named settings as Parameter entries whose Value is text and whose Type says how to read
 * it, keeping at most one entry per name because every insertion goes through Set. All reads and
 * writes take collectionLock, and since Monitor locks are reentrant, Set and GetRange can call Get
 * while already holding it. Values are normalized to invariant-culture text on the way in and
 * parsed back by typed getters that fall back to a default. ExecuteXml turns an XML command into
 * AddRange, RemoveRange, GetRange or SetRange and answers with an XML response, while the XML
 * reader and writer interfaces map the list to repeated Parameter elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.Parameters.Xml;
using Renlerix.Enterprise.Infrastructure.Properties;
using Renlerix.Enterprise.Infrastructure.Xml;

namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    public class ParameterList : ListObject<Parameter>, IXmlPropertyReader, IXmlPropertyWriter
    {
        #region Private Constants

        /// <summary>
        /// Command names matched against the command's Execute value in ExecuteXml; any other name
        /// ends in the error response.
        /// </summary>
        private const string AddParametersCommandXml    = "AddParameters";
        private const string DeleteParametersCommandXml = "DeleteParameters";
        private const string GetParametersCommandXml    = "GetParameterValues";
        private const string SetParametersCommandXml    = "SetParameterValues";
        /// <summary>
        /// Element name of each entry, used both when reading child nodes and when writing them, so
        /// the two directions stay symmetric.
        /// </summary>
        private const string ParameterName              = "Parameter";

        #endregion

        #region Public Events

        /// <summary>
        /// Raised with the parameter name after every Set, even when the value did not change, and
        /// after a Remove that found the name. Handlers run on the calling thread while
        /// collectionLock is held, and any exception they throw is swallowed by DynamicRaise.
        /// </summary>
        public event Action<string> ParameterChanged;

        #endregion

        #region Private Fields

        /// <summary>
        /// Guards every lookup and mutation. AddRange, RemoveRange and SetRange lock once per item
        /// rather than per batch, so another thread can interleave between items.
        /// </summary>
        private readonly object collectionLock;

        #endregion

        #region Public Constructors

        public ParameterList()
        {
            this.collectionLock = new object();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The list's name, which binding interpreters receive; not part of the XML.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The image shown for the list; not part of the XML.
        /// </summary>
        public Image Image { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns null instead of throwing when the text cannot be read as a ParameterList; the
        /// stream is rewound after writing because Write leaves the position at the end.
        /// </summary>
        public static ParameterList FromXmlString(string xml)
        {
            using (var stream = new MemoryStream())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(xml);
                stream.Write(bytes, 0, bytes.Length);
                stream.Seek(0, SeekOrigin.Begin);

                try
                {
                    return stream.ReadObject<ParameterList>();
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        public static string ToXmlString(ParameterList parameterList)
        {
            using (var stream = new MemoryStream())
            {
                // Writes the list under a root element named Parameters, then decodes the buffer
                // back as UTF-8 text.
                stream.WriteObject(parameterList, "Parameters", typeof(ParameterList), true);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Routes through Set so an existing name is updated in place rather than duplicated, and
        /// the value is normalized and the event raised.
        /// </summary>
        public override void Add(Parameter item)
        {
           Set(item.Name, item.Value, item.Type);
        }

        public override void AddRange(IEnumerable<Parameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                Set(parameter.Name, parameter.Value, parameter.Type);
            }
        }

        public void AddRange(ParameterList parameters)
        {
            foreach (var parameter in parameters)
            {
                Set(parameter.Name, parameter.Value, parameter.Type);
            }
        }

        /// <summary>
        /// Builds new Parameter objects through Set, so editing an entry of the clone does not
        /// touch the original; the clone starts with no ParameterChanged subscribers.
        /// </summary>
        public ParameterList Clone()
        {
            lock (this.collectionLock)
            {
                var clone = new ParameterList();
                foreach (var parameter in this)
                {
                    clone.Set(parameter.Name, parameter.Value, parameter.Type);
                }

                return clone;
            }
        }

        /// <summary>
        /// Any failure, whether malformed XML, an unknown command name or a failing operation, ends
        /// in a response with Command "Error" and Response "False" rather than an exception.
        /// </summary>
        public string ExecuteXml(string xml)
        {
            using (var stream = new MemoryStream())
            {
                byte[] bytes = Encoding.UTF8.GetBytes(xml);
                stream.Write(bytes, 0, bytes.Length);
                stream.Seek(0, SeekOrigin.Begin);

                try
                {
                    var command = stream.ReadObject<ParameterListCommand>();
                    
                    switch (command.Execute)
                    {
                        case AddParametersCommandXml:
                            this.AddRange(command.Parameters);
                            var addresponse = new ParameterListResponse { Command = command.Execute, Response = "True" };
                            return addresponse.ToXmlString();
                        case DeleteParametersCommandXml:
                            // Names that are not present are skipped without error, and the
                            // response is still "True".
                            RemoveRange(command.Parameters);
                            var deleteresponse = new ParameterListResponse { Command = command.Execute, Response = "True" };
                            return deleteresponse.ToXmlString();
                        case GetParametersCommandXml:
                            var response = new ParameterListResponseList { Command = command.Execute };
                            // A get command without parameters answers with the command name and
                            // no Response list.
                            if (command.Parameters != null)
                            {
                                // Only the requested names are used; values and types come from
                                // this list, and names it lacks are left out of the answer.
                                response.Response = GetRange(from x in command.Parameters select x.Name);
                            }
                            return response.ToXmlString();
                        case SetParametersCommandXml:
                            SetRange(command.Parameters);
                            var setresponse = new ParameterListResponse { Command = command.Execute, Response = "True" };
                            return setresponse.ToXmlString();
                    }

                    // Reached only for an unrecognized command name; throwing hands it to the
                    // catch below so it gets the same error response.
                    throw new Exception();
                }
                catch (Exception)
                {
                    var response = new ParameterListResponse {Command = "Error", Response = "False"};
                    return response.ToXmlString();
                }
            }
        }

        public bool Contains(string name)
        {
            lock (this.collectionLock)
            {
                return this.Any(x => x.Name == name);
            }
        }

        public Parameter Get(string name)
        {
            lock (this.collectionLock)
            {
                return this.FirstOrDefault(x => x.Name == name);
            }
        }

        /// <summary>
        /// Returns defaultValue when the name is missing, the stored Type is not Bool, or the text
        /// does not parse; for example, "True" stored as Bool yields true, but the same text stored
        /// as String yields the default.
        /// </summary>
        public bool GetBoolean(string name, bool defaultValue = false)
        {
            lock (this.collectionLock)
            {
                var parameter = this.FirstOrDefault(x => x.Name == name);
                if (parameter == null || parameter.Type != ParameterType.Bool) return defaultValue;
                bool value;
                return (bool.TryParse(parameter.Value, out value)) ? value : defaultValue;
            }
        }

        public DateTime GetDateTime(string name, DateTime defaultValue = new DateTime())
        {
            lock (this.collectionLock)
            {
                var parameter = this.FirstOrDefault(x => x.Name == name);
                if (parameter == null || parameter.Type != ParameterType.DateTime) return defaultValue;
                DateTime value;
                return (DateTime.TryParse(parameter.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)) ? value : defaultValue;
            }
        }

        public double GetDouble(string name, double defaultValue = 0)
        {
            lock (this.collectionLock)
            {
                var parameter = this.FirstOrDefault(x => x.Name == name);
                if (parameter == null || parameter.Type != ParameterType.Double) return defaultValue;
                double value;
                return (double.TryParse(parameter.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value)) ? value : defaultValue;
            }
        }

        /// <summary>
        /// Set normalizes integers with long.TryParse, so text such as 3000000000 is kept as
        /// stored, yet int.TryParse fails on it here and the default comes back.
        /// </summary>
        public int GetInteger(string name, int defaultValue = 0)
        {
            lock (this.collectionLock)
            {
                var parameter = this.FirstOrDefault(x => x.Name == name);
                if (parameter == null || parameter.Type != ParameterType.Integer) return defaultValue;
                int value;
                return (int.TryParse(parameter.Value, out value)) ? value : defaultValue;
            }
        }

        /// <summary>
        /// Duplicate names in the request collapse to one entry because the result is filled
        /// through Set.
        /// </summary>
        public ParameterList GetRange(IEnumerable<string> names)
        {
            lock (this.collectionLock)
            {
                var collection = new ParameterList();
                foreach (var name in names)
                {
                    var parameter = this.Get(name);
                    if (parameter != null)
                    {
                        collection.Set(parameter.Name, parameter.Value, parameter.Type);
                    }
                }

                return collection;
            }
        }

        /// <summary>
        /// No parsing happens here, but an entry whose Type is not String still returns the
        /// default.
        /// </summary>
        public string GetString(string name, string defaultValue = "")
        {
            lock (this.collectionLock)
            {
                var parameter = this.FirstOrDefault(x => x.Name == name);
                if (parameter == null) return defaultValue;
                return parameter.Type == ParameterType.String
                    ? parameter.Value
                    : defaultValue;
            }
        }

        /// <summary>
        /// Raises ParameterChanged only when the name existed; an unknown name changes nothing.
        /// </summary>
        public void Remove(string name)
        {
            lock (this.collectionLock)
            {
                var parameter = this.Get(name);
                if (parameter == null) return;
                Remove(parameter);
                this.ParameterChanged.DynamicRaise(name);
            }
        }

        public void RemoveRange(IEnumerable<string> names)
        {
            foreach (var name in names)
            {
                Remove(name);
            }
        }

        public void RemoveRange(ParameterList parameters)
        {
            foreach (var parameter in parameters)
            {
                Remove(parameter.Name);
            }
        }

        /// <summary>
        /// The typed overloads convert with the invariant culture and tag the matching Type, then
        /// share the locked Set below.
        /// </summary>
        public void Set(string name, bool value)
        {
            Set(name, value.ToString(CultureInfo.InvariantCulture), ParameterType.Bool);
        }

        public void Set(string name, DateTime value)
        {
            Set(name, value.ToString(CultureInfo.InvariantCulture), ParameterType.DateTime);
        }

        public void Set(string name, double value)
        {
            Set(name, value.ToString(CultureInfo.InvariantCulture), ParameterType.Double);       
        }

        public void Set(string name, int value)
        {
            Set(name, value.ToString(CultureInfo.InvariantCulture), ParameterType.Integer);       
        }

        public void Set(string name, string value)
        {
            Set(name, value, ParameterType.String);
        }

        /// <summary>
        /// Creates the entry when the name is new, otherwise overwrites both Type and Value of the
        /// existing Parameter object, so a name can change type. A null or empty name throws
        /// ArgumentException with the localized blank-parameter text.
        /// </summary>
        public void Set(string name, string value, ParameterType type)
        {
            lock (this.collectionLock)
            {
                if (string.IsNullOrEmpty(name))
                   throw new ArgumentException(Properties.Resources.ParameterBlankErrorText);
                // Normalizes before the lookup so the stored text has the same form whichever Set
                // overload or XML path supplied it.
                string output = GetFormattedValue(value, type);

                var parameter = this.Get(name);
                if (parameter == null)
                {
                    parameter = new Parameter(name, output, type) { ParameterList = this };
                    base.Add(parameter);
                }
                else
                {
                    parameter.Type = type;
                    parameter.Value = output;
                }

                ParameterChanged.DynamicRaise(name);
            }
        }

        public void SetRange(ParameterList parameters)
        {
            foreach (var parameter in parameters)
            {
                this.Set(parameter.Name, parameter.Value, parameter.Type);
            }
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Re-emits parsable values in invariant form and passes anything else through unchanged;
        /// for example, Bool "TRUE" becomes "True", Integer "007" becomes "7", and Integer "abc"
        /// stays "abc". String values are never altered.
        /// </summary>
        private static string GetFormattedValue(string value, ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Bool:
                    bool boolean;
                    return bool.TryParse(value, out boolean) ? boolean.ToString(CultureInfo.InvariantCulture) : value;
                case ParameterType.DateTime:
                    DateTime time;
                    return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time.ToString(CultureInfo.InvariantCulture) : value;
                case ParameterType.Double:
                    double real;
                    return double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out real) ? real.ToString(CultureInfo.InvariantCulture) : value;
                case ParameterType.Integer:
                    long integer;
                    return long.TryParse(value, out integer) ? integer.ToString(CultureInfo.InvariantCulture) : value;
                default:
                    return value;
            }
        }

        #endregion

        #region IXmlPropertyReader Members

        /// <summary>
        /// Each child node named Parameter is read into a fresh Parameter through the XML type
        /// metadata for Parameter and added through Add, so duplicate names in the XML merge into
        /// one entry with the later one winning, and each raises ParameterChanged.
        /// </summary>
        void IXmlPropertyReader.ReadProperties(XmlType type, XmlTypeNode node)
        {
            // Translate parameters from XML types

            foreach (var parameter in node.ChildNodes.Where(x => x.Name == ParameterName))
            {
                var parameterType = XmlExtensions.GetXmlType(typeof(Parameter));
                var item = new Parameter();
                parameterType.ReadProperties(parameter, item);

                Add(item);
            }
        }

        #endregion

        #region IXmlPropertyWriter Members

        /// <summary>
        /// The properties argument is not used; every entry is written as a Parameter element in
        /// list order.
        /// </summary>
        void IXmlPropertyWriter.WriteProperties(XmlTypeWriter writer, IEnumerable<IXmlProperty> properties)
        {
            // Translate parameters into XML types

            foreach (var parameter in this)
            {
                writer.WriteObject(ParameterName, parameter);
            }
        }

        #endregion
    }
}
