using System;
using System.Resources;

using Renlerix.Enterprise.Infrastructure.Extensions;

namespace Renlerix.Enterprise.Infrastructure.Attributes
{
	/// <summary>
	/// Attribute that holds a simple localized string in the enterprise messages resource file.
	/// For example:
	///		[Message("GeneralError")]
	/// will point to the en-us msg_general_error message.
	/// </summary>
	public class MessageAttribute : ValueAttribute
	{
		/// <summary>
		/// Creates a new MessageAttribute object.
		/// </summary>
		/// <param name="message">String for the attribute.</param>
		public MessageAttribute(string message)
			: base(message)
		{ }
	}
}
