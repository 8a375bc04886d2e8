/*
 * A text box that refuses characters that can't stand in a path: they are taken out of the text
 * as they are typed or pasted, and a tool tip says so.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface
{
    public class ValidPathTextBox : TextBox
    {
        private static readonly char[] invalidCharacters = Path.GetInvalidPathChars();
        private readonly ToolTip toolTip = new ToolTip { IsBalloon = true, ToolTipIcon = ToolTipIcon.Warning };

        protected override void OnTextChanged(EventArgs e)
        {
            if (Text.IndexOfAny(invalidCharacters) >= 0)
            {
                int selectionStart = SelectionStart;
                string text = new string(Text.Where(c => !invalidCharacters.Contains(c)).ToArray());
                selectionStart = Math.Max(0, selectionStart - (Text.Length - text.Length));
                Text = text;
                SelectionStart = selectionStart;

                toolTip.ToolTipTitle = Properties.Resources.InvalidCharactersEnteredToolTipTitle;
                toolTip.Show(Properties.Resources.InvalidCharactersEnteredToolTipMessage, this, 0, Height, 3000);
                return;
            }
            base.OnTextChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
