namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
    partial class TimeCodeCanvas
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TimeCodeCanvas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "TimeCodeCanvas";
            this.Size = new System.Drawing.Size(389, 150);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TimeCodeCanvas_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TimeCodeCanvas_MouseMove);
            this.Leave += new System.EventHandler(this.TimeCodeCanvas_Leave);
            this.FontChanged += new System.EventHandler(this.TimeCodeCanvas_FontChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TimeCodeCanvas_MouseDown);
            this.Enter += new System.EventHandler(this.TimeCodeCanvas_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TimeCodeCanvas_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
