/*
 * Draws text and images inside a row's bounds, starting an offset x in from the leading edge,
 * which is the left edge normally and the right edge when AssemblyLocalization.IsRightToLeft is
 * set. The simple overloads pass straight to TextRenderer with the message box font or a given
 * font. The offset overloads shrink or mirror the target rectangle and add right alignment for
 * right-to-left layouts. Overloads taking ref x advance it by the drawn width, so successive calls
 * lay items out one after another along the row.
 */
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Localization;

namespace Renlerix.Enterprise.Infrastructure.Drawing
{
    public static class GraphicsExtensions
    {
       #region Private Static Fields

        /// <summary>
        /// Captured once in the static constructor and used by every overload that takes no font.
        /// </summary>
        private static Font defaultFont;

        #endregion

        #region Private Static Constructors

        static GraphicsExtensions()
        {
            defaultFont = SystemFonts.MessageBoxFont;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// These four overloads use TextFormatFlags.Default and ignore right-to-left layout.
        /// </summary>
        public static void DrawText(this Graphics graphics, string text, Point point, Color foreColor, Color backColor)
        {
            TextRenderer.DrawText(graphics, text, defaultFont, point, foreColor, backColor, TextFormatFlags.Default);
        }

        public static void DrawText(this Graphics graphics, string text, Rectangle bounds, Color foreColor, Color backColor)
        {
            TextRenderer.DrawText(graphics, text, defaultFont, bounds, foreColor, backColor, TextFormatFlags.Default);
        }

        public static void DrawText(this Graphics graphics, string text, Font font, Point point, Color foreColor, Color backColor)
        {
            TextRenderer.DrawText(graphics, text, font, point, foreColor, backColor, TextFormatFlags.Default);
        }
        
        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, Color foreColor, Color backColor)
        {
            TextRenderer.DrawText(graphics, text, font, bounds, foreColor, backColor, TextFormatFlags.Default);
        }

