/*
 * Maps each enum constant to its Description text, or to its name when it has none, so designers
 * and property grids show and accept the friendly text. The constructor builds the value-to-text
 * dictionary once. ConvertTo looks values up in it, and ConvertFrom scans it for a matching name
 * or text. Unmatched strings and non-string input fall back to the first entry.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Linq;

namespace Renlerix.Enterprise.Infrastructure.Converters
{
    public class DescriptionConverter : EnumConverter
    {
        /// <summary>
        /// First key enumerated from the dictionary, returned for unmatched input; stays null for
        /// an enum with no constants.
        /// </summary>
        protected object defaultValue;
        protected System.Collections.Generic.Dictionary<object, string> dictionary;

        public DescriptionConverter(Type type) : base(type)
        {
            dictionary = new System.Collections.Generic.Dictionary<object, string>();
            // GetFields also returns the enum's hidden instance field, typed as the underlying
            // integer, so the type check below keeps only the named constants.
            var enumFields = EnumType.GetFields();
            foreach (var enumField in enumFields)
            {
                if (enumField.FieldType == EnumType)
                {
                    var attrs = enumField.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                    // Names sharing one value share one key, so the field enumerated later
                    // overwrites the earlier text.
                    var value = Enum.Parse(EnumType, enumField.Name);
                    if (attrs.Length == 0)
                    {
                        dictionary[value] = enumField.Name;
                    }
                    else
                    {
                        dictionary[value] = attrs[0].Description;
                    }
                }
            }
            if (dictionary.Count > 0)
            {
                defaultValue = dictionary.First().Key;
            }
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return ConvertFromString(value.ToString());
            }
            // Non-string input never reaches the base converter and always becomes the default
            // value.
            return defaultValue;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return null;
            }
            // A string passes through unchanged whatever the destination type.
            if (value is string)
            {
                return value;
            }
            if (destinationType == typeof(string))
            {
                return ConvertToString(value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        protected string ConvertToString(object value)
        {
            if (dictionary.ContainsKey(value))
            {
                return dictionary[value];
            }
            // Values with no entry fall back to their own ToString text.
            return value.ToString();
        }

        protected object ConvertFromString(string text)
        {
            foreach (var kv in dictionary)
            {
                // Matching is exact and case-sensitive against both name and text: for a constant
                // Red described as "Dark red", both "Red" and "Dark red" return it, while "red"
                // falls to the default.
                if (kv.Key.ToString() == text || kv.Value == text)
                {
                    return kv.Key;
                }
            }
            return defaultValue;
        }
    }
}
