/*
 * Draws a time code as right-aligned text and lets the user edit one unit at a time. UpdateSize
 * measures the current font and lays out one rectangle per unit, each sized for two digits, with
 * colons between units and a period after seconds; it also fixes the control width. Painting,
 * mouse hit-testing and highlighting all use those rectangles. Arrow keys move the selection or
 * step the value, and typed digits collect in selectedUnitText, which is written into the shared
 * TimeCodeObject. The object's Changed event repaints the control and discards any partial entry.
 * UpdateSize must have run before painting or hit-testing and runs again whenever the font
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Renlerix.Enterprise.Infrastructure.Drawing;

namespace Renlerix.Enterprise.Infrastructure.TimeCode
{
    public partial class TimeCodeCanvas : UserControl
    {
        private readonly TimeCodeObject timeCode;

        /// <summary>
        /// X is a fixed 2-pixel left margin; UpdateSize recomputes Y to place the text vertically.
        /// </summary>
        private Point offset = new Point(2, 1);
        /// <summary>
        /// Holds the digits typed so far for the selected unit. When empty, the stored unit value
        /// is drawn instead.
        /// </summary>
        private string selectedUnitText = "";
        private int textVerticalOffset;

        /// <summary>
        /// Rebuilt on every UpdateSize and holds one entry for every unit except None.
        /// </summary>
        private Dictionary<TimeCodeUnitType, Rectangle> unitRectangles;
        private Size signSize;
        private Size unitSize;
        private Size colonSize;
        private Size periodSize;
        private Size timeCodeSize;

        private TimeCodeUnitType selectedUnit;

        public TimeCodeCanvas()
        {
            timeCode = new TimeCodeObject();
            InitializeComponent();

            timeCode.Changed += timeCode_Changed;

            // UpdateSize reads Handle, which forces the window handle to be created here in the
            // constructor.
            UpdateSize();
            SelectedUnit = TimeCodeUnitType.Frames;
        }

        public TimeCodeObject TimeCode
        {
            get { return timeCode; }
        }

        public TimeCodeUnitType SelectedUnit
        {
            get { return selectedUnit; }
            set
            {
                // Changing the unit discards any partly typed number.
                selectedUnit = value;
                selectedUnitText = "";
                Invalidate();
            }
        }

        public string SelectedUnitText
        {
            get
            {
                return selectedUnitText;
            }
            set
            {
                // Non-numeric input is ignored. Each digit is written to the unit at once. For
                // example, with Minutes selected, typing 4 sets minutes to 4 and keeps "4"; typing
                // 5 then parses "45", sets 45 and clears the text so the next digit starts a new
                // number.
                int unit;
                if (Int32.TryParse(value, out unit))
                {
                    timeCode[selectedUnit] = unit;
                    // Assigned after the unit is written, so the typed text survives if the write
                    // raises Changed, whose handler clears it.
                    selectedUnitText = value;

                    if (selectedUnitText.Length >= 2)
                    {
                        // start new number
                        selectedUnitText = "";
                    }
                }
            }
        }

        /// <summary>
        /// The value takes effect only at the next UpdateSize.
        /// </summary>
        public int TextVerticalOffset
        {
            get { return textVerticalOffset; }
            set { textVerticalOffset = value; }
        }

        /// <summary>
        /// Marks the arrow keys as input keys so they reach KeyDown instead of moving focus to
        /// another control.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
					return true;
                default:
                    return base.IsInputKey(keyData);
            }
        }

        private TimeCodeUnitType GetUnitAt(int x, int y)
        {
            foreach (var unitType in unitRectangles.Keys)
            {
                var rect = unitRectangles[unitType];

                if (rect.Contains(x, y))
                {
                    return unitType;
                }
            }

            // Returned for points on the sign, on the separators or outside the text.
            return TimeCodeUnitType.None;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The requested width is always replaced by the measured text width; the height passes
            // through. Before the first UpdateSize the sizes are empty, so the width is just
            // offset.X, which is 2.
            width = offset.X + signSize.Width + timeCodeSize.Width;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        public void UpdateSize()
        {
            unitRectangles = new Dictionary<TimeCodeUnitType, Rectangle>();

            var g = Graphics.FromHwnd(Handle);
            var max = new Size(int.MaxValue, int.MaxValue);
            var flags = TextFormatFlags.NoPadding;

            if (timeCode.Signed)
            {
                // The sign takes the width of "+ ", or no width when the time code is unsigned.
                signSize = TextRenderer.MeasureText(g, "+ ", Font, max, flags);
            }
            else
            {
                signSize = new Size();
            }

            // Every unit rectangle is as wide as "00".
            unitSize = TextRenderer.MeasureText(g, "00", Font, max, flags);
            colonSize = TextRenderer.MeasureText(g, ":", Font, max, flags);
            periodSize = TextRenderer.MeasureText(g, ".", Font, max, flags);
            timeCodeSize = TextRenderer.MeasureText(g, "00:00:00.00", Font, max, flags);
            g.Dispose();

            // The vertical position comes from the control height and the measured text height,
            // shifted by TextVerticalOffset and one pixel upward.
            offset.Y = Height.GetCenterOffset(timeCodeSize.Height) + textVerticalOffset - 1;

            var unitPoint = new Point(offset.X, offset.Y);

            if (timeCode.Signed)
            {
                unitPoint.X += signSize.Width;
            }

            // Enum.GetValues returns the values in ascending order, so the rectangles run left to
            // right in enum value order.
            var unitTypes = Enum.GetValues(typeof(TimeCodeUnitType));

            foreach (TimeCodeUnitType unit in unitTypes)
            {
                if (unit == TimeCodeUnitType.None)
                {
                    continue;
                }

                var rect = new Rectangle(unitPoint, unitSize);
                unitRectangles[unit] = rect;

                // A period follows Seconds and a colon follows every other unit. The step after
                // the last unit is computed but never used.
                if (unit == TimeCodeUnitType.Seconds)
                {
                    unitPoint.X += unitSize.Width + periodSize.Width;
                }
                else
                {
                    unitPoint.X += unitSize.Width + colonSize.Width;
                }
            }

            {
                // The same width that SetBoundsCore enforces. Setting Width also goes through
                // SetBoundsCore.
                var width = timeCodeSize.Width + offset.X;

                if (timeCode.Signed)
                {
                    width += signSize.Width;
                }

                Width = width;
            }
        }

        private void timeCode_Changed()
        {
            // Any change to the time code, including arrow-key steps, ends a partly typed number.
            Invalidate();
            selectedUnitText = "";
        }

        private void TimeCodeCanvas_FontChanged(object sender, EventArgs e)
        {
            UpdateSize();
        }


        private void TimeCodeCanvas_Paint(object sender, PaintEventArgs e)
        {
            // The control is painted to an off-screen bitmap, which is then copied to the screen
            // in one step.
            using (var bmp = new Bitmap(Width, Height))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    var bgColor = BackColor;
                    var fgColor = ForeColor;

                    if (!Enabled)
                    {
                        bgColor = SystemColors.Control;
                        fgColor = SystemColors.GrayText;
                    }

                    using (var brush = new SolidBrush(bgColor))
                        g.FillRectangle(brush, 0, 0, Width, Height);

                    var rect = new Rectangle(offset, timeCodeSize);

                    if (timeCode.Signed)
                    {
                        // Widened for the sign, so the right-aligned text ends at the same right
                        // edge as the unit rectangles.
                        rect.Width += signSize.Width;
                    }

                    var text = timeCode.ToString();

                    TextRenderer.DrawText(
                        g, text, Font, rect, fgColor, bgColor,
                        TextFormatFlags.Right | TextFormatFlags.NoPadding);

                    // The selected unit is highlighted only while this control or its parent has
                    // focus.
                    if (Focused || Parent.Focused)
                    {

                        if (selectedUnit != TimeCodeUnitType.None)
                        {
                            rect = unitRectangles[selectedUnit];
                            g.FillRectangle(SystemBrushes.Highlight, rect);

                            text = selectedUnitText;

                            if (selectedUnitText == "")
                            {
                                var unit = timeCode[selectedUnit];
                                // The format pads the value to two digits, so 7 is drawn as "07";
                                // a larger value such as 123 keeps all its digits.
                                text = String.Format("{0:0#}", unit);
                            }

                            TextRenderer.DrawText(
                                g, text, Font, rect,
                                SystemColors.HighlightText,
                                SystemColors.Highlight,
                                TextFormatFlags.Right | TextFormatFlags.NoPadding);
                        }
                    }
                }
                e.Graphics.DrawImage(bmp, 0, 0);
            }
        }

        private void TimeCodeCanvas_MouseDown(object sender, MouseEventArgs e)
        {
            var unitType = GetUnitAt(e.X, e.Y);

            if (unitType == TimeCodeUnitType.None)
            {
                return;
            }

            // Clicks outside a unit keep the current selection.
            SelectedUnit = unitType;
            Invalidate();
        }

        private void TimeCodeCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            var cursor = Cursors.Default;
            var unitType = GetUnitAt(e.X, e.Y);

            if (unitType != TimeCodeUnitType.None)
            {
                cursor = Cursors.IBeam;
            }

            // The cursor is assigned only when it differs, so it is not reset on every mouse move.
            if (Cursor != cursor)
            {
                Cursor = cursor;
            }
        }

        private void TimeCodeCanvas_Enter(object sender, EventArgs e)
        {
            // Enter and Leave both repaint the control, because the highlight depends on focus.
            Invalidate();
        }

        private void TimeCodeCanvas_Leave(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void TimeCodeCanvas_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (selectedUnit != TimeCodeUnitType.Hours)
                    {
                        // Left and Right step the enum value by one, within the range Hours to
                        // Frames, which needs the unit values to be consecutive.
                        SelectedUnit -= 1;
                    }
                    break;
                case Keys.Right:
                    if (selectedUnit != TimeCodeUnitType.Frames)
                    {
                        SelectedUnit += 1;
                    }
                    break;
                case Keys.Up:
                    // How out-of-range values wrap or clamp is left to the TimeCodeObject indexer.
                    timeCode[selectedUnit] += 1;
                    break;
                case Keys.Down:
                    timeCode[selectedUnit] -= 1;
                    // After a decrement, if the selected unit's total reaches zero while frames
                    // remain and the unit is not Frames, the selection moves one unit to the
                    // right.
                    if (timeCode.GetTotalUnits(selectedUnit) == 0 &&
                        timeCode.TotalFrames > 0 &&
                        selectedUnit != TimeCodeUnitType.Frames)
                    {
                        SelectedUnit += 1;
                    }
                    break;
            }

            // KeyData includes the modifier flags, so a digit pressed with Shift or Ctrl falls
            // outside this range and is ignored. The digit is appended to the current partial text
            // through the property setter.
            if ((e.KeyData >= Keys.D0) && (e.KeyData <= Keys.D9))
            {
                var d0 = (int)e.KeyData - (int)Keys.D0;
                SelectedUnitText += d0.ToString();
            }

            if ((e.KeyData >= Keys.NumPad0) && (e.KeyData <= Keys.NumPad9))
            {
                var n0 = (int)e.KeyData - (int)Keys.NumPad0;
                SelectedUnitText += n0.ToString();
            }
        }
    }
}
