/*
 * Contract for a holder that exposes its ToolStrip and a settable visibility flag.
 */
using System.Windows.Forms;
namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
  public interface IToolStripContainer
  {
    ToolStrip ToolStrip { get; }
    bool Visible { set; get; }
  }
}
