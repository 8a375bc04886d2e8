/*
 * Carries the proposed text to TextChanging handlers, which set Change (true by default) to false
 * to veto it.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
	public class TextChangingEventArgs : EventArgs {

		public TextChangingEventArgs(string text) {
			this.Text = text;
			this.Change = true;
		}

		public string Text { get; private set; }

		public bool Change { get; set; }
		
	}
}
