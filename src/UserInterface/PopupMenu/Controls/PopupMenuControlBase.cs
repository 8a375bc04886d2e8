using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls
{
    /// <summary>
    /// Base of the controls that a popup menu shows.
    /// </summary>
    public class PopupMenuControlBase : UserControl
    {
    }
}
