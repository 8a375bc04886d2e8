using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Editor {
  /// <summary>
  /// Represents a tab control that hides the tabs when shown. Used in <see cref="ParameterEditorListControl"/>.
  /// </summary>
  public class TablessTabControl : TabControl {
    private const int TcmAdjustRect = 0x1328;

    /// <summary>
    /// Overrides the default behavior to hide the tabs when the control is made visible.
    /// </summary>
    protected override void WndProc(ref Message message) {
      if(message.Msg == TcmAdjustRect && !DesignMode) {
        message.Result = (System.IntPtr)1;
      }
      else {
        base.WndProc(ref message);
      }
    }
  }
}
