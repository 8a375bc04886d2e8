namespace Renlerix.Enterprise.Infrastructure.Resources
{
	using System.ComponentModel;
	using System.Resources;

	/// <summary>
	/// Attribute is used to store the name of a display text in a resource file.  Gets the actual text
	/// from that resource file.
	/// </summary>
	public class ResourceDisplayNameAttribute : DisplayNameAttribute
	{
        /// <summary>
        /// ResourceDisplayNameAttribute constructor.
        /// </summary>
        /// <param name="resourceName">The name of the attribute.</param>
        /// <param name="defaultValue">The default name to use, if the resource name cannot be found.</param>
        /// <param name="type">The type.</param>
		public ResourceDisplayNameAttribute(string resourceName, string defaultValue, System.Type type)
            : base(GetResourceName(resourceName, defaultValue, type))
		{
		}

        /// <summary>
        /// Gets the resource name for the speicified resource.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="type">The type.</param>
        /// <returns>The string for the resource name.</returns>
        private static string GetResourceName(string resourceName, string defaultValue, System.Type type)
        {
            ResourceManager manager = type.GetResourceManager();
            string name = manager.GetString(resourceName);

            if (string.IsNullOrEmpty(name))
            {
                return defaultValue;
            }

            return name;
        }
	}
}
