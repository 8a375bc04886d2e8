using System;
using System.Resources;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Resources;

namespace Renlerix.Enterprise.Infrastructure.Exceptions
{
	/// <summary>
	/// Represents an exception that has a message object
	/// </summary>
	public class MessageException : Exception
	{
		#region Protected Member Variables

		protected string title;
		protected string message;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new Message Exception from an enum message type
		/// </summary>
		/// <param name="messageType">The message to create the exception</param>
		public MessageException(Enum messageType)
		{
			var type = messageType.GetType();
			ResourceManager manager = type.GetResourceManager();
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;

			string titleKey = messageType.GetStringAttribute<ResourceTitleAttribute>();
			string messageKey = messageType.GetStringAttribute<ResourceMessageAttribute>();

			try
			{
				title = manager.GetString(titleKey, culture);
				message = manager.GetString(messageKey, culture);
			}
			catch
			{
				// A failed look-up shows the message's description or name rather than nothing.
				message = messageType.GetDescription();
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the title of the message
		/// </summary>
		public string Title { get { return title; } }

		/// <summary>
		/// Overrides the message string and returns the message assigned to this exception
		/// </summary>
		public override string Message { get { return message; } }

		/// <summary>
		/// Gets the message box icon for the message
		/// </summary>
		public virtual MessageBoxIcon Icon { get { return MessageBoxIcon.Information; } }

		#endregion

		#region Public Methods

		/// <summary>
		/// Opens the message using the system Message Box object
		/// </summary>
		public void Show()
		{
			MessageBox.Show(Message, Title, MessageBoxButtons.OK, Icon);
		}

		#endregion
	}
}
