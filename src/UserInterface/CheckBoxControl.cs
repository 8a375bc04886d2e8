using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
    /// <summary>
    /// Check box that keeps its text from being clipped.
    /// After each Text or Font property set, the minimum size is set so that there is enough space to draw the text.
    /// </summary>
    public class CheckBoxControl : CheckBox {
        public CheckBoxControl() {
            InitializeComponent();
            SetMinimumSize();
        }

        public override string Text {
            get { return base.Text; }
            set {
                base.Text = value;
                SetMinimumSize();
            }
        }

        public override Font Font {
            get { return base.Font; }
            set {
                base.Font = value;
                SetMinimumSize();
            }
        }

        protected void SetMinimumSize() {
            if(DesignMode == false && this.Appearance != Appearance.Button) {
                Size size = TextRenderer.MeasureText(Text, this.Font);
                this.MinimumSize = new Size(size.Width + 25, Height);
            }
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
