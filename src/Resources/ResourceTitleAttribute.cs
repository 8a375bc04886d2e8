/*
 * Names the resource that holds a message's title, stored as the ValueAttribute base value.
 */
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
	public class ResourceTitleAttribute : ValueAttribute
	{
		public ResourceTitleAttribute(string title) :
			base(title)
		{ }
	}
}
