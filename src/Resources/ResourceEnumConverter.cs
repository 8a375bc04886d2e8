/*
 * Converts enumeration values to and from localized display text for type descriptors such as
 * property grids. The constructor builds a map from members to text once, reading each member's
 * text from the type's resource manager in AssemblyLocalization.Culture. Later conversions consult
 * only this map, so a culture change after construction isn't reflected. Members that have no
 * resource text and no ResourceName attribute are left out of the map. The first map entry, by
 * dictionary.First(), becomes the fallback for unmatched text and for non-string input.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Reflection;
using Renlerix.Enterprise.Infrastructure.Localization;
using Renlerix.Enterprise.Infrastructure.Extensions;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
    public class ResourceEnumConverter : EnumConverter
    {
        protected const string TextPostfix = "Text";
        protected object defaultValue;
        protected Dictionary<object, string> dictionary;

        public ResourceEnumConverter(Type type)
            : base(type)
        {
            dictionary = new Dictionary<object, string>();

            ResourceManager manager = type.GetResourceManager();
            bool useEnumClassName = false;

            ResourceEnumOptionsAttribute options = type.GetAttribute<ResourceEnumOptionsAttribute>();

            if (options != null)
            {
                useEnumClassName = options.UseEnumClassName;
            }

            CultureInfo culture = AssemblyLocalization.Culture;
            FieldInfo[] fieldInfos = EnumType.GetFields();

            foreach (FieldInfo fieldInfo in fieldInfos)
            {
                // Skips the compiler-made value__ instance field, which isn't a member.
                if (!fieldInfo.IsSpecialName)
                {
                    object enumValue = System.Enum.Parse(EnumType, fieldInfo.Name);
                    // For example, member Red of enum Color gives key "RedText", or "ColorRedText"
                    // when UseEnumClassName is set.
                    string resourceKey = fieldInfo.Name + TextPostfix;

                    if (useEnumClassName)
                    {
                        resourceKey = EnumType.Name + resourceKey;
                    }

                    ResourceNameAttribute[] attributes = fieldInfo.GetCustomAttributes(typeof(ResourceNameAttribute), false) as ResourceNameAttribute[];

                    // An explicit ResourceName overrides both key schemes.
                    if (attributes.Length > 0)
                    {
                        resourceKey = attributes[0].Name;
                    }

                    string display = manager.GetString(resourceKey, culture);

                    if (display != null)
                    {
                        dictionary[enumValue] = display;
                    }
                    else if (attributes.Length > 0)
                    {
                        // When a named resource is missing, the resource name itself becomes the
                        // display text, so the member still maps.
                        dictionary[enumValue] = resourceKey;
                    }
                }
            }

            if (dictionary.Count > 0)
            {
                // If no member mapped, defaultValue stays null and unmatched conversions return
                // null.
                defaultValue = dictionary.First().Key;
            }
        }

        #region Converter Methods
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

            // Non-string input isn't passed to the base converter; it always yields the fallback
            // member.
            return defaultValue;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return null;
            }

            // Strings pass through unchanged, whatever destinationType is asked for.
            if (value is string)
            {
                return value;
            }

            if (destinationType == typeof(string))
            {
                return ConvertToString(value);
            }

            // InstanceDescriptor requests fall through to EnumConverter's own handling.
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

        #region Protected Methods
        protected string ConvertToString(object value)
        {
            if (dictionary.ContainsKey(value))
            {
                return dictionary[value];
            }

            // Unmapped members show their plain name.
            return value.ToString();
        }

        protected object ConvertFromString(string text)
        {
            foreach (KeyValuePair<object, string> pair in dictionary)
            {
                // Accepts either the member name or its display text; the first match in
                // dictionary order wins, so duplicate display texts always resolve to one member.
                if (pair.Key.ToString() == text || pair.Value == text)
                {
                    return pair.Key;
                }
            }

            return defaultValue;
        }
        #endregion
    }
}
