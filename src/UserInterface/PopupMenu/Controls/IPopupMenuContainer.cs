/*
 * Contract for a holder that links a control, a menu alignment and a PopupMenuControlBase
 * instance.
 */
using System.Windows.Forms;
namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls
{
  public interface IPopupMenuContainer
  {
    Control Control { get; set; }
    LeftRightAlignment MenuAlignment { get; set; }
    PopupMenuControlBase PopupMenuControlBase { get; set; }
  }
}
