/*
 * Tool strip renderer that keeps system styling but skips drawing the strip border.
 */
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
    public class BorderlessToolStripSystemRenderer : ToolStripSystemRenderer {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs args) {
            // No border
        }
    }
}
