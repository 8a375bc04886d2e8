/*
 * An owner-drawn, headerless, single-column list of colors in which each item's Tag holds a Color,
 * drawn as a swatch followed by the item text. SelectColor syncs the selection to a color value,
 * and OnDrawItem paints every row itself.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// The list view which holds the standard colors
    /// </summary>
    internal class ColorListView : ListView
    {
        #region Constructor

        public ColorListView()
        {
            this.Columns.Add(new ColumnHeader());
            // The width is copied once, at construction; resizing the list later does not change
            // the column width.
            this.Columns[0].Width = this.Width;
            this.OwnerDraw = true;
            this.ForeColor = Color.Black;
            this.BackColor = Color.White;
            this.FullRowSelect = true;
            this.View = View.Details;
            //this hides the headers 
            this.HeaderStyle = ColumnHeaderStyle.None;
        }

        #endregion

        /// <summary>
        /// Clears the selection first, so a color that is not in the list leaves nothing selected
        /// and returns false; otherwise only the first match is selected. Every item's Tag must be
        /// a Color, or the cast throws.
        /// </summary>
        public  bool SelectColor(Color color)
        {
            bool foundColor = false;
            SelectedIndices.Clear();

            
            foreach (ListViewItem item in Items.Cast<ListViewItem>().Where(item => DesignerColorPickerControl.Equals((Color)item.Tag, color, true)))
            {
                SelectedIndices.Add(item.Index);
                foundColor = true;
                break;
            }
            return foundColor;
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            int indent = 22;
            Color textColor = Color.Black;
            Color bgColor = Color.White;

            if (e.Item.Selected)
            {
                textColor = SystemColors.HighlightText;
                bgColor = SystemColors.Highlight;

                // Extends the highlight from the item's left edge to the right edge of the client
                // area. Example: bounds X 0 and width 100 with a client width of 150 gives 100 +
                // 150 - 100 = 150.
                int totalWidth = e.Bounds.Width + (this.ClientRectangle.X + this.ClientRectangle.Width) - (e.Bounds.X + e.Bounds.Width);
                var fullRectangle = new Rectangle(e.Bounds.X, e.Bounds.Y, totalWidth, e.Bounds.Height);

                using (SolidBrush brush = new SolidBrush(SystemColors.Highlight))
                {
                    e.Graphics.FillRectangle(brush, fullRectangle);
                }
            }

            Color colorToFill = (Color)e.Item.Tag;
            // The swatch is 20 pixels wide, starts 2 pixels below the row top and is 5 pixels
            // shorter than the row; the text starts at the 22-pixel indent, just to its right.
            var swatchRectangle = new Rectangle(e.Bounds.X, e.Bounds.Top + 2, 20, e.Bounds.Height - 5);

            // Transparent is filled with white, and the black outline drawn next still marks the
            // swatch.
            using (SolidBrush brush = new SolidBrush(colorToFill.Equals(Color.Transparent)? Color.White : colorToFill))
            {
                e.Graphics.FillRectangle(brush, swatchRectangle);
            }

            e.Graphics.DrawRectangle(Pens.Black, swatchRectangle);

            Size textSize = TextRenderer.MeasureText(e.Graphics, e.Item.Text, this.Font);
            var textBounds = new Rectangle(e.Bounds.X + indent, e.Bounds.Y + 2, e.Bounds.Width, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, e.Item.Text, this.Font, textBounds, textColor, bgColor, TextFormatFlags.EndEllipsis);
            // Setting DrawDefault to false keeps the framework from painting over the custom
            // drawing.
            e.DrawDefault = false;
        }
    }
}
