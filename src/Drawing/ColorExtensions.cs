/*
 * Builds a solid-filled bitmap of a color, which the caller then owns, and packs a color's
 * channels into one integer.
 */
using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.Drawing
{
    public static class ColorExtensions
    {
        #region Public Static Methods

        public static Image DrawImage(this Color color, Size size)
        {
            var image = new Bitmap(size.Width, size.Height);
            using (var brush = new SolidBrush(color))
            using (var graphics = Graphics.FromImage(image))
            {
                graphics.FillRectangle(brush, 0, 0, size.Width, size.Height);
            }

            return image;
        }

        public static int ToInteger(this Color color)
        {
            // Red fills the low byte, then green, then blue, and alpha is dropped; R=1, G=2, B=3
            // gives 1 + 512 + 196608 = 197121.
            return color.R + (color.G << 8) + (color.B << 16);
        }

        #endregion
    }
}
