/*
 * A borderless popup form that hosts a DesignerColorPickerControl and exposes its SelectedColor.
 * While the form is visible it listens to a global mouse-click hook and hides when a click lands
 * outside its bounds. Escape on the form or on the control, launching the control's color dialog,
 * or picking a color also hides it. Choosing a color raises SelectedColorChanged and sets
 * DialogResult to OK before hiding. The hook handler is added on show and removed on hide and on
 * close, so subscriptions stay balanced across repeated show and hide cycles.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using Renlerix.Enterprise.Infrastructure.Drawing;
    using Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled.GlobalHook;

    public class ColorPickerForm : Form
    {
        private System.ComponentModel.IContainer components;
        private DesignerColorPickerControl colorPickerControl;

        public Color SelectedColor {
            get { return this.colorPickerControl.SelectedColor; }
            set { this.colorPickerControl.SelectedColor = value; }
        }
        /// <summary>
        /// Lower bounds enforced by the Width and Height properties below.
        /// </summary>
        private const int smallestWidth = 284;
        private const int smallestHeight = 300;
        public ColorPickerForm()
        {
            this.InitializeComponent();
            this.Font = ApplicationFonts.ControlFont;
            // Applied after InitializeComponent, so the designer's 287 by 261 client size is
            // replaced by 284 by 300.
            this.Width = smallestWidth;
            this.Height = smallestHeight;
        }

        /// <summary>
        /// We've overridden this here to prevent height/width from being less than the
        /// lisview can handle properly - it produces bad data on screen causing a scrollbar
        /// to appear
        /// </summary>
        public new int Width {
            get {
                return base.Width;
            }
            set {
                // These properties use new rather than override, so the clamp applies only through
                // a ColorPickerForm reference; setting the size through a Form or Control
                // reference, or through Size, bypasses it. Example: 200 becomes 284.
                base.Width = value < smallestWidth ? smallestWidth : value;
            }
        }


        public new int Height {
            get {
                return base.Height;
            }
            set {
                // Example: 250 becomes 300.
                base.Height = value < smallestHeight ? smallestHeight : value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Pushes the form's font to the hosted control at load, replacing the Segoe UI font
            // set in InitializeComponent.
            this.colorPickerControl.Font = this.Font;
        }

        public event Action<Color> SelectedColorChanged;

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible)
            {

                // A failed subscription only loses the close-on-outside-click behavior; Escape and
                // color selection still hide the form.
                try
                {
                    HookManager.MouseClick += HookManager_MouseClick;
                }
                catch (Exception)
                {
                    // ignore failure if the global hook failed
                    // this is here because terminal server blows up
                    // when these hook are set
                }


            }
            else
            {
                // Unsubscribed on hide so that the handler does not run while the popup is hidden.
                HookManager.MouseClick -= HookManager_MouseClick;

            }
            base.OnVisibleChanged(e);
        }


        protected override void OnClosed(EventArgs e)
        {
            // Also unsubscribes on close, which covers a close that is not preceded by a hide.
            HookManager.MouseClick -= this.HookManager_MouseClick;
            base.OnClosed(e);
        }
        /// <summary>
        /// Called when a key press occurs. We use this to wisk the form away
        /// when they hit "ESC"
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                Hide();
            }
            base.OnKeyUp(e);
        }

        private void colorPickerControl_SelectedColorChanged(Color obj)
        {
            // SelectedColorChanged is raised before DialogResult is set, so subscribers run while
            // the form is still visible. Setting DialogResult closes the form when it was shown
            // with ShowDialog.
            if (this.SelectedColorChanged != null)
            {
                this.SelectedColorChanged(obj);
            }

            this.DialogResult = DialogResult.OK;
            this.Hide();
        }

        void HookManager_MouseClick(object sender, MouseEventArgs e)
        {
            // A click reported exactly at the form's Location is ignored.
            if (this.Location.Equals(e.Location))
            {
                return;
            }
            if (Visible)
            {
                var coordLeft = this.Location.X;
                int coordUp = this.Location.Y;
                int coordRight = this.Location.X + this.Width;
                int coordDown = this.Location.Y + this.Height;
                // Edges count as inside. Example: for a form at (100, 100) sized 284 by 300, a
                // click at (384, 150) keeps it open and a click at (385, 150) hides it.
                if (e.Location.X < coordLeft || e.Location.X > coordRight || e.Location.Y < coordUp || e.Location.Y > coordDown)
                {
                    this.Hide();
                }
            }
        }

        /// <summary>
        /// Needed because the form's own OnKeyUp does not receive keys sent to the focused child
        /// control unless KeyPreview is set, and it is not set here.
        /// </summary>
        private void colorPickerControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Hide();
            }
        }

        /// <summary>
        /// Hides the popup when the hosted control reports that it opened its color dialog.
        /// </summary>
        private void colorPickerControl_ColorDialogLaunched()
        {
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout in which the control fills a borderless form that does not appear
        /// in the taskbar. StartPosition Manual leaves placement to the caller.
        /// </summary>
        private void InitializeComponent()
        {
            this.colorPickerControl = new DesignerColorPickerControl();
            this.SuspendLayout();
            // 
            // colorPickerControl
            // 
            this.colorPickerControl.Dock = DockStyle.Fill;
            this.colorPickerControl.Font = new Font("Segoe UI", 9F);
            this.colorPickerControl.Location = new Point(0, 0);
            this.colorPickerControl.Margin = new Padding(0);
            this.colorPickerControl.Name = "colorPickerControl";
            this.colorPickerControl.Size = new Size(287, 261);
            this.colorPickerControl.TabIndex = 0;
            this.colorPickerControl.SelectedColorChanged += new Action<Color>(this.colorPickerControl_SelectedColorChanged);
            this.colorPickerControl.ColorDialogLaunched += new Action(this.colorPickerControl_ColorDialogLaunched);
            this.colorPickerControl.KeyUp += new KeyEventHandler(this.colorPickerControl_KeyUp);
            // 
            // ColorPickerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(287, 261);
            this.ControlBox = false;
            this.Controls.Add(this.colorPickerControl);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ColorPickerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ResumeLayout(false);
        }
    }
}
