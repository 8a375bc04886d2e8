/*
 * Reads attributes attached to an enumeration member by reflection, finding the member's field
 * through its name from ToString. The one-type-parameter GetAttribute returns the attribute object
 * itself and falls back to the enumeration type's own attributes. The two-parameter form reads the
 * Value of a ValueAttribute subclass found on the member only; the typed helpers call it with
 * fixed defaults. GetDescription returns DescriptionAttribute text, or otherwise the member name.
 * A value that names no single member, such as combined flags, has no field and so no attributes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Extensions
{
    public static class EnumExtensions
    {
        /// <remarks>
        /// Clients need to supply the name of an enum field attribute, but not the type name.
        /// </remarks>
        public static AttributeType GetAttribute<AttributeType>(this Enum value)
        {
            Type type = value.GetType();

            FieldInfo fieldInfo = type.GetField(value.ToString());
            object[] attributes = fieldInfo?.GetCustomAttributes(typeof(AttributeType), false) ?? new object[0];

            // A member-level attribute wins; the type-level attribute is used only when the member
            // has none.
            if (attributes.Length == 0)
            {
                // Check type if attribute missing on enum.
                attributes = type.GetCustomAttributes(typeof(AttributeType), false);

                if (attributes.Length == 0)
                {
                    // For a reference attribute type this is null, so callers must check before
                    // using the result.
                    return default(AttributeType);
                }
            }

            return (AttributeType)attributes[0];
        }

        public static ValueType GetAttribute<AttributeType, ValueType>(this Enum value, ValueType defaultValue)
        {
            Type attributeType = typeof(AttributeType);

            // IsSubclassOf is false for ValueAttribute itself, so a derived attribute such as
            // MaximumAttribute must be named; otherwise defaultValue comes back untouched.
            if (!attributeType.IsSubclassOf(typeof(ValueAttribute)))
            {
                return defaultValue;
            }

            Type type = value.GetType();
            FieldInfo fieldInfo = type.GetField(value.ToString());
            object[] attributes = fieldInfo?.GetCustomAttributes(typeof(AttributeType), false) ?? new object[0];

            // Unlike the one-parameter form, there is no fallback to attributes on the enumeration
            // type.
            if (attributes.Length == 0)
            {
                return defaultValue;
            }

            ValueAttribute valueAttribute = attributes[0] as ValueAttribute;

            return (ValueType)valueAttribute.Value;
        }

        public static ValueType GetAttribute<AttributeType, ValueType>(this Enum value)
        {
            // Falls back to default(ValueType): false, 0 or null.
            return value.GetAttribute<AttributeType, ValueType>(default(ValueType));
        }

        public static bool GetBoolAttribute<AttributeType>(this Enum value)
        {
            return value.GetAttribute<AttributeType, bool>(false);
        }

        public static double GetDoubleAttribute<AttributeType>(this Enum value)
        {
            return value.GetAttribute<AttributeType, double>(0);
        }

        public static int GetIntAttribute<AttributeType>(this Enum value)
        {
            return value.GetAttribute<AttributeType, int>(0);
        }

        public static string GetStringAttribute<AttributeType>(this Enum value)
        {
            return value.GetAttribute<AttributeType, string>("");
        }

        public static string GetStringAttribute<AttributeType>(this Enum value, string defaultValue)
        {
            return value.GetAttribute<AttributeType, string>(defaultValue);
        }

        /// <summary>
        /// Returns the first DescriptionAttribute's text, or the member name if the member has no
        /// DescriptionAttribute.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();

            FieldInfo fieldInfo = type.GetField(value.ToString());
            object[] attributes = fieldInfo?.GetCustomAttributes(typeof(DescriptionAttribute), false) ?? new object[0];

            if (attributes.Length == 0)
            {
                return value.ToString();
            }

            DescriptionAttribute description = attributes[0] as DescriptionAttribute;

            return description.Description;
        }
    }
}
