/*
 * A NumericUpDown whose constructor takes its first child as the up-down buttons and its second as
 * the text box; ResetTextBox writes "0" straight into that box.
 */
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
	class TimeCodeNumericUpDown: NumericUpDown
	{
		protected Control upDownButtons;
		protected TextBox textBox;

		protected bool mouseDown;

		public TimeCodeNumericUpDown()
		{
			upDownButtons = Controls[0];
			textBox = Controls[1] as TextBox;
		}

		public Control UpDownButtons
		{
			get
			{
				return upDownButtons;
			}
		}

		public void ResetTextBox()
		{
			textBox.Text = "0";
		}
	}
}