        public static void DrawText(this Graphics graphics, string text, Rectangle bounds, int x, Color foreColor, Color backColor)
        {
            DrawText(graphics, text, defaultFont, bounds, x, foreColor, backColor);
        }

        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, int x, Color foreColor, Color backColor)
        {
            // Centres text vertically in the row and trims it with an ellipsis when it does not
            // fit.
            const TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            DrawText(graphics, text, font, bounds, x, foreColor, backColor, flags);
        }

        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, ref int x, Color foreColor, Color backColor)
        {
            const TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            DrawText(graphics, text, font, bounds, ref x, foreColor, backColor, flags);
        }

        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, Color foreColor, Color backColor, TextFormatFlags flags)
        {
            DrawText(graphics, text, font, bounds, 0, foreColor, backColor, flags);
        }

        /// <summary>
        /// For bounds X=10, Width=100 and x=20, left-to-right draws into 30..110, while
        /// right-to-left draws into 10..90 right-aligned, so the text ends 20 pixels in from the
        /// right edge.
        /// </summary>
        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, int x, Color foreColor, Color backColor, TextFormatFlags flags)
        {
            var rectangle = new Rectangle(bounds.X + x, bounds.Y, bounds.Width - x, bounds.Height);
            if (AssemblyLocalization.IsRightToLeft)
            {
                rectangle = new Rectangle(bounds.X, bounds.Y, bounds.Width - x, bounds.Height);
                flags |= TextFormatFlags.Right;
            }
            TextRenderer.DrawText(graphics, text, font, rectangle, foreColor, backColor, flags);
        }

        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, ref int x, Color foreColor, Color backColor, TextFormatFlags flags)
        {
            // Measured without the drawing flags, so x advances by the full text width even when
            // the drawn text is trimmed.
            var size = TextRenderer.MeasureText(text, font);
            var rectangle = new Rectangle(bounds.X + x, bounds.Y, bounds.Width - x, bounds.Height);
            if (AssemblyLocalization.IsRightToLeft)
            {
                rectangle = new Rectangle(bounds.X, bounds.Y, bounds.Width - x, bounds.Height);
                flags |= TextFormatFlags.Right;
            }
            TextRenderer.DrawText(graphics, text, font, rectangle, foreColor, backColor, flags);
            // Lets the next call start right after this text, on the side the layout direction
            // implies.
            x += size.Width;
        }

        /// <summary>
        /// Draws into a fixed-width column; for bounds X=0, Width=200, x=20 and width=50,
        /// left-to-right uses 20..70 and right-to-left mirrors it to 150..200 minus 20, that is
        /// 130..180.
        /// </summary>
        public static void DrawText(this Graphics graphics, string text, Font font, Rectangle bounds, int x, int width, Color foreColor, Color backColor)
        {
            var size = TextRenderer.MeasureText(text, font);
            var rectangle = new Rectangle(bounds.X + x, bounds.Y, width, bounds.Height);
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
            if (AssemblyLocalization.IsRightToLeft)
            {                
                rectangle = new Rectangle(bounds.Right - (x + width), bounds.Y, width, bounds.Height);
                flags |= TextFormatFlags.Right;
            }
            TextRenderer.DrawText(graphics, text, font, rectangle, foreColor, backColor, flags);
            x += size.Width;
        }

        /// <summary>
        /// A null image draws nothing; the image keeps its natural size, and its top is bounds.Y
        /// plus the offset GetCenterOffset gives for the row height and image height.
        /// </summary>
        public static void DrawImage(this Graphics graphics, Image image, Rectangle bounds, int x)
        {
            if (image == null) return;

            int xOffset = bounds.X + x;
            int yOffset = bounds.Y + bounds.Height.GetCenterOffset(image.Height);

            if (AssemblyLocalization.IsRightToLeft)
            {
                // Mirrors the offset so the image's right edge sits x pixels in from bounds.Right.
                xOffset = bounds.Right - (x + image.Width);
            }
            var rectangle = new Rectangle(xOffset, yOffset, image.Width, image.Height);
            graphics.DrawImage(image, rectangle);
        }

        /// <summary>
        /// Draws the image at its own size, aligned inside the bounds.
        /// </summary>
        public static void DrawImage(this Graphics graphics, Image image, Rectangle bounds, ContentAlignment alignment)
        {
            if (image == null) return;

            int x = bounds.X;
            int y = bounds.Y;
            const ContentAlignment center = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
            const ContentAlignment right = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
            const ContentAlignment middle = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
            const ContentAlignment bottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
            if ((alignment & center) != 0) x += bounds.Width.GetCenterOffset(image.Width);
            else if ((alignment & right) != 0) x = bounds.Right - image.Width;
            if ((alignment & middle) != 0) y += bounds.Height.GetCenterOffset(image.Height);
            else if ((alignment & bottom) != 0) y = bounds.Bottom - image.Height;
            graphics.DrawImage(image, new Rectangle(x, y, image.Width, image.Height));
        }

        /// <summary>
        /// Scales a length in pixels at 96 DPI to the screen's DPI.
        /// </summary>
        public static int MultiplyDpi(this int value)
        {
            using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                return (int)System.Math.Round(value * graphics.DpiX / 96f);
            }
        }

        public static void DrawImage(this Graphics graphics, Image image, Rectangle bounds, ref int x)
        {
            if (image == null) return;

            int xOffset = bounds.X + x;
            int yOffset = bounds.Y + bounds.Height.GetCenterOffset(image.Height);

            if (AssemblyLocalization.IsRightToLeft)
            {
                xOffset = bounds.Right - (x + image.Width);
            }
            var rectangle = new Rectangle(xOffset, yOffset, image.Width, image.Height);
            graphics.DrawImage(image, rectangle);
            // Advances x by the image width so the next item follows this image.
            x += image.Width;
        }

        #endregion
    }
}
