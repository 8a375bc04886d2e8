/*
 * Converts FrameRate values to and from XML text, where a trailing i or p marks interlaced or
 * progressive. The most recent value read or written is kept in a shared static property.
 */
using System.Globalization;
using System.Linq;
using Renlerix.Enterprise.Infrastructure.TimeCode;
using Renlerix.Enterprise.Infrastructure.UserInterface;

namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes
{
    public class XmlFrameRateType : XmlType
    {
        public XmlFrameRateType()
            : base(typeof(FrameRate))
        {
            isBasicType = true;
        }

        /// <summary>
        /// Shared by all instances. It starts at FrameRate.Default and is replaced by every
        /// ReadObject and WriteObject.
        /// </summary>
        public static FrameRate LastUsed { get; set; }

        static XmlFrameRateType()
        {
            LastUsed = FrameRate.Default;
        }

        public override string ConvertTypeToText(object value)
        {
            FrameRate frameRate = (FrameRate) value;

            return frameRate.FieldRate.ToString() + (frameRate.Interlaced ? 'i' : 'p');
        }

        public override object ReadObject(XmlTypeNode node)
        {
            string s = node.Text;
            bool interlaced = false;

            // Example: "50i" gives interlaced and "50"; "25p" gives progressive and "25"; "29.97"
            // has no suffix and stays progressive. Empty text reaches double.Parse and throws.
            if (s.Length > 0)
            {
                char c = s.Last();

                if (c == 'i')
                    interlaced = true;

                if ((c == 'i') || (c == 'p'))
                    s = s.Substring(0, s.Length - 1);
            }

            // Read with the invariant culture, as written, so "29.97" means the same in any locale.
            double rate = double.Parse(s, CultureInfo.InvariantCulture);
            LastUsed = rate.ToFrameRate(interlaced);

            return LastUsed;
        }

        public override void WriteObject(XmlTypeWriter writer, object value, XmlWriteParameters parameters)
        {
            FrameRate frameRate = (FrameRate) value;
            // The field rate is written with its suffix. For example, interlaced with field rate
            // 50 gives "50i".
            string s = frameRate.FieldRate.ToString(CultureInfo.InvariantCulture);

            if (frameRate.Interlaced)
                s += 'i';
            else
                s += 'p';

            writer.WriteString(s);
            LastUsed = (FrameRate) value;
        }
    }
}
