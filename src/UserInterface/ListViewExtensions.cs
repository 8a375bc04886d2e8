/*
 * Extension methods for the WinForms ListView and ListViewItem. They cover a checkbox-based
 * enabled state, finding a selected item whose top lies in the client area, and selection-aware
 * item colors. They also send two native messages through SendMessage. SetIconSpacing packs x and
 * y into one value, while SetSortIcon gets the header control handle and rewrites the format flags
 * of each column so that at most the chosen column shows a sort arrow.
 */
using Renlerix.Enterprise.Infrastructure.Windows;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
  public static class ListViewExtensions
  {
    /// <summary>
    /// Pointer-sized wParam and lParam, used here to fetch the header control handle.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Same entry point, but lParam is passed by reference to LVCOLUMN so the get call can fill the
    /// structure and the set call can send the edited copy back.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern IntPtr SendMessageLVCOLUMN(IntPtr hWnd, int Msg, IntPtr wParam, ref LVCOLUMN column);

    /// <summary>
    /// Base of the list-view message range; for example, LVM_GETHEADER is 4096 + 31 = 4127.
    /// </summary>
    private const int LVM_FIRST = 4096;
    
    private const int LVM_SETICONSPACING = LVM_FIRST + 53;
    
    /// <summary>
    /// Mask bit asking the header to get or set only the format field.
    /// </summary>
    private const int HDI_FORMAT = 4;
    
    /// <summary>
    /// Format bits for the up and down sort arrows; SetSortIcon clears one before it sets the
    /// other.
    /// </summary>
    private const int HDF_SORTUP = 1024;
    
    private const int HDF_SORTDOWN = 512;
    
    private const int LVM_GETHEADER = LVM_FIRST + 31;
    
    private const int HDM_GETITEM = 4619;
    
    private const int HDM_SETITEM = 4620;
    
    /// <summary>
    /// Struct fields lay out sequentially by default, so their order must not change or the native
    /// side reads the wrong offsets.
    /// </summary>
    private struct LVCOLUMN
    {
      public int mask;
      public int cx;
      [MarshalAs(UnmanagedType.LPTStr)]
      public string pszText;
      public IntPtr hbm;
      public int cchTextMax;
      public int fmt;
      public int iSubItem;
      public int iImage;
      public int iOrder;
    }
    
    /// <summary>
    /// Without checkboxes every item counts as enabled; with checkboxes, or when the item belongs
    /// to no list view, the Checked state decides.
    /// </summary>
    public static bool IsEnabled(this ListViewItem item)
    {
      if (item.ListView != null && !item.ListView.CheckBoxes)
        return true;
      return item.Checked;
    }
    
    /// <summary>
    /// Returns the first selected item, in SelectedItems order, whose top edge satisfies 0 &lt;= Y
    /// &lt; client height, so items scrolled out of view are skipped; returns null if no item
    /// qualifies.
    /// </summary>
    public static ListViewItem FindFirstSelectedVisibleItem(this ListView listView)
    {
      foreach (ListViewItem selectedItem in listView.SelectedItems)
      {
        if (selectedItem.Bounds.Y >= 0 && selectedItem.Bounds.Y < listView.ClientRectangle.Height)
          return selectedItem;
      }
      return null;
    }
    
    /// <summary>
    /// A selected item gets the highlight color while its list has focus and the control color
    /// otherwise; an unselected item keeps its own BackColor.
    /// </summary>
    public static Color GetBackColor(this ListViewItem item)
    {
      Color color = item.BackColor;
      if (item.Selected)
      {
        if (item.ListView.Focused)
        {
          color = SystemColors.Highlight;
        }
        else
        {
          color = SystemColors.Control;
        }
      }
      return color;
    }
    
    /// <summary>
    /// Text counterpart of GetBackColor: highlight text when the item is selected in a focused
    /// list, control text when it is selected without focus, otherwise the item's ForeColor.
    /// </summary>
    public static Color GetForeColor(this ListViewItem item)
    {
      Color color = item.ForeColor;
      if (item.Selected)
      {
        if (item.ListView.Focused)
        {
          color = SystemColors.HighlightText;
        }
        else
        {
          color = SystemColors.ControlText;
        }
      }
      return color;
    }
    
    /// <summary>
    /// x goes in the low 16 bits and y in the high 16 bits, so x = 75 and y = 90 give 75 + 90 *
    /// 65536 = 5898315.
    /// </summary>
    public static void SetIconSpacing(this ListView listView, int x, int y)
    {
      User32.SendMessage(listView.Handle, LVM_SETICONSPACING, 0, x + y * 65536);
    }
    
    /// <summary>
    /// Visits every column, not just the target, so an arrow left from an earlier sort is cleared;
    /// SortOrder.None clears all arrows.
    /// </summary>
    public static void SetSortIcon(this ListView listView, int columnIndex, SortOrder order)
    {
      IntPtr header = SendMessage(listView.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
      for (int index = 0; index <= listView.Columns.Count - 1; ++index)
      {
        IntPtr wParam = new IntPtr(index);
        // The current format is read first so that only the sort bits change and all other format
        // bits are written back as they were.
        LVCOLUMN column = new LVCOLUMN { mask = HDI_FORMAT };
        SendMessageLVCOLUMN(header, HDM_GETITEM, wParam, ref column);
        if (order != SortOrder.None && index == columnIndex)
        {
          switch (order)
          {
            case SortOrder.Ascending:
              // Clearing the opposite bit first keeps a column from showing both arrows when the
              // order flips.
              column.fmt &= ~HDF_SORTDOWN;
              column.fmt |= HDF_SORTUP;
              break;
            case SortOrder.Descending:
              column.fmt &= ~HDF_SORTUP;
              column.fmt |= HDF_SORTDOWN;
              break;
          }
        }
        else
          column.fmt &= ~(HDF_SORTUP | HDF_SORTDOWN);
        // Every column is written back, including columns whose sort bits did not change.
        SendMessageLVCOLUMN(header, HDM_SETITEM, wParam, ref column);
      }
    }
  }
}
