using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Renlerix.Enterprise.Infrastructure.Drawing
{
    public static class ImageExtensions
    {
        /// <summary>
        /// Writes the image to the stream as JPEG at the given quality (0-100).
        /// </summary>
        public static void SaveJpeg(this Image image, Stream stream, long quality)
        {
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            using (var parameters = new EncoderParameters(1))
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
                image.Save(stream, codec, parameters);
            }
        }
    }
}
