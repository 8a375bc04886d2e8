/*
 * Attaches a message string to a code element, stored as the ValueAttribute base value for later
 * retrieval.
 */
using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
	/// <summary>
	/// Describes a message that will be used within a resource file. Use
	/// a custom resource tool to export all attibute messages to resources
	/// to aid languae localization.
	/// </summary>
	public class ResourceMessageAttribute : ValueAttribute
	{
		public ResourceMessageAttribute(string message) :
			base(message)
		{ }
	}
}
