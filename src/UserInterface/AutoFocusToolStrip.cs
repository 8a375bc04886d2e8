/*
 * A ToolStrip that lets the click which activates an inactive window reach the strip instead of
 * being discarded, with DrawBorder choosing between the ToolStripManager renderer and a custom
 * renderer.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class AutoFocusToolStrip : ToolStrip
    {
        /// <summary>
        /// Win32 mouse-activation message and its result codes; only MA_ACTIVATE and
        /// MA_ACTIVATEANDEAT are used below.
        /// </summary>
        private const uint WM_MOUSEACTIVATE = 33;
        private const uint MA_ACTIVATE = 1;
        private const uint MA_ACTIVATEANDEAT = 2;
        private const uint MA_NOACTIVATE = 3;
        private const uint MA_NOACTIVATEANDEAT = 4;

        private IContainer components;
        private bool drawBorder;

        public AutoFocusToolStrip() : this(null)
        {            
        }

        public AutoFocusToolStrip(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
            Renderer = new CustomToolStripRenderer();
        }

        public bool DrawBorder
        {
            get { return drawBorder; }
            set
            {
                drawBorder = value;
                // False installs a fresh custom renderer, replacing any renderer set before.
                if (drawBorder)
                {
                    RenderMode = ToolStripRenderMode.ManagerRenderMode;
                }
                else
                {
                    Renderer = new CustomToolStripRenderer();
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The base handler answers first; when it would activate and discard the click, plain
            // activation is returned so the click also reaches the button under the cursor.
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (System.IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (System.IntPtr)MA_ACTIVATE;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed if it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }        
    }
}
