/*
 * Carries a chosen Color as event data; it is set once by the internal constructor and read back
 * through an internal property.
 */
using System;
using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker
{
    class ColorSelectedEventArgs: EventArgs
    {
        private Color m_color;

        internal Color Color
        {
            get
            {
                return m_color;
            }
        }
        internal ColorSelectedEventArgs(Color color)
        {
            m_color = color;
        }
    }
}
