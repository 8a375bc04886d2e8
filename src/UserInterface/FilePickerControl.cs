/*
 * Lets the user pick a file by typing into a text box or choosing one in an open-file dialog,
 * keeping the path in one field. A label laid over the text box draws the path, optionally
 * relative to RelativeTarget, shortened with an ellipsis. Hovering hides the label to expose the
 * box, and leaving the box re-renders the text and shows the label again. Every change to the path
 * goes through the File setter, which refreshes the display and raises both change events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
    [ToolboxBitmap("Renlerix.Enterprise.Infrastructure.UserInterface.FilePickerControl")]
    public partial class FilePickerControl : UserControl {
        /// <summary>
        /// The path returned by File; it starts empty rather than null.
        /// </summary>
        string file = "";
        /// <summary>
        /// Display form of file, computed by UpdateTextBoxFromFile and drawn by label_Paint.
        /// </summary>
        string relativeFile = "";

        public FilePickerControl() {
            InitializeComponent();
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
            // Ignores the requested height so the control is always exactly as tall as its text
            // box.
            base.SetBoundsCore(x, y, width, textBox.Height, specified);
        }

        #region Properties

        public string File {
            get { return file; }
            set {
                // Returning on an equal value keeps a repeated assignment from raising the change
                // events.
                if (file == value) return;
                file = value;
                // While the user is typing, the box is not rewritten, so the partly typed text
                // stays put; textBox_Leave refreshes it later.
                if (!textBox.Focused) UpdateTextBoxFromFile();
                if (FileChanged != null) FileChanged();
                if (FileNameChanged != null) FileNameChanged(this, EventArgs.Empty);
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use File instead")]
        public string FileName { get { return file; } set { File = value; } }

        public string Filter { get { return openFileDialog.Filter; } set { openFileDialog.Filter = value; } }
        /// <summary>
        /// Re-renders at once, since the relative form depends on the target.
        /// </summary>
        public string RelativeTarget { get { return relativeTarget; } set { relativeTarget = value; UpdateTextBoxFromFile(); } }

        public override bool Focused { get { return base.Focused || textBox.Focused || button.Focused; } }

        #endregion

        #region Events

        public event Action FileChanged;
        [Obsolete("Use FileChanged instead")]
        public event EventHandler FileNameChanged;

        #endregion

        void UpdateLayout() {
            Height = textBox.Height;
            button.Height = textBox.Height;
            int buttonWidth = textBox.Height;
            // The button is square at the text box height, rounded up to even: a height of 21
            // gives a 22-pixel button.
            if (buttonWidth % 2 == 1) buttonWidth++;
            button.Width = buttonWidth;
            button.Left = Width - button.Width;
            textBox.Width = Width - button.Width;
            // The overlay label is 6 pixels smaller than the text box in each dimension.
            label.Height = textBox.Height - 6;
            label.Width = textBox.Width - 6;
        }

        string relativeTarget;

        void UpdateTextBoxFromFile() {
            relativeFile = file;
            // With no target the full path is shown; if the target is the file itself only its
            // name is shown, else the path from GetRelativePath.
            if (relativeTarget != null) {
                if (relativeTarget.EqualsPath(file))
                    relativeFile = Path.GetFileName(file);
                else relativeFile = relativeTarget.GetRelativePath(file);
            }

            TextRenderer.MeasureText(relativeFile, Font);
            
            // The handler is detached while Text is set so this programmatic change is not fed
            // back into File.
            textBox.TextChanged -= textBox_TextChanged;
            textBox.Text = relativeFile;
            textBox.SelectionStart = textBox.Text.Length;
            textBox.TextChanged += textBox_TextChanged;
            label.Invalidate();
        }

        private void FilePickerControl_VisibleChanged(object sender, EventArgs e) {
            UpdateLayout();
            // Unsubscribes itself, so this layout pass runs only on the first visibility change.
            VisibleChanged -= FilePickerControl_VisibleChanged;
        }

        private void FilePickerControl_Resize(object sender, EventArgs e) {
            UpdateLayout();
        }

        private void textBox_FontChanged(object sender, EventArgs e) {
            UpdateLayout();
        }

        private void textBox_Resize(object sender, EventArgs e) {
            UpdateLayout();
        }


        private void textBox_TextChanged(object sender, EventArgs e) {
            string currentDir = textBox.Text;
            // Non-empty text with a target set is joined onto the target's directory with
            // CombinePath; empty text sets File to the empty string.
            if (relativeTarget != null && currentDir != "") {
                var directory = Path.GetDirectoryName(relativeTarget);
                File = directory.CombinePath(currentDir);
            } else File = textBox.Text;
        }

        private void textBox_Leave(object sender, EventArgs e) {
            // Rewrites whatever was typed into the display form of the stored path.
            UpdateTextBoxFromFile();
            label.Visible = true;
        }

        private void textBox_MouseLeave(object sender, EventArgs e) {
            if (!textBox.Focused) label.Visible = true;
        }

        private void button_Click(object sender, EventArgs e) {
            // File changes only when the user confirms with OK.
            openFileDialog.FileName = file;
            DialogResult result = openFileDialog.ShowDialog();
            if (result == DialogResult.OK) File = openFileDialog.FileName;
        }

        private void FilePickerControl_ForeColorChanged(object sender, EventArgs e) {
            textBox.ForeColor = ForeColor;
            label.ForeColor = ForeColor;
        }

        private void FilePickerControl_EnabledChanged(object sender, EventArgs e) {
            if (Enabled) {
                label.ForeColor = SystemColors.ControlText;
                label.BackColor = SystemColors.Window;
            } else {
                label.ForeColor = SystemColors.GrayText;
                label.BackColor = SystemColors.Control;
            }
        }

        private void label_MouseEnter(object sender, EventArgs e) {
            // Hiding the overlay on hover exposes the editable text box underneath.
            label.Visible = false;
        }

        private void label_Paint(object sender, PaintEventArgs e) {
            // PathEllipsis shortens the middle of relativeFile to fit the label.
            e.Graphics.DrawText(relativeFile, Font, label.ClientRectangle, label.ForeColor, label.BackColor, TextFormatFlags.PathEllipsis | TextFormatFlags.NoPadding);
        }
    }
}
