/*
 * Draws a list view sub-item as a level readout in dB followed by a horizontal slider, and lets
 * the user drag the slider's thumb to change the value. The static constructor renders the track
 * and four thumb images once. It uses visual styles when TrackBarRenderer is supported and
 * ControlPaint otherwise. DrawSubItem reads the level, paints the text, the track and the thumb
 * image for the current state, and records thumbLeft. OnMouseMove turns thumbLeft into thumbBounds
 * and, during a drag, writes the new level back through the column property. OnMouseDown only
 * starts a drag after a mouse move has set thumbBounds.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using Renlerix.Enterprise.Infrastructure.Drawing;

	public class AudioLevelSubItemRenderer : SubItemRenderer
	{
		#region Private Constants

		/// <summary>
		/// Width of the right-aligned dB text area at the cell's left edge, which also sets where
		/// the track starts.
		/// </summary>
		private const Int32 LevelWidth = 37;

		private const Int32 TrackWidth = 67;
		private const Int32 TrackHeight = 3;
		/// <summary>
		/// Subtracted when placing the track, pulling it left toward the text.
		/// </summary>
		private const Int32 TrackOffset = 6;

		/// <summary>
		/// Thumb x offset within the cell when the level equals LevelMin.
		/// </summary>
		private const Int32 ThumbStart = 37;

		#endregion // Private Constants

		#region Public Constants

		public const Int32 LevelMin = -86;
		/// <summary>
		/// The range is 110 units, which the thumb covers in 55 pixels, from offset 37 to 92.
		/// </summary>
		public const Int32 LevelMax = 24;

		#endregion // Public Constants

		#region Private Members

		/// <summary>
		/// Computed last in the static constructor, after the thumb width is final.
		/// </summary>
		private static readonly Int32 trackLeft;
		/// <summary>
		/// These are the thumb sizes used without visual styles; with them, the theme's thumb size
		/// replaces both.
		/// </summary>
		private static readonly Int32 thumbWidth = 21; // Magic numbers
		private static readonly Int32 thumbHeight = 11; // Magic numbers
		/// <summary>
		/// Set on each paint and read by OnMouseMove to rebuild the hit-test rectangle.
		/// </summary>
		private Int32 thumbLeft = 0;
		/// <summary>
		/// Hit-test area for the thumb; it is only assigned in OnMouseMove and stays empty until
		/// then.
		/// </summary>
		private Rectangle thumbBounds = new Rectangle();

		private static readonly Image trackImage;
		private static readonly Image thumbImage;
		private static readonly Image disabledThumbImage;
		private static readonly Image hotThumbImage;
		private static readonly Image pressedThumbImage;

		private Int32 level;

		#endregion // Private Members

		#region Static Constructor

		static AudioLevelSubItemRenderer()
		{
			///////////////////////////////////////////////////////////
			// Create the track bar image

			Rectangle trackRectangle = new Rectangle(0, 0, TrackWidth, TrackHeight);
			// The target bitmap starts fully transparent, so any pixel SoftCopy leaves out stays
			// see-through.
			trackImage = new Bitmap(TrackWidth, TrackHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			if (TrackBarRenderer.IsSupported)
			{
				using (Bitmap tempTrackImage = new Bitmap(TrackWidth, TrackHeight))
				{
					using (Graphics graphics = Graphics.FromImage(tempTrackImage))
					{
						TrackBarRenderer.DrawHorizontalTrack(graphics, trackRectangle);
						// This overwrites the default thumb size before the thumb bitmaps and
						// trackLeft are sized from it.
						Size thumbSize = TrackBarRenderer.GetRightPointingThumbSize(graphics, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
						thumbWidth = thumbSize.Width;
						thumbHeight = thumbSize.Height;
					}

					AudioLevelSubItemRenderer.SoftCopy(tempTrackImage, trackImage);
				}
			}
			else
			{
				// Without visual styles the track is a window-colored strip with a sunken border.
				using (Graphics graphics = Graphics.FromImage(trackImage))
				{
					graphics.FillRectangle(SystemBrushes.Window, trackRectangle);
					ControlPaint.DrawBorder3D(graphics, trackRectangle, Border3DStyle.SunkenInner);
				}
			}

			///////////////////////////////////////////////////////////
			// Create the thumb image

			if (TrackBarRenderer.IsSupported)
			{
				// One image per thumb state, each rendered into a temporary bitmap and soft-copied
				// so its corners stay transparent.
				thumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				disabledThumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				hotThumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				pressedThumbImage = new Bitmap(thumbWidth, thumbHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

				Rectangle thumbRectangle = new Rectangle(0, 0, thumbWidth, thumbHeight);

				using (Bitmap tempThumbImage = new Bitmap(thumbWidth, thumbHeight))
				{
					using (Graphics graphics = Graphics.FromImage(tempThumbImage))
					{
						TrackBarRenderer.DrawVerticalThumb(graphics, thumbRectangle, System.Windows.Forms.VisualStyles.TrackBarThumbState.Normal);
					}

					AudioLevelSubItemRenderer.SoftCopy(tempThumbImage, thumbImage);
				}

				using (Bitmap tempDisabledThumbImage = new Bitmap(thumbWidth, thumbHeight))
				{
					using (Graphics graphics = Graphics.FromImage(tempDisabledThumbImage))
					{
						TrackBarRenderer.DrawVerticalThumb(graphics, thumbRectangle, System.Windows.Forms.VisualStyles.TrackBarThumbState.Disabled);
					}

					AudioLevelSubItemRenderer.SoftCopy(tempDisabledThumbImage, disabledThumbImage);
				}

				using (Bitmap tempHotThumbImage = new Bitmap(thumbWidth, thumbHeight))
				{
					using (Graphics graphics = Graphics.FromImage(tempHotThumbImage))
					{
						TrackBarRenderer.DrawVerticalThumb(graphics, thumbRectangle, System.Windows.Forms.VisualStyles.TrackBarThumbState.Hot);
					}

					AudioLevelSubItemRenderer.SoftCopy(tempHotThumbImage, hotThumbImage);
				}

				using (Bitmap tempPressedThumbImage = new Bitmap(thumbWidth, thumbHeight))
				{
					using (Graphics graphics = Graphics.FromImage(tempPressedThumbImage))
					{
						TrackBarRenderer.DrawVerticalThumb(graphics, thumbRectangle, System.Windows.Forms.VisualStyles.TrackBarThumbState.Pressed);
					}

					AudioLevelSubItemRenderer.SoftCopy(tempPressedThumbImage, pressedThumbImage);
				}
			}
			else
			{
				// In the fallback, the hot thumb looks like the normal one. The disabled and
				// pressed thumbs are both inactive buttons with a 50% hatch inset by 2 pixels.
				thumbImage = new Bitmap(thumbWidth, thumbHeight);
				disabledThumbImage = new Bitmap(thumbWidth, thumbHeight);
				hotThumbImage = new Bitmap(thumbWidth, thumbHeight);
				pressedThumbImage = new Bitmap(thumbWidth, thumbHeight);

				Rectangle thumbRectangle = new Rectangle(0, 0, thumbWidth, thumbHeight);

				using (Graphics graphics = Graphics.FromImage(thumbImage))
				{
					ControlPaint.DrawButton(graphics, thumbRectangle, ButtonState.Normal);
				}

				using (Graphics graphics = Graphics.FromImage(disabledThumbImage))
				{
					ControlPaint.DrawButton(graphics, thumbRectangle, ButtonState.Inactive);
					Brush foregroundBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, SystemColors.Window, SystemColors.Control);
					Rectangle borderRectangle = new Rectangle(2, 2, thumbRectangle.Width - 4, thumbRectangle.Height - 4);
					graphics.FillRectangle(foregroundBrush, borderRectangle);
					foregroundBrush.Dispose();
				}

				using (Graphics graphics = Graphics.FromImage(hotThumbImage))
				{
					ControlPaint.DrawButton(graphics, thumbRectangle, ButtonState.Normal);
				}

				using (Graphics graphics = Graphics.FromImage(pressedThumbImage))
				{
					ControlPaint.DrawButton(graphics, thumbRectangle, ButtonState.Inactive);
					Brush foregroundBrush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.Percent50, SystemColors.Window, SystemColors.Control);
					Rectangle borderRectangle = new Rectangle(2, 2, thumbRectangle.Width - 4, thumbRectangle.Height - 4);
					graphics.FillRectangle(foregroundBrush, borderRectangle);
					foregroundBrush.Dispose();
				}
			}

			// With the default 21-pixel thumb this is 37 - 6 + 10 = 41 pixels from the cell's left
			// edge.
			AudioLevelSubItemRenderer.trackLeft = LevelWidth - TrackOffset + AudioLevelSubItemRenderer.thumbWidth / 2;
		}

		#endregion // Static Constructor

		#region Construction

		public AudioLevelSubItemRenderer(ListViewItem item, ColumnProperty property)
			: base(item, property)
		{
			// The column value must cast to Int32.
			this.level = (Int32)this.Value;
		}

		#endregion // Construction

		#region Private Methods

		/// <summary>
		/// Copies every pixel except the four corners: the left column without its top and bottom
		/// pixel, the full-height middle, then the right column likewise.
		/// </summary>
		private static void SoftCopy(Image source, Image destination)
		{
			using (Graphics graphics = Graphics.FromImage(destination))
			{
				// Source and destination rectangles are the same, so pixels keep their positions.
				Rectangle destinationRectangle = new Rectangle(0, 1, 1, source.Height - 2);
				graphics.DrawImage(source, destinationRectangle, destinationRectangle, GraphicsUnit.Pixel);
				destinationRectangle = new Rectangle(1, 0, source.Width - 2, source.Height);
				graphics.DrawImage(source, destinationRectangle, destinationRectangle, GraphicsUnit.Pixel);
				destinationRectangle = new Rectangle(source.Width - 1, 1, 1, source.Height - 2);
				graphics.DrawImage(source, destinationRectangle, destinationRectangle, GraphicsUnit.Pixel);
			}
		}

		#endregion // Private Methods

		#region Properties

		/// <summary>
		/// True only when the thumb is neither pressed nor under the mouse.
		/// </summary>
		public override bool IsDefaultState { get { return this.mouseDown == false && this.mouseOver == false; } }

		#endregion

		#region Public Methods

		/// <summary>
		/// Levels at or below -86 read as "-∞"; for example, -90 gives "-∞" and 3 gives "3".
		/// </summary>
		public static string GetLevelText(int level)
		{
			string result = level.ToString();
			if (level <= AudioLevelSubItemRenderer.LevelMin)
			{
				result = "-∞";
			}

			return result;
		}

		/// <summary>
		/// Clamps into LevelMin..LevelMax; for example, 30 becomes 24 and -100 becomes -86.
		/// </summary>
		public static int ForceLevelBounds(int level)
		{
			if (level < AudioLevelSubItemRenderer.LevelMin)
			{
				level = AudioLevelSubItemRenderer.LevelMin;
			}
			if (level > AudioLevelSubItemRenderer.LevelMax)
			{
				level = AudioLevelSubItemRenderer.LevelMax;
			}

			return level;
		}

		#endregion // Public Methods

		#region Private Members

		#region SubItem Events

		protected override void DrawSubItem(Graphics graphics, Rectangle bounds)
		{
			// The level is re-read on every paint, so the drawing follows the stored value rather
			// than the last drag state.
			this.level = (Int32)this.Value;

            this.DrawBackground(graphics, bounds);

			// Draw the level, right-aligned
			Size textSize = TextRenderer.MeasureText(this.level.ToString(), this.subItem.Font);
			// Only the measured height is used, so measuring the bare number instead of the full
			// label does not change the layout.
			Int32 textTop = bounds.Top + bounds.Height.GetCenterOffset(textSize.Height);
			Rectangle textRectangle = new Rectangle(bounds.Left, textTop, AudioLevelSubItemRenderer.LevelWidth, textSize.Height);
			String levelText = AudioLevelSubItemRenderer.GetLevelText(this.level) + " dB";

			TextRenderer.DrawText(
				graphics,
				levelText,
				subItem.Font, 
				textRectangle,
				this.ForeColor,
				this.BackColor,
				TextFormatFlags.Right);

			// Draw the track bar
			Int32 trackTop = bounds.Top + bounds.Height.GetCenterOffset(AudioLevelSubItemRenderer.TrackHeight);
			// The track image is drawn unscaled at trackLeft, vertically centered in the cell.
			graphics.DrawImageUnscaled(AudioLevelSubItemRenderer.trackImage, bounds.Left + trackLeft, trackTop);

			// Draw the thumb
			Int32 thumbTop = bounds.Top + bounds.Height.GetCenterOffset(AudioLevelSubItemRenderer.thumbHeight);
			// Half a pixel per level unit: -86 gives 37, 0 gives 37 + 43 = 80, and 24 gives 92.
			// The level is not clamped here, so an out-of-range stored value puts the thumb
			// outside that span.
			thumbLeft = AudioLevelSubItemRenderer.ThumbStart + (this.level - AudioLevelSubItemRenderer.LevelMin) / 2;
			Rectangle thumbRectangle = new Rectangle(
				bounds.Left + thumbLeft,
				thumbTop,
				AudioLevelSubItemRenderer.thumbWidth,
				AudioLevelSubItemRenderer.thumbHeight);

			// Disabled takes precedence over pressed, and pressed over hover.
			if (this.Enabled == false)
			{
				graphics.DrawImageUnscaled(
					AudioLevelSubItemRenderer.disabledThumbImage,
					thumbRectangle);
			}
			else if (this.mouseDown == true)
			{
				graphics.DrawImageUnscaled(
					AudioLevelSubItemRenderer.pressedThumbImage,
					thumbRectangle);
			}
			else if (this.mouseOver == true)
			{
				graphics.DrawImageUnscaled(
					AudioLevelSubItemRenderer.hotThumbImage,
					thumbRectangle);
			}
			else
			{
				graphics.DrawImageUnscaled(
					AudioLevelSubItemRenderer.thumbImage,
					thumbRectangle);
			}

			// Records the plain number, without the " dB" suffix or the "-∞" form.
			this.displayedValue = this.level.ToString();
		}

		Boolean mouseDown = false;
		/// <summary>
		/// Mouse x and level at the press, used as the drag anchor.
		/// </summary>
		Int32 mouseStart;
		Int32 levelStart;

		/// <summary>
		/// Handles the mouse down event.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        /// <returns>True if the mouse down was processed, false otherwise.</returns>
		public override bool OnMouseDown(MouseEventArgs e)
		{
			// thumbBounds comes from the last OnMouseMove, so a press before any move over the
			// cell is not treated as a hit.
			if (this.Enabled == true &&
				this.thumbBounds.Contains(e.Location) == true)
			{
				this.mouseStart = e.X;
				this.levelStart = this.level;

				this.mouseDown = true;
				// Repaints so the pressed thumb image shows.
				this.DrawSubItem();

				return true;
			}
            return false;
		}

		Boolean mouseOver = false;

		/// <summary>
		/// Handles the mouse move event.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        /// <returns>True if the mouse move was processed, false otherwise.</returns>
		public override bool OnMouseMove(MouseEventArgs e)
		{
			if (this.Enabled == false)
			{
                return false;
			}

			// If the left button is no longer held, for example because it was released outside
			// this handler, the drag ends.
			if (this.mouseDown == true &&
				(e.Button & MouseButtons.Left) != MouseButtons.Left)
			{
				this.mouseDown = false;
			}

			// Rebuilt from the cell's current bounds and the thumbLeft of the last paint, so the
			// hit area tracks scrolling and resizing.
			this.thumbBounds = new Rectangle(
				this.subItem.Bounds.Left + thumbLeft,
				this.subItem.Bounds.Top + subItem.Bounds.Height.GetCenterOffset(AudioLevelSubItemRenderer.thumbHeight),
				AudioLevelSubItemRenderer.thumbWidth,
				AudioLevelSubItemRenderer.thumbHeight);

			Boolean isOver = this.thumbBounds.Contains(e.Location);
			// With no drag and no change in hover state there is nothing to repaint, so the move
			// is not claimed.
			if (isOver == this.mouseOver && this.mouseDown == false)
			{
                return false;
			}
			this.mouseOver = isOver;

			if (this.mouseDown == true)
			{
				// One pixel of mouse movement is two level units, the inverse of the halving in
				// DrawSubItem; for example, starting at -20 and moving 10 pixels right gives 0.
				this.level = this.levelStart + (e.X - this.mouseStart) * 2;
				this.level = AudioLevelSubItemRenderer.ForceLevelBounds(this.level);

				// Get rid of that bothersome discontinuity near 0 and snap it to the middle
				if (this.level > -5 && this.level < 5)
				{
					// For example, a drag to 3 becomes 0, while 5 is kept.
					this.level = 0;
				}

				// The clamped value is stored on the object in the item's Tag through the column
				// property before change listeners are told.
				this.property.SetValue(item.Tag, this.level);
				this.OnChanged();
			}

			this.DrawSubItem();
            return true;
		}

		/// <summary>
		/// Handles the mouse up event.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
        /// <returns>True if the mouse up was processed by the sub item, false otherwise.</returns>
		public override bool OnMouseUp(MouseEventArgs e)
		{
			// A release without a drag in progress is left to other handlers.
			if (this.mouseDown == false)
			{
                return false;
			}

			this.mouseDown = false;
            DrawSubItem();
            // The release counts as handled only if it lands inside the thumb bounds from the last
            // move.
            return this.thumbBounds.Contains(e.Location);
		}

		#endregion // SubItem Events

		#endregion // Private Members
	}
}
