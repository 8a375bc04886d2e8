/*
 * Reports mouse clicks anywhere in the application, with the click's location in screen
 * coordinates. It listens through a message filter on the application's message loop, which is
 * added with the first handler and removed with the last; removing a handler never throws.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled.GlobalHook
{
    using System.Windows.Forms;

    public static class HookManager
    {
        /// <summary>
        /// A single instance, so the same object is both added and removed as the message filter.
        /// </summary>
        private static readonly ClickFilter filter = new ClickFilter();
        /// <summary>
        /// All handlers combined. Null means no one is subscribed and the filter is not installed.
        /// </summary>
        private static MouseEventHandler mouseClick;

        public static event MouseEventHandler MouseClick
        {
            add
            {
                if (mouseClick == null)
                {
                    // The first handler installs the filter.
                    Application.AddMessageFilter(filter);
                }
                mouseClick += value;
            }
            remove
            {
                if (mouseClick == null)
                {
                    // With no handlers, removal returns early, so it never throws and never
                    // removes the filter twice.
                    return;
                }
                mouseClick -= value;
                if (mouseClick == null)
                {
                    // Removing the last handler takes the filter off the message loop.
                    Application.RemoveMessageFilter(filter);
                }
            }
        }

        private class ClickFilter : IMessageFilter
        {
            /// <summary>
            /// Button-down messages for the client area and for the non-client area, such as the
            /// title bar and borders.
            /// </summary>
            private const int WM_LBUTTONDOWN = 0x0201;
            private const int WM_RBUTTONDOWN = 0x0204;
            private const int WM_MBUTTONDOWN = 0x0207;
            private const int WM_NCLBUTTONDOWN = 0x00A1;
            private const int WM_NCRBUTTONDOWN = 0x00A4;
            private const int WM_NCMBUTTONDOWN = 0x00A7;

            public bool PreFilterMessage(ref Message m)
            {
                MouseButtons button;
                switch (m.Msg)
                {
                    case WM_LBUTTONDOWN:
                    case WM_NCLBUTTONDOWN:
                        button = MouseButtons.Left;
                        break;
                    case WM_RBUTTONDOWN:
                    case WM_NCRBUTTONDOWN:
                        button = MouseButtons.Right;
                        break;
                    case WM_MBUTTONDOWN:
                    case WM_NCMBUTTONDOWN:
                        button = MouseButtons.Middle;
                        break;
                    default:
                        return false;
                }

                // The local copy keeps the null check and the call on the same delegate, even if
                // the field changes in between.
                MouseEventHandler handler = mouseClick;
                if (handler != null)
                {
                    // The location is read from the current cursor position in screen coordinates,
                    // not from the message.
                    var location = Control.MousePosition;
                    // Sender is null, the click count is 1 and the wheel delta is 0.
                    handler(null, new MouseEventArgs(button, 1, location.X, location.Y, 0));
                }
                // Always returns false, so every message still reaches its window; the filter only
                // watches.
                return false;
            }
        }
    }
}
