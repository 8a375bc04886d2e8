/*
 * Holds a named string value with a ParameterType. XmlSerializer stores it as three attributes.
 */
using System;
using System.Xml.Serialization;
using Renlerix.Enterprise.Infrastructure.Resources;

namespace Renlerix.Enterprise.Infrastructure.Parameters
{
    public class Parameter
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances on read.
        /// </summary>
        public Parameter()
        {
        }

        /// <summary>
        /// Defaults the type to String.
        /// </summary>
        public Parameter(string name, string value)
        {
            Name = name;
            Type = ParameterType.String;
            Value = value;
        }

        public Parameter(string name, string value, ParameterType type)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        /// <summary>
        /// The display name keys NameText, TypeText and ValueText follow the same
        /// property-name-plus-Text pattern as the resource name lookups.
        /// </summary>
        [XmlAttribute]
        [ResourceDisplayName("NameText", "Name", typeof (Parameter))]
        public string Name { get; set; }

        [ResourceDisplayName("TypeText", "Type", typeof (Parameter))]
        [XmlAttribute]
        public ParameterType Type { get; set; }

        [XmlAttribute]
        [ResourceDisplayName("ValueText", "Value", typeof (Parameter))]
        public string Value { get; set; }
    }
}
