/*
 * Puts a WinForms check box on a ToolStrip by handing a new CheckBox to the ToolStripControlHost
 * base. The constructor then reads it back through Control, and each property and the event
 * forward straight to that one hosted control, so the item keeps no state of its own.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    // ToolStripCheckBox: Hosting System.Windows.Forms.CheckBox in the ToolStrip
    //
    // Since the ToolStrip cannot host a Control-derived class directly, this class
    // hosts the CheckBox control in the ToolStrip using the ToolStripControlHost class.    
    
    /// <summary>
    /// ToolStripCheckBox
    /// </summary>
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip)]
    public class ToolStripCheckBox : ToolStripControlHost
    {
        /// <summary>
        /// Same instance as the base Control property, kept typed so members skip repeated casts.
        /// </summary>
        protected CheckBox checkBox;
 
        public ToolStripCheckBox() : base(new CheckBox())
        {
            // The base was built with a CheckBox, so this cast cannot yield null.
            checkBox = Control as CheckBox;
            checkBox.AutoSize = false;
            // A transparent background lets the ToolStrip's own background show around the box.
            checkBox.BackColor = Color.Transparent;
            // Add some space on the left, top and bottom of the check box.
            this.Margin = new Padding(2, 2, 0, 2);
        }
 
        // Some optional properties
        public bool Checked
        {
            get { return checkBox.Checked; }
            set {checkBox.Checked = value;}
        }
 
        /// <summary>
        /// Handlers attach to the inner CheckBox, so the sender they receive is that CheckBox, not
        /// this item.
        /// </summary>
        public event EventHandler CheckedChanged
        {
            add { checkBox.CheckedChanged += value; }
            remove { checkBox.CheckedChanged -= value; }
        }
 
        /// <summary>
        /// Shares state with Checked: setting Indeterminate makes Checked read true.
        /// </summary>
        public CheckState CheckState
        {
            get { return checkBox.CheckState; }
            set { checkBox.CheckState = value; }
        }
 
        /// <summary>
        /// These attributes keep the forwarded Image visible in the property grid and written out
        /// by the designer.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        public override Image Image
        {
            get { return checkBox.Image; }
            set { checkBox.Image = value; }
        }

        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        public ContentAlignment ImageAlign 
        {
            get { return checkBox.ImageAlign; }
            set { checkBox.ImageAlign = value; }
        }
 
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Browsable(true)]
        public ContentAlignment TextAlign
        {
            get { return checkBox.TextAlign; }
            set { checkBox.TextAlign = value; }
        }
 
        public bool UseVisualStyleBackColor
        {
            get { return checkBox.UseVisualStyleBackColor; }
            set { checkBox.UseVisualStyleBackColor = value; }
        }
 
    }
}
