/*
 * Attribute naming the resource for a member's tooltip; Name returns the stored value as a string.
 */
using System;

using Renlerix.Enterprise.Infrastructure.Attributes;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.Attributes
{
	public class ToolTipResourceNameAttribute : ValueAttribute
	{
		public ToolTipResourceNameAttribute([System.ComponentModel.Localizable(false)] string name) : base(name)
		{
		}

		public String Name
		{
			get { return base.value.ToString(); }
		}
	}
}
