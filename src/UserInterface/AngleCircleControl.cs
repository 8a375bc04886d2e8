/*
 * A square WinForms control that draws a circle with a radius line pointing at Angle and lets the
 * user set the angle by pressing inside the circle and dragging. Mouse positions become offsets
 * from the circle center with Y pointing up, UpdateAngle turns them into degrees, and the Angle
 * setter stores the result, repaints and raises AngleChanged. The hover and press flags pick the
 * pen colors, and UpdatePens rebuilds both pens whenever either flag changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.UserInterface {
    [DefaultEvent("AngleChanged")]
    public class AngleCircleControl : UserControl {
        private int circleWidth;
        private int lineWidth;
        private Pen circlePen;
        private Pen linePen;
        /// <summary>
        /// Set by MouseMove while the cursor is inside the circle; a press only starts a drag while
        /// this is true.
        /// </summary>
        private bool mouseOver;
        /// <summary>
        /// True from a press inside the circle until any mouse release; while it is set, every move
        /// updates the angle, even outside the circle.
        /// </summary>
        private bool mouseDown;
        private double angle;

        public event EventHandler AngleChanged;

        public AngleCircleControl() {
            InitializeComponent();

            DoubleBuffered = true;

            circleWidth = 2.MultiplyDpi();
            lineWidth = 1.MultiplyDpi();
            UpdatePens();
        }

        private bool MouseOver {
            get { return mouseOver; }
            set {
                if(mouseOver != value) {
                    mouseOver = value;
                    UpdatePens();
                }
            }
        }

        public Rectangle CircleBounds {
            get {
                Rectangle bounds = ClientRectangle;
                bounds.Inflate(-2, -2);
                // For a 50x50 client area the result is (1, 1, 46, 46): inflating gives (2, 2, 46,
                // 46), then it shifts up-left by one.
                bounds.Offset(-1, -1);
                return bounds;
            }
        }

        public double Angle {
            get { return angle; }
            set {
                // Negative angles are wrapped upward, so -45 becomes 315; values of 360 or more
                // are kept as given.
                while(value < 0) {
                    value += 360;
                }
                if(angle != value) {
                    angle = value;
                    Invalidate();
                    if(AngleChanged != null) {
                        AngleChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
            // Height always follows width, so the control stays square and the circle stays round.
            if(height != width) {
                height = width;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        private Point GetCircleLocation(Point mouseLocation) {
            Point center = CircleBounds.GetCenter();
            int x = mouseLocation.X - center.X;
            // Y is inverted so that positive means up, as the trigonometry in UpdateAngle expects.
            int y = center.Y - mouseLocation.Y;
            return new Point(x, y);
        }

        private void UpdatePens() {
            circlePen?.Dispose();
            linePen?.Dispose();
            if(mouseDown) {
                circlePen = new Pen(SystemColors.GrayText, circleWidth);
                linePen = new Pen(SystemColors.GrayText, circleWidth);
            } else if(mouseOver) {
                circlePen = new Pen(SystemColors.AppWorkspace, circleWidth);
                linePen = new Pen(SystemColors.ControlText, lineWidth);
            } else {
                circlePen = new Pen(SystemColors.GrayText, circleWidth);
                linePen = new Pen(SystemColors.ControlText, lineWidth);
            }
            Invalidate();
        }

        private void UpdateAngle(Point location) {
            location = GetCircleLocation(location);

            // The exact center has no direction, so the angle is left unchanged.
            if(location.X == 0 && location.Y == 0) {
                return;
            }
            double result = Math.Atan((double)location.Y / (double)location.X);
            if(double.IsNaN(result)) {
                return;
            }

            double angle = result * 180 / Math.PI;
            // Atan only covers -90..90 degrees, so points left of center move to the other half;
            // offset (-10, 10) gives atan(-1) = -45, plus 180 = 135.
            if(location.X < 0) {
                angle += 180;
            }
            Angle = angle;
        }

        private void AngleEditor_Paint(object sender, PaintEventArgs e) {
            Rectangle bounds = CircleBounds;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.DrawEllipse(circlePen, bounds);

            double adjacent = bounds.Width / 2;
            double opposite = bounds.Height / 2;
            Point center = bounds.GetCenter();

            // The angle is negated because screen Y grows downward; at 90 degrees with a 46-pixel
            // circle the end point lands 23 pixels above the center.
            double angleInRadians = -angle * Math.PI / 180;
            double sin = Math.Sin(angleInRadians);
            double cos = Math.Cos(angleInRadians);
            Point point = new Point((int)(adjacent * cos), (int)(opposite * sin));
            point.Offset(center);
            e.Graphics.DrawLine(linePen, center, point);

            // Reuses bounds to fill a small square with side circleWidth at the center, shifted
            // up-left by lineWidth.
            bounds.Location = center;
            bounds.Offset(-lineWidth, -lineWidth);
            bounds.Size = new Size(circleWidth, circleWidth);
            e.Graphics.FillRectangle(SystemBrushes.ControlText, bounds);
        }

        private void AngleEditor_MouseDown(object sender, MouseEventArgs e) {
            // mouseOver comes from the last MouseMove, so a press outside the circle is ignored.
            if(mouseOver) {
                mouseDown = true;
                UpdatePens();
                UpdateAngle(e.Location);
            }
        }

        private void AngleEditor_MouseMove(object sender, MouseEventArgs e) {
            Point location = GetCircleLocation(e.Location);
            double distance = Math.Sqrt(Math.Pow(location.X, 2) + Math.Pow(location.Y, 2));
            // Hit test: the offset length must be below half the circle width, with that half
            // taken by integer division.
            MouseOver = distance < CircleBounds.Width / 2;
            if(mouseDown) {
                UpdateAngle(e.Location);
            }
        }

        private void AngleEditor_MouseUp(object sender, MouseEventArgs e) {
            mouseDown = false;
            UpdatePens();
        }

        #region Designer Code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            if(disposing) {
                circlePen.Dispose();
                linePen.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.SuspendLayout();

            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            
            // Events
            this.Paint += new PaintEventHandler(AngleEditor_Paint);
            this.MouseDown += new MouseEventHandler(AngleEditor_MouseDown);
            this.MouseMove += new MouseEventHandler(AngleEditor_MouseMove);
            this.MouseUp += new MouseEventHandler(AngleEditor_MouseUp);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
