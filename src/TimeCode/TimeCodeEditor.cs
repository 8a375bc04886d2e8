/*
 * Edits a time code: a TimeCodeCanvas shows it and takes keys and clicks, and the up-down buttons
 * of a TimeCodeNumericUpDown step the canvas's selected unit. The spinner runs from -1 to 1 and is
 * set back to 0 after every step, so each click moves the unit by one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
    public class TimeCodeEditor : UserControl
    {
        private readonly TimeCodeCanvas canvas;
        private readonly TimeCodeNumericUpDown spinner;

        public TimeCodeEditor()
        {
            canvas = new TimeCodeCanvas { Dock = DockStyle.Left };
            // The canvas places its text for its height, so it lays out again when docking sizes it.
            canvas.SizeChanged += (sender, e) => canvas.UpdateSize();
            spinner = new TimeCodeNumericUpDown { Minimum = -1, Maximum = 1, Dock = DockStyle.Right };
            spinner.Width = spinner.UpDownButtons.Width + 2;

            BackColor = SystemColors.Window;
            Controls.Add(canvas);
            Controls.Add(spinner);
            Height = spinner.Height;

            canvas.TimeCode.Changed += canvas_TimeCodeChanged;
            spinner.ValueChanged += spinner_ValueChanged;
        }

        public TimeCode TimeCode
        {
            get { return canvas.TimeCode.TimeCode; }
            set { canvas.TimeCode.TimeCode = value; }
        }

        public event EventHandler TimeCodeChanged;

        // The canvas holds the focus, so the editor is focused while it contains the focus.
        public override bool Focused
        {
            get { return ContainsFocus; }
        }

        private void canvas_TimeCodeChanged()
        {
            if (TimeCodeChanged != null)
                TimeCodeChanged(this, EventArgs.Empty);
        }

        private void spinner_ValueChanged(object sender, EventArgs e)
        {
            if (spinner.Value == 0)
                return;

            canvas.TimeCode[canvas.SelectedUnit] += (int)spinner.Value;
            spinner.Value = 0;
        }
    }
}
