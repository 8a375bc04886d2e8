namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
	/// <summary>
	/// Summary description for XmlIntType.
	/// </summary>
	public class XmlIntType : XmlType
	{
		/// <summary>
		/// Creates a new instance of XmlIntType.
		/// </summary>
		public XmlIntType() : base(typeof(int))
		{
		}

		#region Implementation of XmlType

        /// <summary>
        /// Reads the XML from the specified node.
        /// </summary>
        /// <param name="node">
        /// The node to read the XML value of.
        /// </param>
		public override object ReadObject(XmlTypeNode node)
		{
            return int.Parse(node.Text);
		}

        /// <summary>
        /// Writes the specified value using the specified XmlTypeWriter.
        /// </summary>
        /// <param name="writer">
        /// The XmlTypeWriter to use when writing.
        /// </param>
        /// <param name="value">
        /// The value to write.
        /// </param>
        /// <param name="parameters">
        /// The parameters to use when writing.
        /// </param>
		public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
		{
			writer.WriteString(value.ToString());
		}

		#endregion
	}
}
