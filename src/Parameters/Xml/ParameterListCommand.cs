using System.IO;
using System.Text;
using Renlerix.Enterprise.Infrastructure.Xml;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Xml
{
	/// <summary>
	/// Represents a Parameter List Command Object
	/// </summary>
	public class ParameterListCommand
	{
		#region Constructors

		public ParameterListCommand()
		{
			Parameters = new ParameterList();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the name of the command to execute
		/// </summary>
		public string Execute { get; set; }

		/// <summary>
		/// Gets or sets the parameters to apply
		/// </summary>
		public ParameterList Parameters { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Converts the Parameter List Command to an XML string
		/// </summary>
		/// <returns>The Parameter List Command in XML string format</returns>
		public string ToXmlString()
		{
			using (var stream = new MemoryStream())
			{
				stream.WriteObject(this, "Command", typeof(ParameterListCommand), true);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		#endregion
	}
}
