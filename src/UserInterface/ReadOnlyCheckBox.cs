/*
 * A check box that ignores clicks while ReadOnly is set: skipping the base OnClick stops both the
 * automatic toggle of Checked and the Click event, while code can still set Checked.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
	public class ReadOnlyCheckBox : CheckBox {
		private IContainer components;
		public ReadOnlyCheckBox() {
			this.InitializeComponent();
		}
		public bool ReadOnly { get; set; }

		protected override void OnClick( System.EventArgs e ) {
			if ( !this.ReadOnly ) {
				base.OnClick( e );
			}
		}

		protected override void Dispose( bool disposing ) {
			if ( disposing && this.components != null ) {
				this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.components = new Container();
		}
	}
}
