/*
 * Draws a progress bar whose fill is scaled from a long-valued range, with optional caption text
 * drawn over it. Minimum, Maximum and Value check one another so that Minimum <= Value <= Maximum
 * holds, and they throw InvalidDataException otherwise. Only changes to Value and Text call
 * Invalidate. OnPaint turns the range and value into a filled rectangle, drawn with the
 * visual-style progress chunk where that is supported and with the system highlight brush
 * elsewhere, and then lays out the text from TextAlign.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
	public class ProgressBarWithText : UserControl {
		/// <summary>
		/// Both bounds start at 0, so the range is empty and no fill is drawn until Maximum is
		/// raised. Raise Maximum before Minimum: setting Minimum to 10 while Maximum is still 0
		/// throws.
		/// </summary>
		private long maximum;
		private long minimum;
		private long value;
		private IContainer components;
		public ProgressBarWithText() {
			this.InitializeComponent();
			this.AutoSize = false;
			this.Minimum = 0;
			this.Maximum = 0;
			this.Value = 0;
			this.DrawText = false;
		}

		public bool DrawText { get; set; }

		public long Minimum {
			get {
				return this.minimum;
			}
			set {
				if ( this.minimum == value ) {
					return;
				}
				if ( value > this.Maximum ) {
					throw new InvalidDataException( "Minimum cannot be greater than maximum" );
				}
				this.minimum = value;
			}
		}
		public long Maximum {
			get {
				return this.maximum;
			}
			set {
				if ( this.maximum == value ) {
					return;
				}
				if ( value < this.Minimum ) {
					throw new InvalidDataException( "Maximum cannot be less than minimum" );
				}
				this.maximum = value;
			}
		}

		public long Value {
			get {
				return this.value;
			}
			set {
				if ( value == this.value ) {
					return;
				}

				// A value outside the range throws rather than being clamped. IncrementValue is
				// the clamping path, and it clamps only at the top.
				if ( value > this.Maximum || value < this.Minimum ) {
					throw new InvalidDataException( "Valud must be between minimum and maximum" );
				}

				this.value = value;
				this.Invalidate();
			}
		}

		public override string Text {
			get {
				return base.Text;
			}
			set {
				base.Text = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Left unset, TextAlign is 0, which none of the alignment helpers below match, so the text
		/// is drawn at the left and vertically centred.
		/// </summary>
		public ContentAlignment TextAlign { get; set; }

		/// <summary>
		/// Only the upper bound is clamped. With Maximum 100 and Value 95, an increment of 10 gives
		/// 100, but a negative increment that lands below Minimum reaches the Value setter and
		/// throws.
		/// </summary>
		public void IncrementValue( long increment ) {
			long val = this.Value + increment;
			if ( val > this.Maximum ) {
				val = this.Maximum;
			}
			this.Value = val;
		}

		public void Complete() {
			this.Value = this.Maximum;
		}
		public void Reset() {
			this.Value = this.Minimum;
		}

		private bool IsTextAlignedRight {
			get {
				return this.TextAlign == ContentAlignment.BottomRight || this.TextAlign == ContentAlignment.MiddleRight || this.TextAlign == ContentAlignment.TopRight;
			}
		}
		private bool IsTextAlignedLeft {
			get {
				return this.TextAlign == ContentAlignment.BottomLeft || this.TextAlign == ContentAlignment.MiddleLeft || this.TextAlign == ContentAlignment.TopLeft;
			}
		}
		private bool IsTextAlignedCenter {
			get {
				return this.TextAlign == ContentAlignment.BottomCenter || this.TextAlign == ContentAlignment.MiddleCenter || this.TextAlign == ContentAlignment.TopCenter;
			}
		}
		private bool IsTextAlignedBottom {
			get {
				return this.TextAlign == ContentAlignment.BottomRight || this.TextAlign == ContentAlignment.BottomCenter || this.TextAlign == ContentAlignment.BottomLeft;
			}
		}
		private bool IsTextAlignedTop {
			get {
				return this.TextAlign == ContentAlignment.TopRight || this.TextAlign == ContentAlignment.TopCenter || this.TextAlign == ContentAlignment.TopLeft;
			}
		}

		protected override void OnPaint( PaintEventArgs e ) {
			base.OnPaint( e );

			Graphics graphics = e.Graphics;
			var textSize = graphics.MeasureString( this.Text, this.Font );
			VisualStyleRenderer renderer = VisualStyleRenderer.IsSupported ? new VisualStyleRenderer( VisualStyleElement.ProgressBar.Chunk.Normal ) : null;
			// With right-aligned text the track is only as wide as the measured text plus 3
			// pixels, and it starts that far from the right edge. Otherwise it spans the whole
			// client width from x = 0.
			var barWidth = this.IsTextAlignedRight ? textSize.Width + 3 : this.ClientRectangle.Width;

			var barX = this.ClientRectangle.Width - barWidth;
			// barHeight holds the filled length along x, not a height. With a 200-pixel track,
			// range 0..50 and Value 10, it is round(200 * 10 / 50) = 40. A 0..0 range
			// short-circuits to 0 before dividing.
			var barHeight = (Minimum == 0 && Maximum == 0) ? 0 : (float) Math.Round( (double) barWidth * ( Value - Minimum ) / ( Maximum - Minimum ) );
			Rectangle barRect;
			// Equal bounds leave nothing to draw, so the fill is skipped and the quotient above,
			// which would divide by zero, is never used.
			if ( this.Minimum != this.Maximum ) {
				barRect = new Rectangle( (int) barX, 0, (int) barHeight, this.ClientRectangle.Height );
				if ( renderer != null ) renderer.DrawBackground( graphics, barRect, barRect );
				else graphics.FillRectangle( SystemBrushes.Highlight, barRect );
			}


			// Text is drawn in ForeColor across the whole client rectangle, over the bar. Nothing
			// is drawn when DrawText is off or Text is empty.
			if ( this.DrawText && !string.IsNullOrEmpty( this.Text ) ) {
				var horizontalAlign = StringAlignment.Near;
				if ( this.IsTextAlignedRight ) {
					horizontalAlign = StringAlignment.Far;
				} else if ( this.IsTextAlignedCenter ) {
					horizontalAlign = StringAlignment.Center;
				}

				var verticalAlign = StringAlignment.Center;
				if ( this.IsTextAlignedTop ) {
					verticalAlign = StringAlignment.Near;
				} else if ( this.IsTextAlignedBottom ) {
					verticalAlign = StringAlignment.Far;
				}

				using ( var textStringFormat = new StringFormat {
					Alignment = horizontalAlign,
					LineAlignment = verticalAlign
				} )
				using ( var font = new SolidBrush( this.ForeColor ) )
					graphics.DrawString( this.Text, this.Font, font, this.ClientRectangle, textStringFormat );
			}
		}

		protected override void Dispose( bool disposing ) {
			if ( disposing && this.components != null ) {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new Container();
		}
	}
}
