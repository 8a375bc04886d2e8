namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker
{
	using System;
	using System.Windows.Forms;
	
	using Microsoft.Win32;

	internal class ComponentTextBox : TextBox
	{
		internal ComponentTextBox()
		{
			//Restrict user input to three digits.
			this.MaxLength =3;
		}

		protected override bool IsInputKey(Keys keyData)
		{
			//Check if the keyData is part of the base class IsInputKey
			bool result = base.IsInputKey(keyData);
			int keyByte = (int) keyData;

			//If it is a number between 0 and 9, process the key.
			//Numbers are in between 48 and 57 inclusively.Check key value.
			if (keyByte > 47 && keyByte < 58)
				result =true;

			return result;
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool result = true;

			//Allows for navigation away from this textbox using tab,
			//backspace or shift+tab.
			int keyByte = (int) keyData;
			if (keyByte == (int) Keys.Tab ||
				keyByte == (int) Keys.Back||
				keyByte == (int) (Keys.Tab|Keys.Shift) )
			{
				result = base.ProcessDialogKey(keyData);
			}

			return result;
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (this.Text.Trim().Equals(string.Empty))
			{
				this.Text ="0";
			}
			base.OnLostFocus(e);
		}
	}
}
