/*
 * Holds a named string value with a ParameterType. XmlSerializer stores it as three attributes.
 */
using System;
using System.Globalization;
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
            Bindings = new ParameterBindingList();
        }

        /// <summary>
        /// Defaults the type to String.
        /// </summary>
        public Parameter(string name, string value) : this()
        {
            Name = name;
            Type = ParameterType.String;
            Value = value;
        }

        public Parameter(string name, string value, ParameterType type) : this()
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

        /// <summary>
        /// The ids of the targets bound to this parameter; never null.
        /// </summary>
        [XmlIgnore]
        public ParameterBindingList Bindings { get; set; }

        /// <summary>
        /// The list that holds this parameter.
        /// </summary>
        [XmlIgnore]
        public ParameterList ParameterList { get; set; }

        /// <summary>
        /// Whether Value can't be read as Type, as when an edit leaves "abc" in an Integer.
        /// </summary>
        [XmlIgnore]
        public bool Mismatch
        {
            get
            {
                bool boolean;
                DateTime time;
                double real;
                long integer;
                switch (Type)
                {
                    case ParameterType.Bool: return !bool.TryParse(Value, out boolean);
                    case ParameterType.DateTime: return !DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
                    case ParameterType.Double: return !double.TryParse(Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out real);
                    case ParameterType.Integer: return !long.TryParse(Value, out integer);
                    default: return false;
                }
            }
        }

        /// <summary>
        /// The value that doesn't match the type while Mismatch is set.
        /// </summary>
        [XmlIgnore]
        public string MismatchValue
        {
            get { return Mismatch ? Value : null; }
        }
    }
}
