/*
 * Names the resource key of an enum member, a property or a type explicitly; Name returns the
 * stored value as a string.
 */
using System.ComponentModel;
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
	public class ResourceNameAttribute : ValueAttribute
	{
		public ResourceNameAttribute([Localizable(false)] string name) : base(name)
		{
		}

		public string Name
		{
			get { return value.ToString(); }
		}
	}
}
