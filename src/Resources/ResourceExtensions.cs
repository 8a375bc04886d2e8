/*
 * Looks up localized names, tool tips, images and type converters for types, properties and enum
 * values through each type's ResourceManager. The manager for a type comes from a
 * ResourceTypeAttribute on it. Failing that, it comes from the class in its assembly whose full
 * name ends in .Properties.Resources, read by reflection. Assemblies, managers and converters are
 * cached in static dictionaries on first use and never evicted, so later calls reuse the first
 * result, even a null one. Resource keys come from attribute names or from member names with a
 * Text or ToolTip suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Reflection;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.UserInterface.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
    public static class ResourceExtensions
    {
        // Cache of the resources for the assembly.
        // 
        private static Dictionary<Assembly, Type> assemblyResources = new Dictionary<Assembly, Type>();
        /// <summary>
        /// Keyed by the type asked about, so each type resolves its attribute or assembly lookup
        /// only once.
        /// </summary>
        private static Dictionary<Type, ResourceManager> resourceManagers = new Dictionary<Type, ResourceManager>();
        /// <summary>
        /// Enum types map to a ResourceEnumConverter, and all other types to the TypeDescriptor
        /// converter.
        /// </summary>
        private static Dictionary<Type, TypeConverter> typeConverters = new Dictionary<Type, TypeConverter>();

        /// <summary>
        /// Finds the resource from the assembly. This assumes that the resources are in a class called
        /// assemblyName.Properties.Resources.
        /// </summary>
        private static Type FindResourcesFromAssembly(Assembly assembly)
        {
            // GetTypes loads every type in the assembly. The first type whose full name matches
            // wins, and null is returned when none does.
            Type[] assemblyTypes = assembly.GetTypes();

            return assemblyTypes.FirstOrDefault(delegate(Type type)
            {
                return type.FullName.EndsWith(".Properties.Resources");
            });
        }

        /// <summary>
        /// Gets the resources from the assembly if it has not been found yet.
        /// </summary>
        private static Type GetResourcesFromAssembly(Assembly assembly)
        {
            // A null result is stored too, so an assembly without a resources class is not scanned
            // again.
            if (!assemblyResources.ContainsKey(assembly))
            {
                assemblyResources[assembly] = FindResourcesFromAssembly(assembly);
            }

            return assemblyResources[assembly];
        }

        /// <summary>
        /// Finds the resource manager for a type.
        /// </summary>
        private static ResourceManager FindResourceManager(Type type)
        {
            // Only an attribute declared directly on this type counts, since inherit is false.
            object[] attributes = type.GetCustomAttributes(typeof(ResourceTypeAttribute), false);
            ResourceTypeAttribute resourceTypeAttribute = attributes.FirstOrDefault() as ResourceTypeAttribute;

            // If the attribute is defined, then return it.
            //
            if (resourceTypeAttribute != null)
            {
                return resourceTypeAttribute.ResourceManager;
            }

            // Otherwise figure out the resource class.
            // 
            Type resources = GetResourcesFromAssembly(type.Assembly);
            // If the assembly has no resources class, resources is null and the call below ends in
            // its generic exception.
            return GetResourceManagerFromResources(resources);
        }

        /// <summary>
        /// Gets the resource manager from the Resources class.
        /// </summary>
        public static ResourceManager GetResourceManagerFromResources(this Type type)
        {
            try
            {
                BindingFlags binding = BindingFlags.Static | BindingFlags.NonPublic |
                                       BindingFlags.GetProperty;

                // Designer-generated Resources classes usually expose ResourceManager as an
                // internal static property, so the non-public lookup comes first and the public
                // one is the fallback.
                PropertyInfo property = type.GetProperty("ResourceManager", binding);

                if (property == null)
                {
                    binding = BindingFlags.Static | BindingFlags.Public | BindingFlags.GetProperty;
                    property = type.GetProperty("ResourceManager", binding);
                }

                // GetGetMethod(true) also returns a non-public getter. The static getter is
                // invoked with no target.
                MethodInfo getMethod = property.GetGetMethod(true);
                return getMethod.Invoke(null, null) as ResourceManager;
            }
            catch
            {
                // Any failure, such as a null type or a missing property, is replaced by this
                // exception, and the original error is dropped.
                throw new Exception("Could not get resource manager from Resources class.");
            }
        }

        /// <summary>
        /// Gets the resource manager that is used to maintain the resources for a type.
        /// </summary>
        public static ResourceManager GetResourceManager(this Type type)
        {
            if (!resourceManagers.ContainsKey(type))
            {
                resourceManagers[type] = FindResourceManager(type);
            }

            return resourceManagers[type];
        }

        /// <summary>
        /// Gets the name resource from the type of the property, and uses either the
        /// specified name attribute or the property name.
        /// The resource name is Property.Name followed by Text.
        /// </summary>
        public static string GetResourceName(this PropertyInfo property)
        {
            // Resources come from the manager of the declaring type, not of the property's own
            // type.
            Type type = property.DeclaringType;

            string name = "";

            // Check to see if the resource name is specified in the ResourceName attribute.
            // 
            ResourceNameAttribute resourceNameAttribute = property.GetAttribute<ResourceNameAttribute>();

            // An explicit ResourceNameAttribute name is used as it is, and the enum options
            // attribute is then ignored.
            if (resourceNameAttribute != null)
            {
                name = resourceNameAttribute.Name;
            }
            else
            {
                name = property.Name + "Text";

                // Check if the enum options attribute marks that the enum class name should be used.
                // 
                ResourceEnumOptionsAttribute enumOptionsAttribute = property.GetAttribute<ResourceEnumOptionsAttribute>();

                // Example: a property Mode declared on Layer looks up ModeText, or LayerModeText
                // when UseEnumClassName is set.
                if ((enumOptionsAttribute != null) && (enumOptionsAttribute.UseEnumClassName))
                {
                    name = type.Name + name;
                }                
            }

            // Get the resource manager for the type of the property.
            // 
            ResourceManager resourceManager = GetResourceManager(type);

            // Get the name from the resource manager, or if it is undefined, just return the property name.
            // 
            string resourceName = resourceManager.GetString(name);

            // A missing key falls back to the raw property name, so callers always get a non-null
            // name.
            if (resourceName == null)
            {
                resourceName = property.Name;
            }

            return resourceName;
        }

        /// <summary>
        /// Gets the tool tip resource from the type of the property, and uses either the
        /// specified tool tip name attribute or the property name.
        /// The resource name is Property.Name followed by ToolTip.
        /// </summary>
        public static string GetResourceToolTip(this PropertyInfo property)
        {
            Type type = property.DeclaringType;

            string name = "";

            // Check to see if the resource name is specified in the ToolTipResourceName attribute.
            // 
            ToolTipResourceNameAttribute resourceNameAttribute = property.GetAttribute<ToolTipResourceNameAttribute>();

            if (resourceNameAttribute != null)
            {
                name = resourceNameAttribute.Name;
            }
            else
            {
                // Example: property Mode gives ModeToolTip. Unlike names, no class prefix is ever
                // applied, and a missing key yields an empty string.
                name = property.Name + "ToolTip";
            }

            // Get the resource manager for the type of the property.
            // 
            ResourceManager resourceManager = GetResourceManager(type);

            // Get the tool tip from the resource manager, or if it is undefined, return an empty string.
            // 
            return resourceManager.GetString(name) ?? String.Empty;
        }


        /// <summary>
        /// Gets the name resource from the type, and uses either the
        /// specified name attribute or the type name.
        /// The resource name is type.Name.
        /// </summary>
        public static string GetResourceName(this Type type)
        {
            ResourceNameAttribute attribute = type.GetAttribute<ResourceNameAttribute>();

            // Without the attribute, the plain type name is returned and no resource manager is
            // consulted. With it, GetString may return null for a missing key.
            if (attribute == null)
            {
                return type.Name;
            }

            ResourceManager resourceManager = GetResourceManager(type);
            return resourceManager.GetString(attribute.Name);
        }

        /// <summary>
        /// Gets the name resource from the type of the specified value using either the
        /// specified name attribute or the type name.
        /// The resource name is type.Name.
        /// </summary>
        public static string GetResourceName(this object value)
        {
            Type type = value.GetType();
            return GetResourceName(type);
        }

        /// <summary>
        /// Gets the type converter for this type.
        /// </summary>
        public static TypeConverter GetTypeConverter(this Type type)
        {
            if (!typeConverters.ContainsKey(type))
            {
                TypeConverter converter;

                // The converter is created once per type and shared by all later callers.
                if (type.IsEnum)
                {
                    converter = new ResourceEnumConverter(type);
                }
                else
                {
                    converter = TypeDescriptor.GetConverter(type);
                }

                typeConverters[type] = converter;
            }

            return typeConverters[type];
        }

        /// <summary>
        /// Gets the type converter for the specified value.
        /// </summary>
        public static TypeConverter GetTypeConverter(this object value)
        {
            Type type = value.GetType();
            return GetTypeConverter(type);
        }

        /// <summary>
        /// Converts an enum to a string using the type convert.
        /// </summary>
        public static string GetName(this Enum value)
        {
            // The converter is picked from the value's runtime enum type, so the name goes through
            // ResourceEnumConverter.
            TypeConverter converter = GetTypeConverter(value);
            return converter.ConvertToString(value);
        }

        /// <summary>
        /// Gets the image associated with an enum value.
        /// </summary>
        public static Image GetImage(this Enum value)
        {
            ResourceImageNameAttribute attribute = value.GetAttribute<ResourceImageNameAttribute>();

            // Enum values without the attribute have no image and give null.
            if (attribute == null)
            {
                return null;
            }

            Type type = value.GetType();
            ResourceManager resourceManager = GetResourceManager(type);
            return resourceManager.GetObject(attribute.ImageName) as Image;
        }

        /// <summary>
        /// Gets the image for an object.
        /// </summary>
        public static Image GetImage(this object value)
        {
            Type type = value.GetType();
            // Size 16 is the default and matches the plain image name used below.
            return GetImage(type, 16);
        }

        public static Image GetImage(this object value, int size)
        {
            Type type = value.GetType();
            return GetImage(type, size);
        }

        public static Image GetImage(this Type type)
        {
            return GetImage(type, 16);
        }

        public static Image GetImage(this Type type, int size)
        {
            ResourceImageNameAttribute attribute = type.GetAttribute<ResourceImageNameAttribute>();

            if (attribute == null)
            {
                return null;
            }

            string imageName = attribute.ImageName;

            // Only non-default sizes change the key. Image name layer at size 32 becomes layer_32,
            // while size 16 uses layer unchanged.
            if (size != 16)
            {
                imageName += "_" + size;
            }

            ResourceManager resourceManager = GetResourceManager(type);
            // The as cast gives null when the key is missing or the resource is not an Image.
            return resourceManager.GetObject(imageName) as Image;
        }
    }
}
