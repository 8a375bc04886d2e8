/*
 * Draws a list view sub-item as a small horizontal slider for an opacity level from 0 to 128 and
 * lets the user drag its thumb to change the value. The static constructor renders the track and
 * four thumb states once into shared bitmaps, using visual styles when TrackBarRenderer supports
 * them and ControlPaint otherwise. DrawSubItem paints the number, track and thumb and records
 * where the thumb sits. OnMouseMove turns that position into hit bounds used by OnMouseDown and
 * OnMouseUp, and while dragging writes the clamped value back through the column property.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Color = System.Drawing.Color;

using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
    public class OpacitySubItemRenderer : SubItemRenderer
    {
        /// <summary>
        /// Width of the numeric text column; the thumb's left edge starts at this x offset, so
        /// level 0 puts it 24 px from the sub-item's left.
        /// </summary>
        private const int LevelWidth = 24;
        private const int TrackWidth = 76;
        private const int TrackHeight = 3;
        private const int TrackOffset = 6;
        private const int ThumbStart = LevelWidth;
        /// <summary>
        /// Track x offset within the sub-item, set once after the thumb size is known: with the
        /// default 21 px thumb it is 24 - 6 + 10 = 28.
        /// </summary>
        private static readonly int trackLeft;
        /// <summary>
        /// Fallback thumb size, overwritten by the visual-style thumb size when TrackBarRenderer is
        /// supported, which is why these are static but not readonly.
        /// </summary>
        private static int thumbWidth = 21;
        private static int thumbHeight = 11;
        /// <summary>
        /// Thumb x offset from the sub-item's left, written by each draw and read by OnMouseMove to
        /// build thumbBounds.
        /// </summary>
        private int thumbLeft;
        public const int OpacityMin = 0;
        public const int OpacityMax = 128;
        /// <summary>
        /// Hit area of the thumb in list view coordinates, recomputed only in OnMouseMove; until
        /// the first move it is empty and contains no point.
        /// </summary>
        private Rectangle thumbBounds;

        #region Images

        private static readonly Image trackImage;
        private static readonly Image thumbImage;
        private static readonly Image disabledThumbImage;
        private static readonly Image hotThumbImage;
        private static readonly Image pressedThumbImage;

        #endregion

        private int opacity;
        /// <summary>
        /// opacityStart and mouseStart capture the level and cursor x at press time, so dragging
        /// works from deltas rather than absolute positions.
        /// </summary>
        private int opacityStart;
        private bool mouseDown;
        private int mouseStart;
        private bool mouseOver;

        static OpacitySubItemRenderer()
        {
            var trackBounds = new Rectangle(0, 0, TrackWidth, TrackHeight);
            // The track destination is 32-bit ARGB, so pixels that SoftCopy leaves unwritten stay
            // transparent.
            trackImage = new Bitmap(TrackWidth, TrackHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            if (TrackBarRenderer.IsSupported)
            {
                using (var support = new Bitmap(TrackWidth, TrackHeight))
                {
                    using (Graphics graphics = Graphics.FromImage(support))
                    {
                        TrackBarRenderer.DrawHorizontalTrack(graphics, trackBounds);
                        // The right-pointing thumb metric sets the size used for every thumb
                        // bitmap below.
                        Size size = TrackBarRenderer.GetRightPointingThumbSize(graphics, TrackBarThumbState.Normal);
                        thumbWidth = size.Width;
                        thumbHeight = size.Height;
                    }
                    SoftCopy(support, trackImage);
                }
                thumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                disabledThumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                hotThumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                pressedThumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                var thumbBounds = new Rectangle(0, 0, thumbWidth, thumbHeight);
                // Each thumb state is drawn into its own scratch bitmap and soft-copied, in the
                // same way as the track.
                using (var support = new Bitmap(thumbWidth, thumbHeight))
                {
                    using (Graphics graphics = Graphics.FromImage(support))
                    {
                        TrackBarRenderer.DrawVerticalThumb(graphics, thumbBounds, TrackBarThumbState.Normal);
                    }
                    SoftCopy(support, thumbImage);
                }
                using (var support = new Bitmap(thumbWidth, thumbHeight))
                {
                    using (Graphics graphics = Graphics.FromImage(support))
                    {
                        TrackBarRenderer.DrawVerticalThumb(graphics, thumbBounds, TrackBarThumbState.Disabled);
                    }
                    SoftCopy(support, disabledThumbImage);
                }
                using (var support = new Bitmap(thumbWidth, thumbHeight))
                {
                    using (Graphics graphics = Graphics.FromImage(support))
                    {
                        TrackBarRenderer.DrawVerticalThumb(graphics, thumbBounds, TrackBarThumbState.Hot);
                    }
                    SoftCopy(support, hotThumbImage);
                }
                using (var support = new Bitmap(thumbWidth, thumbHeight))
                {
                    using (Graphics graphics = Graphics.FromImage(support))
                    {
                        TrackBarRenderer.DrawVerticalThumb(graphics, thumbBounds, TrackBarThumbState.Pressed);
                    }
                    SoftCopy(support, pressedThumbImage);
                }
            }
            else
            {
                using (Graphics graphics = Graphics.FromImage(trackImage))
                {
                    graphics.FillRectangle(SystemBrushes.Window, trackBounds);
                    ControlPaint.DrawBorder3D(graphics, trackBounds, Border3DStyle.SunkenInner);
                }
                // Without visual styles the thumbs keep the fallback 21 x 11 size.
                thumbImage = new Bitmap(thumbWidth, thumbHeight);
                disabledThumbImage = new Bitmap(thumbWidth, thumbHeight);
                hotThumbImage = new Bitmap(thumbWidth, thumbHeight);
                pressedThumbImage = new Bitmap(thumbWidth, thumbHeight);
                var thumbBounds = new Rectangle(0, 0, thumbWidth, thumbHeight);
                using (Graphics graphics = Graphics.FromImage(thumbImage))
                {
                    ControlPaint.DrawButton(graphics, thumbBounds, ButtonState.Normal);
                }
                using (Graphics graphics = Graphics.FromImage(disabledThumbImage))
                {
                    ControlPaint.DrawButton(graphics, thumbBounds, ButtonState.Inactive);
                    // Disabled and pressed both get an inactive button with a 50% hatch inset 2 px
                    // on each side; hot is drawn the same as normal.
                    var brush = new HatchBrush(HatchStyle.Percent50, SystemColors.Window, SystemColors.Control);
                    var rectangle = new Rectangle(2, 2, thumbBounds.Width - 4, thumbBounds.Height - 4);
                    graphics.FillRectangle(brush, rectangle);
                }
                using (Graphics graphics = Graphics.FromImage(hotThumbImage))
                {
                    ControlPaint.DrawButton(graphics, thumbBounds, ButtonState.Normal);
                }
                using (Graphics graphics = Graphics.FromImage(pressedThumbImage))
                {
                    ControlPaint.DrawButton(graphics, thumbBounds, ButtonState.Inactive);
                    var brush = new HatchBrush(HatchStyle.Percent50, SystemColors.Window, SystemColors.Control);
                    var rectangle = new Rectangle(2, 2, thumbBounds.Width - 4, thumbBounds.Height - 4);
                    graphics.FillRectangle(brush, rectangle);
                }
            }
            // Computed after both branches because thumbWidth may have changed above; adding half
            // the thumb width starts the track 6 px left of the thumb's centre at level 0.
            trackLeft = LevelWidth - TrackOffset + thumbWidth / 2;
        }

        /// <summary>
        /// if TrackBarRenderer is used the image is drawn with smoothing. This leaves the figure too blurred for
        /// icons. This method produces nicer pictures.
        /// </summary>
        private static void SoftCopy(Image source, Image destination)
        {
            using (Graphics graphics = Graphics.FromImage(destination))
            {
                // Copies the source pixel for pixel in three strips: the left and right one-pixel
                // columns without their top and bottom pixels, and every column between them at
                // full height. The four corner pixels are never written. For the 76 x 3 track the
                // strips are (0,1,1,1), (1,0,74,3) and (75,1,1,1).
                Rectangle rectangle = new Rectangle(0, 1, 1, source.Height - 2);
                graphics.DrawImage(source, rectangle, rectangle, GraphicsUnit.Pixel);
                rectangle = new Rectangle(1, 0, source.Width - 2, source.Height);
                graphics.DrawImage(source, rectangle, rectangle, GraphicsUnit.Pixel);
                rectangle = new Rectangle(source.Width - 1, 1, 1, source.Height - 2);
                graphics.DrawImage(source, rectangle, rectangle, GraphicsUnit.Pixel);
            }
        }

        public OpacitySubItemRenderer(ListViewItem item, ColumnProperty property) : base(item, property)
        {
            // Value must hold a boxed int; the unboxing cast throws for any other type.
            opacity = (int) Value;
        }

        public override bool IsDefaultState
        {
            // Default only when the thumb is neither pressed nor hovered.
            get { return !mouseDown && !mouseOver; }
        }

        /// <summary>
        /// Clamps a level into 0..128, e.g. -5 becomes 0 and 200 becomes 128.
        /// </summary>
        public static int ForceLevelBounds(int level)
        {
            if (level < OpacityMin)
            {
                level = OpacityMin;
            }
            if (level > OpacityMax)
            {
                level = OpacityMax;
            }
            return level;
        }

        protected override void DrawSubItem(Graphics graphics, Rectangle bounds)
        {
            // Value is re-read on every draw so changes made outside this renderer show up.
            opacity = (int) Value;
            DrawBackground(graphics, bounds);
            // Numeric value trackBounds.
            var textBounds = TextRenderer.MeasureText(opacity.ToString(), subItem.Font);
            // The text is vertically centred and right-aligned in the 24 px column, so it ends
            // where the thumb range begins.
            int textOffsetY = bounds.Top + bounds.Height.GetCenterOffset(textBounds.Height);
            var valueBounds = new Rectangle(bounds.Left, textOffsetY, LevelWidth, textBounds.Height);
            string value = opacity.ToString();
            TextRenderer.DrawText(graphics, value, subItem.Font, valueBounds, ForeColor, BackColor, TextFormatFlags.Right);
            // Track centered in the bounds
            int trackOffset = bounds.Top + bounds.Height.GetCenterOffset(TrackHeight);
            graphics.DrawImageUnscaled(trackImage, bounds.Left + trackLeft, trackOffset);
            // Metal thumb centered in the bounds
            int offset = bounds.Top + bounds.Height.GetCenterOffset(thumbHeight);
            // Each level step is half a pixel: level 128 moves the thumb 64 px, and odd levels
            // round down, so 126 and 127 both give 63.
            thumbLeft = ThumbStart + opacity / 2;
            var thumbOrigin = new Rectangle(bounds.Left + thumbLeft, offset, thumbWidth, thumbHeight);
            // State priority is disabled, then pressed, then hovered, then normal.
            if (!Enabled)
            {
                graphics.DrawImageUnscaled(disabledThumbImage, thumbOrigin);
            }
            else if (mouseDown)
            {
                graphics.DrawImageUnscaled(pressedThumbImage, thumbOrigin);
            }
            else if (mouseOver)
            {
                graphics.DrawImageUnscaled(hotThumbImage, thumbOrigin);
            }
            else
            {
                graphics.DrawImageUnscaled(thumbImage, thumbOrigin);
            }
            // displayedValue is a base-class field, set here to the text just drawn.
            displayedValue = opacity.ToString();
        }

        public override bool OnMouseDown(MouseEventArgs e)
        {
            // A press only counts on the thumb as located by the latest OnMouseMove; returning
            // false leaves the event unhandled.
            if (!Enabled || !thumbBounds.Contains(e.Location))
            {
                return false;
            }
            mouseStart = e.X;
            opacityStart = opacity;
            mouseDown = true;
            DrawSubItem();
            return true;
        }

        public override bool OnMouseMove(MouseEventArgs e)
        {
            if (!Enabled)
            {
                return false;
            }
            // If the left button was released without an OnMouseUp reaching this renderer, the
            // drag ends here.
            if (mouseDown && ((e.Button & MouseButtons.Left) != MouseButtons.Left))
            {
                mouseDown = false;
            }
            // Rebuilt from the thumbLeft of the last draw and centred vertically like the drawn
            // thumb.
            thumbBounds = new Rectangle(
                subItem.Bounds.Left + thumbLeft,
                subItem.Bounds.Top + subItem.Bounds.Height.GetCenterOffset(thumbHeight),
                thumbWidth, thumbHeight);
            bool over = thumbBounds.Contains(e.Location);
            // Hover state is unchanged and no drag is active, so no redraw is requested.
            if (over == mouseOver && !mouseDown)
            {
                return false;
            }
            mouseOver = over;
            if (mouseDown)
            {
                // Cursor travel is doubled because the thumb moves half a pixel per level, so the
                // thumb follows the cursor: from level 40, dragging 10 px right gives 40 + 20 =
                // 60, then clamped to 0..128.
                opacity = opacityStart + ((e.X - mouseStart) << 1);
                opacity = ForceLevelBounds(opacity);
                // The new level is written straight to the object in item.Tag before OnChanged is
                // raised.
                property.SetValue(item.Tag, opacity);
                OnChanged();
            }
            DrawSubItem();
            return true;
        }

        public override bool OnMouseUp(MouseEventArgs e)
        {
            if (!mouseDown)
            {
                return false;
            }
            mouseDown = false;
            DrawSubItem();
            // Reports handled only when the button is released over the thumb.
            return thumbBounds.Contains(e.Location);
        }
    }
}
