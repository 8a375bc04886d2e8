/*
 * Reflection helpers that read attributes from a PropertyInfo, including inherited ones, and fall
 * back to a default when none is found. The single-attribute lookup backs IsBrowsable and
 * GetDisplayName. The value lookup reads the Value of a ValueAttribute subclass. FindName picks a
 * property by exact name from a sequence.
 */
namespace Renlerix.Enterprise.Infrastructure.Extensions;

using System;
using System.Reflection;
using System.ComponentModel;
using Renlerix.Enterprise.Infrastructure.Attributes;

public static class PropertyInfoExtensions
{
    public static AttributeType GetAttribute<AttributeType>(this PropertyInfo property)
        where AttributeType : Attribute
    {
        Type type = typeof(AttributeType);
        // IsSubclassOf is false for the type itself, so asking for Attribute rather than a
        // subclass yields null.
        if (!type.IsSubclassOf(typeof(Attribute)))
        {
            return default(AttributeType);
        }

        // Inherited attributes count, and when several match only the first in the returned array
        // is used.
        Attribute[] attributes = Attribute.GetCustomAttributes(property, type, true);
        if (attributes.Length == 0)
        {
            return default(AttributeType);
        }

        return attributes[0] as AttributeType;
    }

    public static ValueType GetAttribute<AttributeType, ValueType>(this PropertyInfo property)
        where AttributeType : ValueAttribute
    {
        // The fallback is default(ValueType), such as 0 for int or null for a reference type.
        return PropertyInfoExtensions.GetAttribute<AttributeType, ValueType>(property, default(ValueType));
    }

    public static ValueType GetAttribute<AttributeType, ValueType>(this PropertyInfo property, ValueType defaultValue)
        where AttributeType : ValueAttribute
    {
        Type type = typeof(AttributeType);
        // ValueAttribute itself fails this check, so only subclasses are looked up.
        if (!type.IsSubclassOf(typeof(ValueAttribute)))
        {
            return defaultValue;
        }

        Attribute[] attributes = Attribute.GetCustomAttributes(property, type, true);
        if (attributes.Length == 0)
        {
            return defaultValue;
        }

        ValueAttribute attribute = attributes[0] as ValueAttribute;
        // The stored value is cast straight to ValueType, so a value of another type throws
        // instead of returning defaultValue.
        return (ValueType)attribute.Value;
    }

    /// <summary>
    /// There is no type constraint here, so any type may be passed and a non-attribute type simply
    /// yields false.
    /// </summary>
    public static bool HasAttribute<AttributeType>(this PropertyInfo property)
    {
        Type type = typeof(AttributeType);
        if (!type.IsSubclassOf(typeof(Attribute)))
        {
            return false;
        }

        Attribute[] attributes = Attribute.GetCustomAttributes(property, type, true);
        return attributes.Length > 0;
    }

    public static bool IsBrowsable(this PropertyInfo property)
    {
        BrowsableAttribute attribute = property.GetAttribute<BrowsableAttribute>();
        if (attribute == null)
        {
            // A property with no BrowsableAttribute counts as browsable.
            return true;
        }

        return attribute.Browsable;
    }

    public static string GetDisplayName(this PropertyInfo property)
    {
        DisplayNameAttribute attribute = property.GetAttribute<DisplayNameAttribute>();
        if (attribute == null)
        {
            // Without a DisplayNameAttribute the property's own name is shown.
            return property.Name;
        }

        return attribute.DisplayName;
    }

    /// <summary>
    /// The property of that exact name, or null.
    /// </summary>
    public static PropertyInfo FindName(this System.Collections.Generic.IEnumerable<PropertyInfo> properties, string name)
    {
        // String equality is ordinal and case-sensitive, and the first match wins.
        return System.Linq.Enumerable.FirstOrDefault(properties, property => property.Name == name);
    }
}
