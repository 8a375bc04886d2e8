using System;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.Exceptions
{
	public class WarningException : MessageException
	{
		/// <summary>
		/// Creates a new Message Exception from an enum message type
		/// </summary>
		/// <param name="message">The message to create the exception</param>
		public WarningException(Enum message) : base(message)
		{
		}

		public override MessageBoxIcon Icon
		{
			get { return MessageBoxIcon.Warning; }
		}
	}
}
