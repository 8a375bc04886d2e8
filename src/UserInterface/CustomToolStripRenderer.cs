/*
 * System tool strip renderer with an empty border override, so tool strips using it draw no
 * border.
 */
using System.Windows.Forms;
namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
  public class CustomToolStripRenderer : ToolStripSystemRenderer
  {
    protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
    {
    }
  }
}
