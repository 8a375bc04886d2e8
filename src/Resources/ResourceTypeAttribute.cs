/*
 * Attribute holding the ResourceManager obtained from a resources type when it is constructed.
 */
using System;
using System.Resources;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
    public class ResourceTypeAttribute : Attribute
    {
        public ResourceTypeAttribute(Type type)
		{
			this.ResourceManager = type.GetResourceManagerFromResources();
		}

        public ResourceManager ResourceManager { get; private set; }
    }
}
