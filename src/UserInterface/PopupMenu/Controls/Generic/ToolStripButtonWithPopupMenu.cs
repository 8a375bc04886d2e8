/*
 * Button whose popup control is created from T and exposed with that type.
 */
using System;
using Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls.Generic
{
    public class ToolStripButtonWithPopupMenu<T> : ToolStripButtonWithPopupMenu where T : PopupMenuControlBase
    {
        public ToolStripButtonWithPopupMenu()
        {
            // Activator needs a public parameterless constructor on T, which the constraint does
            // not require.
            base.Control = (T)Activator.CreateInstance(typeof(T));
        }

        public new T Control
        {
            get
            {
                return (T)base.Control;
            }
        }
    }
}
