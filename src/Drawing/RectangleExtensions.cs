using System.Drawing;

using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.Drawing
{
    public static class RectangleExtensions
    {
        public static Rectangle Clone(this Rectangle bounds)
        {
            return new Rectangle(bounds.Location, bounds.Size);
        }

        /// <summary>
        /// Gets the centered alignment of the specified size within the specified bounds.
        /// </summary>
        /// <param name="bounds">The bounds </param>
        public static Rectangle GetCenterOffset(this Rectangle bounds, Size size)
        {
            int x = bounds.X + bounds.Width.GetCenterOffset(size.Width);
            int y = bounds.Y + bounds.Height.GetCenterOffset(size.Height);
            return new Rectangle(new Point(x, y), size);
        }

        /// <summary>
        /// Gets the offset that centres the specified size within the length.
        /// </summary>
        public static int GetCenterOffset(this int length, int size)
        {
            return (length - size) / 2;
        }

        public static Point GetCenter(this Rectangle bounds)
        {
            return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }

        public static Rectangle Scale(this Rectangle bounds, double value)
        {
            bounds.X = (int) (bounds.X*value);
            bounds.Y = (int) (bounds.Y*value);
            bounds.Width = (int) (bounds.Width*value);
            bounds.Height = (int) (bounds.Height*value);
            return bounds;
        }
    }
}
