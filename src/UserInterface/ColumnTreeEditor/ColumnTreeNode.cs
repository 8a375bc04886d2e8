namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColumnTreeEditor {
	using System.Windows.Forms;
	using System.Drawing.Imaging;
	using System.Drawing;

	public abstract class ColumnTreeNode : TreeNode {
		#region Drawing
		/// <summary>
		///     Draws the node onto the tree view.
		/// </summary>
		/// <param name="e">A <c>System.Windows.Forms.PaintEventArgs</c> that contains the event data.</param>
		public abstract void DrawNode(PaintEventArgs e);

		/// <summary>
		/// Draws the node onto the tree view.
		/// </summary>
		protected virtual void DrawNode() {
			if ((TreeView == null) || (Bounds.Width == 0) || (Bounds.Height == 0) || (TreeView.Width <= Bounds.X)) {
				return;
			}

			int width = TreeView.Width - Bounds.X;
			using (Bitmap bmp = new Bitmap(width, Bounds.Height, PixelFormat.Format32bppArgb)) {
				using (Graphics graphics = Graphics.FromImage(bmp)) {
					Rectangle rc = new Rectangle(Bounds.X, Bounds.Y, width, Bounds.Height);
					PaintEventArgs e = new PaintEventArgs(graphics, rc);
					DrawNode(e);
				}
				using (Graphics graphics = TreeView.CreateGraphics()) {
					graphics.DrawImageUnscaled(bmp, Bounds.Location);
				}
			}
		}
		#endregion

		/// <summary>
		///     Handles mouse movement on the <see cref="ColumnTreeNode"/>.
		/// </summary>
		/// <param name="e">
		///     A <see cref="MouseEventArgs"/> that contains the event data.
		/// </param>
		public virtual void MouseMove(MouseEventArgs e) { }

		/// <summary>
		///     Handles mouse down events on the <see cref="ColumnTreeNode"/>.
		/// </summary>
		/// <param name="e">
		///     A <see cref="MouseEventArgs"/> that contains the event data.
		/// </param>
		public virtual void MouseDown(MouseEventArgs e) { }

		/// <summary>
		///     Handles mouse up events on the <see cref="ColumnTreeNode"/>.
		/// </summary>
		/// <param name="e">
		///     A <see cref="MouseEventArgs"/> that contains the event data.
		/// </param>
		public virtual void MouseUp(MouseEventArgs e) { }

		/// <summary>
		///     Handles mouse leave events on the <see cref="ColumnTreeNode"/>.
		/// </summary>
		public virtual void MouseLeave() { }
	}
}
