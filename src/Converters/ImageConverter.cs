using System;
using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.Converters
{
    public static class ImageConverter
    {
        private static readonly System.Drawing.ImageConverter Converter = new System.Drawing.ImageConverter();

        /// <summary>
        /// Converts an image into an array of bytes. The image will be lossless as long as the file format is one of
        /// the following: Bmp, Emf, Exif, Gif, Icon, Jpeg, Png, Tiff, or Wmf. This method will return an empty array
        /// if there's an issue converting the image. No exceptions is thrown from this method.
        /// </summary>
        public static byte[] ConvertToBytes(Image image)
        {
            try
            {
                return (byte[]) Converter.ConvertTo(image, typeof (byte[]));
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// Converts an array of bytes into an instance of Image. This method will also work if the array of bytes is
        /// from an Icon. However an Icon will be converted into a Bitmap instead. This method will return null if the
        /// array of bytes is empty or there's an issue converting the array into an Image. No exceptions is thrown
        /// from this method.
        /// </summary>
        public static Image ConvertToImage(byte[] bytes)
        {
            try
            {
                if (bytes.Length == 0)
                {
                    return null;
                }
                return (Image) Converter.ConvertFrom(bytes);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
