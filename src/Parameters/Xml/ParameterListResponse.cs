using System.IO;
using System.Text;
using Renlerix.Enterprise.Infrastructure.Xml;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Xml
{
	/// <summary>
	/// Represents the answer to a Parameter List Command
	/// </summary>
	public class ParameterListResponse
	{
		/// <summary>
		/// Gets or sets the name of the command answered
		/// </summary>
		public string Command { get; set; }

		/// <summary>
		/// Gets or sets the result of the command
		/// </summary>
		public string Response { get; set; }

		/// <summary>
		/// Converts the Parameter List Response to an XML string
		/// </summary>
		/// <returns>The Parameter List Response in XML string format</returns>
		public string ToXmlString()
		{
			using (var stream = new MemoryStream())
			{
				stream.WriteObject(this, "Response", typeof(ParameterListResponse), true);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}
}
