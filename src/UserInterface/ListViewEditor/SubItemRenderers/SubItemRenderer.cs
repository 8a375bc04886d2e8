/*
 * Draws one list view cell from a column property read off the row's tagged object, and keeps an
 * inline editor in step with the selection. The constructor ties the renderer to a row and,
 * through the property's column, to one subitem. Colour properties pick from selection, focus and
 * enabled state. Painting goes through the three DrawSubItem overloads, and the protected overload
 * records the text it drew. Subclasses override the virtual members to change the text, the
 * drawing or the mouse handling.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Drawing;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers
{
	/// <summary>
	/// The capability of rendering a subitem of a listview item.
	/// </summary>
	public abstract class SubItemRenderer
	{
		// fields
		protected ListView listView;
		protected ListViewItem item;
		protected ListViewItem.ListViewSubItem subItem;
		protected ColumnHeader column;
		protected ColumnProperty property;
		protected string displayedValue;

		public event Action<SubItemRenderer> Changed;

		/// <summary>
		/// The item must already belong to a list view, and the subitem is looked up by the
		/// property's column index.
		/// </summary>
		protected SubItemRenderer(ListViewItem item, ColumnProperty property)
		{
			this.item = item;
			this.property = property;
			listView = item.ListView;
			column = property.Column;
			subItem = item.SubItems[column.Index];
		}

		protected Color BackColor
		{
			get
			{
				Color color = subItem.BackColor;
				// A selected row, or any row in a disabled list, gets Control, or Highlight when
				// the list has focus.
				if (item.Selected || !listView.Enabled)
				{
					color = SystemColors.Control;
					if (item.ListView.Focused)
					{
						color = SystemColors.Highlight;
					}
				}
				return color;
			}
		}

		protected Color ForeColor
		{
			get
			{
				Color color = subItem.ForeColor;
				if (item.Selected && item.ListView.Focused)
				{
					color = SystemColors.HighlightText;
				}
				// This check comes last, so GrayText wins even over a focused selection.
				if (!item.IsEnabled() || !listView.Enabled)
				{
					color = SystemColors.GrayText;
				}
				return color;
			}
		}

		public ColumnProperty EnabledProperty { get; set; }

		public virtual bool Enabled
		{
			// The getter reads the row's state and not EnabledProperty, and the setter does
			// nothing when EnabledProperty is null.
			get => item.IsEnabled();
		    set
			{
				if (EnabledProperty == null)
				{
					return;
				}
				EnabledProperty.SetValue(item.Tag, value);
			}
		}

		public ColumnHeader Column
		{
			get => column;
		}

		public virtual bool IsDefaultState
		{
			get => true;
		}

		public string DisplayedValue
		{
			get => displayedValue;
		}

		public SubItemEditor Editor { get; set; }

		public ListViewItem Item
		{
			get => item;
		}

		public virtual ColumnProperty Property
		{
			get => property;
		}

		public object Value { get => property.GetValue(item.Tag); }

		public virtual string TextValue
		{
			get => Value.ToString();
		}

		public bool Visible
		{
			get
			{
				// For example, a row at Y -20 with height 20 ends at 0 and is hidden, while a
				// subitem whose right edge is exactly 0 still counts as visible.
				if (item.Bounds.Y + item.Bounds.Height <= 0)
				{
					return false;
				}
				if (item.Bounds.Y >= listView.ClientRectangle.Height)
				{
					return false;
				}
				if (subItem.Bounds.X + subItem.Bounds.Width < 0)
				{
					return false;
				}
				if (subItem.Bounds.X > listView.ClientRectangle.Width)
				{
					return false;
				}
				return true;
			}
		}

		protected void DrawBackground(Graphics graphics, Rectangle bounds)
		{
			using (var brush = new SolidBrush(BackColor))
				graphics.FillRectangle(brush, bounds);
		}

		protected void OnChanged()
		{
			if (Changed != null)
			{
				Changed(this);
			}
		}

		public virtual void DrawSubItem()
		{
			// This only marks the subitem's area for repaint, and the drawing happens in a later
			// paint.
			listView.Invalidate(subItem.Bounds);
		}

		protected virtual void DrawSubItem(Graphics graphics, Rectangle bounds)
		{
			string text = TextValue;
			DrawBackground(graphics, bounds);
			graphics.DrawText(text, item.Font, bounds, 2, ForeColor, BackColor);
			// The text is saved after drawing, so DisplayedValue holds what was last painted.
			displayedValue = text;
		}

		public virtual void DrawSubItem(Graphics graphics, Rectangle bounds, bool updateEditor)
		{
			DrawSubItem(graphics, bounds);
			if (updateEditor)
			{
				UpdateEditor();
			}
		}

		/// <summary>
		/// The base renderer returns false for every mouse event.
		/// </summary>
		public virtual bool OnMouseDown(MouseEventArgs e)
		{
			return false;
		}

		public virtual bool OnMouseMove(MouseEventArgs e)
		{
			return false;
		}

		public virtual bool OnMouseUp(MouseEventArgs e)
		{
			return false;
		}

		public void UpdateEditor()
		{
			if (Editor == null)
			{
				return;
			}
			// The editor follows the list's first selected visible row, not this renderer's row.
			var item = listView.FindFirstSelectedVisibleItem();
			if (Editor.ShouldUpdate(item))
			{
				Editor.UpdateEditor(item);
			}
		}
	}
}
