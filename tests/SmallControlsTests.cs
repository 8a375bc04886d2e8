/*
 * Smoke tests for the custom WinForms controls and drawing helpers. Each control is hosted on a
 * shown form, driven through its properties or protected event methods, painted to a bitmap, then
 * checked for its end state. FontData is checked against fonts installed on the machine.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.UserInterface;
using Renlerix.Enterprise.Infrastructure.Windows.FontManager;
using Xunit;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    public class SmallControlsTests
    {
        [Fact]
        public void TheSmallerControlsWorkAndPaint()
        {
            using (var form = new Form { Size = new Size(400, 300) })
            {
                var toolStrip = new AutoFocusToolStrip();
                var progress = new ToolStripProgressBarWithText { Maximum = 10, DrawText = true, Text = "half" };
                var track = new ToolStripTrackBar { Minimum = 0, Maximum = 10 };
                var check = new ToolStripCheckBox();
                toolStrip.Items.AddRange(new ToolStripItem[] { progress, track, check });
                var flat = new FlatButton { Text = "Flat", CheckOnClick = true, Top = 40 };
                var readOnly = new ReadOnlyCheckBox { ReadOnly = true, Top = 70 };
                var checkBox = new CheckBoxControl { Text = "A rather long caption", Top = 100 };
                var combo = new ImageComboTextBox { Top = 130 };
                form.Controls.AddRange(new Control[] { toolStrip, flat, readOnly, checkBox, combo });
                form.Show();
                // The handlers are attached after the initial setup, so only the changes below are
                // counted.
                int trackChanges = 0, flatChanges = 0;
                track.ValueChanged += (sender, e) => trackChanges++;
                flat.CheckedChanged += (sender, e) => flatChanges++;

                // 25 exceeds Maximum 10, so Value is expected to stop at 10.
                progress.IncrementValue(25);
                track.Value = 4;
                check.Checked = true;
                // A press and release at the same point make one click, so CheckOnClick toggles
                // Checked once.
                ControlsTests.Raise(flat, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                ControlsTests.Raise(flat, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
                // ReadOnly keeps the click from checking the box.
                ControlsTests.Raise(readOnly, "OnClick", EventArgs.Empty);
                // Painting the whole form runs each control's drawing code.
                form.DrawToBitmap(new Bitmap(400, 300), new Rectangle(0, 0, 400, 300));

                Assert.Equal(10, progress.Value);
                Assert.Equal(1, trackChanges);
                Assert.True(check.Checked);
                Assert.True(flat.Checked);
                Assert.Equal(1, flatChanges);
                Assert.False(readOnly.Checked);
                // The minimum width must exceed the caption alone, leaving room for the box.
                Assert.True(checkBox.MinimumSize.Width > TextRenderer.MeasureText(checkBox.Text, checkBox.Font).Width);
            }
        }

        [Fact]
        public void ThemedHelpersDrawEachState()
        {
            using (var bitmap = new Bitmap(100, 40))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                int x = 3;

                // x is passed by ref and comes back advanced by the check box width, 3 +
                // CheckBoxSize.Width.
                graphics.DrawCheckBox(new Rectangle(0, 0, 100, 20), true, false, false, true, ref x);
                graphics.DrawButton(new Rectangle(40, 0, 30, 20), true, true, false);
                graphics.DrawComboBox(new Rectangle(0, 20, 60, 20), true, false, true, false, false);
                graphics.DrawListViewItemBackground(new Rectangle(70, 20, 30, 20), DrawState.Selected);

                Assert.Equal(3 + UserInterfaceExtensions.CheckBoxSize.Width, x);
                // (85, 30) lies inside the selected item rectangle at (70, 20) sized 30 by 20, so
                // its background must have been painted.
                Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(85, 30).ToArgb());
                // A 20-pixel move starts a drag, while a 1-pixel diagonal move does not.
                Assert.True(new Point(0, 0).ShouldBeginDragDrop(new Point(20, 0)));
                Assert.False(new Point(0, 0).ShouldBeginDragDrop(new Point(1, 1)));
            }
        }

        [Fact]
        public void FontDataLoadsInstalledFontsLazily()
        {
            // This depends on DejaVu Sans being installed where the tests run.
            var installed = new FontData("DejaVu Sans", "DejaVuSans.ttf");
            // The leading @ marks a vertical font name, which still resolves to the installed
            // face.
            var vertical = new FontData("@DejaVu Sans", "DejaVuSans.ttf");
            var missing = new FontData("No Such Font At All", "none.ttf");

            Assert.True(installed.HasFont);
            Assert.Equal("DejaVu Sans", installed.Font.Name);
            Assert.False(installed.IsVerticalFont);
            Assert.True(vertical.IsVerticalFont);
            Assert.True(vertical.HasFont);
            Assert.False(missing.HasFont);
            Assert.Null(missing.Font);
        }
    }
}
