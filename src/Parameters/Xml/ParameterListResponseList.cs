using System.IO;
using System.Text;
using Renlerix.Enterprise.Infrastructure.Xml;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Xml
{
	/// <summary>
	/// Represents the answer to a Parameter List Command that returns parameters
	/// </summary>
	public class ParameterListResponseList
	{
		/// <summary>
		/// Gets or sets the name of the command answered
		/// </summary>
		public string Command { get; set; }

		/// <summary>
		/// Gets or sets the parameters returned
		/// </summary>
		public ParameterList Response { get; set; }

		/// <summary>
		/// Converts the Parameter List Response to an XML string
		/// </summary>
		/// <returns>The Parameter List Response in XML string format</returns>
		public string ToXmlString()
		{
			using (var stream = new MemoryStream())
			{
				stream.WriteObject(this, "Response", typeof(ParameterListResponseList), true);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}
	}
}
