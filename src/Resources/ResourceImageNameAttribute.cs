/*
 * Tags a code element with an image resource name, kept as the ValueAttribute value and returned
 * as text by ImageName; Localizable(false) marks the argument as not for translation.
 */
using Renlerix.Enterprise.Infrastructure.Attributes;
using System.ComponentModel;

namespace Renlerix.Enterprise.Infrastructure.Resources
{
	/// <summary>
	/// Utilizes ResourceAttribute, but uses type ResourceImage.
	/// </summary>
	public class ResourceImageNameAttribute : ValueAttribute
	{
		public ResourceImageNameAttribute([Localizable(false)] string name) : 
			base(name)
		{ }

		/// <summary>
		/// Access to the resource.
		/// </summary>
		public string ImageName
		{
			get { return value.ToString(); }
		}
	}
}
