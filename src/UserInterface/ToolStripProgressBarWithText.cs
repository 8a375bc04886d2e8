/*
 * Hosts a ProgressBarWithText on a ToolStrip or StatusStrip and passes the range, value and text
 * settings, and the increment, complete and reset calls, straight to it. Its range checks and
 * exceptions therefore apply unchanged.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
	[ToolStripItemDesignerAvailability( ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip )]
	public class ToolStripProgressBarWithText : ToolStripControlHost {
		private bool fill;
		private ToolStrip owner;
		private int gripOffset;

		/// <summary>
		/// The same instance as Control, cast once in the constructor so the members below need no
		/// cast.
		/// </summary>
		protected ProgressBarWithText progressBar;

		public ToolStripProgressBarWithText()
			: base( new ProgressBarWithText() ) {
			this.progressBar = this.Control as ProgressBarWithText;
		}

		public long Minimum {
			get {
				return this.progressBar.Minimum;
			}
			set {
				this.progressBar.Minimum = value;
			}
		}
		/// <summary>
		/// As on the hosted bar, raise Maximum before Minimum when moving the range up from 0..0.
		/// </summary>
		public long Maximum {
			get {
				return this.progressBar.Maximum;
			}
			set {
				this.progressBar.Maximum = value;
			}
		}

		public long Value {
			get {
				return this.progressBar.Value;
			}
			set {
				this.progressBar.Value = value;
			}
		}

		public bool DrawText {
			get {
				return this.progressBar.DrawText;
			}
			set {
				this.progressBar.DrawText = value;
			}
		}

		public ContentAlignment TextAlign {
			get {
				return this.progressBar.TextAlign;
			}
			set {
				this.progressBar.TextAlign = value;
			}
		}

		public void IncrementValue( long increment ) {
			this.progressBar.IncrementValue( increment );
		}

		public void Complete() {
			this.progressBar.Complete();
		}
		public void Reset() {
			this.progressBar.Reset();
		}
	}
}
