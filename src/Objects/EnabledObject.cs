/*
 * Holds a single enabled flag behind a virtual property marked with EnabledProperty, so subclasses
 * can override how it is read or set.
 */
using Renlerix.Enterprise.Infrastructure.UserInterface.Attributes;
using System;

namespace Renlerix.Enterprise.Infrastructure.Objects
{
	/// <summary>
	/// An object with an enabled flag.
	/// </summary>
	[Serializable]
	public class EnabledObject
	{
		#region Member Variables

		protected bool enabled;

		#endregion

		#region Properties

		/// <summary>
		/// Whether or not the object is enabled.
		/// </summary>
		[EnabledProperty]
		public virtual bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		#endregion
	}
}
