/*
 * On an enum type or a property: when UseEnumClassName is set, resource keys carry the enum's or
 * the declaring class's name as a prefix.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
	public class ResourceEnumOptionsAttribute : Attribute
	{
		public bool UseEnumClassName { get; set; }
	}
}
