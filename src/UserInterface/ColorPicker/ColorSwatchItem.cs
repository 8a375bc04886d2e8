/*
 * A bordered swatch cell for the color picker that keeps its color, its grid column and row, and a
 * customized flag. Painting draws a black border and fills the inside with the color. Moving the
 * mouse over the cell switches the cursor according to the flag.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker {
	using System.IO;
	using System.Windows.Forms;
	using Properties;
	using SD = System.Drawing;

	/// <summary>
	/// Simple component to represent a color swatch in the color picker.
	/// </summary>
	internal class ColorSwatchItem : Control {
		private static readonly Cursor EyeDropCursor;
		private static readonly Cursor PaintBucketCursor;

		/// <summary>
		/// Both cursors are built once from resource bytes and shared by every swatch.
		/// </summary>
		static ColorSwatchItem() {
			using (MemoryStream stream = new MemoryStream(Resources.EyeDropCursor)) {
				EyeDropCursor = new Cursor(stream);
			}
			using (MemoryStream stream = new MemoryStream(Resources.PaintBucketCursor)) {
				PaintBucketCursor = new Cursor(stream);
			}
		}

		public ColorSwatchItem(SD.Color color, bool customized, int column, int row) {
			Color = color;
			Customized = customized;
			Column = column;
			Row = row;
			Dock = DockStyle.Fill;
			Margin = new Padding(0);
			Paint += ColorPickerToolStripButtonPaint;
			MouseMove += OnMouseMove;
		}

		public SD.Color Color { get; private set; }

		public int Column { get; set; }

		public bool Customized { get; set; }

		public int Row { get; set; }

		public void ChangeColor(SD.Color color) {
			Color = color;
			Customized = true;
		}

		/// <summary>
		/// Resetting shows the system control color and switches the hover cursor back to the paint
		/// bucket.
		/// </summary>
		public void RemoveColor() {
			Color = SD.SystemColors.Control;
			Customized = false;
		}

		private void ColorPickerToolStripButtonPaint(object sender, PaintEventArgs e) {
			SD.Rectangle clipRect = new SD.Rectangle(0, 0, Width, Height);

			ControlPaint.DrawBorder(e.Graphics, clipRect, SD.Color.Black, ButtonBorderStyle.Solid);

			// Column 9 and row 19 shrink the fill by one more pixel: a 20-pixel-wide cell fills 19
			// pixels, or 18 in column 9.
			int x1 = Column == 9 ? 2 : 1;
			int y1 = Row == 19 ? 2 : 1;
			using (var brush = new SD.SolidBrush(Color))
				e.Graphics.FillRectangle(brush, new SD.Rectangle(clipRect.X + 1, clipRect.Y + 1, clipRect.Width - x1, clipRect.Height - y1));
		}

		private void OnMouseMove(object sender, MouseEventArgs e) {
			Cursor = Customized ? EyeDropCursor : PaintBucketCursor;
		}
	}
}
