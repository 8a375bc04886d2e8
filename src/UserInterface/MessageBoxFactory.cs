/*
 * Wraps MessageBox.Show so that, under a right-to-left UI culture, boxes are right-aligned with
 * right-to-left reading order. The culture is checked once, in the static initializer, so later
 * changes to CurrentUICulture do not affect the layout. Each public Show overload forwards to a
 * left-to-right or right-to-left private helper with matching parameters, and the overloads
 * without an owner pass no owner window.
 */
using System.Globalization;
using System.Windows.Forms;
namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
  public static class MessageBoxFactory
  {
    private static readonly bool RightToLeft = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
    /// <summary>
    /// Flags passed only under right-to-left cultures: text is right-aligned and read right to
    /// left.
    /// </summary>
    private const MessageBoxOptions RightToLeftMessageBoxOptions = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
    
    public static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      if (!RightToLeft)
        return ShowLeftToRightMessageBox(message, title, buttons, icon);
      return ShowRightToLeftMessageBox(message, title, buttons, icon);
    }
    
    public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      if (!RightToLeft)
        return ShowLeftToRightMessageBox(owner, message, title, buttons, icon);
      return ShowRightToLeftMessageBox(owner, message, title, buttons, icon);
    }
    
    /// <summary>
    /// Overload without an icon; both helpers it can call pass MessageBoxIcon.None.
    /// </summary>
    public static DialogResult Show(IWin32Window owner, string message, string title, MessageBoxButtons buttons)
    {
      if (!RightToLeft)
        return ShowLeftToRightMessageBox(owner, message, title, buttons);
      return ShowRightToLeftMessageBox(owner, message, title, buttons);
    }
    
    private static DialogResult ShowLeftToRightMessageBox(IWin32Window owner, string message, string title, MessageBoxButtons buttons)
    {
      return MessageBox.Show(owner, message, title, buttons, MessageBoxIcon.None);
    }
    
    private static DialogResult ShowLeftToRightMessageBox(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return MessageBox.Show(owner, message, title, buttons, icon);
    }
    
    private static DialogResult ShowLeftToRightMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return MessageBox.Show(message, title, buttons, icon);
    }

    /// <summary>
    /// The MessageBox.Show overloads that take options also need a default button before them, so
    /// Button1, the first button, is passed explicitly and matches the usual default.
    /// </summary>
    private static DialogResult ShowRightToLeftMessageBox(IWin32Window owner, string message, string title, MessageBoxButtons buttons)
    {
      return MessageBox.Show(owner, message, title, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, RightToLeftMessageBoxOptions);
    }
    
    private static DialogResult ShowRightToLeftMessageBox(IWin32Window owner, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return MessageBox.Show(owner, message, title, buttons, icon, MessageBoxDefaultButton.Button1, RightToLeftMessageBoxOptions);
    }
    
    private static DialogResult ShowRightToLeftMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      return MessageBox.Show(message, title, buttons, icon, MessageBoxDefaultButton.Button1, RightToLeftMessageBoxOptions);
    }
  }
}
