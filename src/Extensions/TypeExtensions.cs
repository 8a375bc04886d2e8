/*
 * Reads custom attributes applied to a Type: it tests for one, returns it, or unwraps the Value of
 * a ValueAttribute subclass. The bool, double, int and string helpers pass a fixed fallback, so a
 * missing attribute yields false, 0, 0.0 or an empty string.
 */
using System;
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Extensions
{
    public static class TypeExtensions
    {
        public static bool AttributeExists<AttributeType>(this Type type)
        {
            // Passing false ignores attributes inherited from base types.
            object[] attributes = type.GetCustomAttributes(typeof(AttributeType), false);
            return attributes.Length > 0;
        }

        public static AttributeType GetAttribute<AttributeType>(this Type type)
        {
            object[] attributes = type.GetCustomAttributes(typeof(AttributeType), false);
            if (attributes.Length == 0)
            {
                // Null for reference types when absent, so callers must check.
                return default(AttributeType);
            }

            return (AttributeType)attributes[0];
        }

        public static ValueType GetAttribute<AttributeType, ValueType>(this Type type, ValueType defaultValue)
        {
            Type attributeType = typeof(AttributeType);
            // IsSubclassOf is false for ValueAttribute itself, so only derived attribute types are
            // read; others return the fallback.
            if (!attributeType.IsSubclassOf(typeof(ValueAttribute)))
            {
                return defaultValue;
            }

            // Here true is passed, so attributes inherited from base types also count.
            object[] attributes = type.GetCustomAttributes(typeof(AttributeType), true);
            if (attributes.Length == 0)
            {
                return defaultValue;
            }

            ValueAttribute valueAttribute = attributes[0] as ValueAttribute;

            // Only the first match is read, and the cast requires Value's runtime type to match
            // ValueType.
            return (ValueType)valueAttribute.Value;
        }

        public static ValueType GetAttribute<AttributeType, ValueType>(this Type type)
        {
            return GetAttribute<AttributeType, ValueType>(type, default(ValueType));
        }

        public static bool GetBoolAttribute<AttributeType>(this Type type)
        {
            return type.GetAttribute<AttributeType, bool>(false);
        }

        public static double GetDoubleAttribute<AttributeType>(this Type type)
        {
            return type.GetAttribute<AttributeType, double>(0.0);
        }

        public static int GetIntAttribute<AttributeType>(this Type type)
        {
            return type.GetAttribute<AttributeType, int>(0);
        }

        public static string GetStringAttribute<AttributeType>(this Type type)
        {
            return type.GetAttribute<AttributeType, string>("");
        }

        public static string GetStringAttribute<AttributeType>(this Type type, string defaultValue)
        {
            return type.GetAttribute<AttributeType, string>(defaultValue);
        }
    }
}
