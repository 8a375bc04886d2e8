/*
 * xUnit tests that drive WinForms controls on a shown Form by calling their protected On* methods
 * through reflection, so keys, clicks and paints pass through the controls' own handlers without
 * real input. Raise does the calling, Type turns a list of keys into down and up pairs, and
 * CloseMessageBox dismisses a modal form from a timer while the action that opened it is still
 * blocking. Results are read back from public properties, from private fields fetched by
 * reflection, or from pixels drawn into bitmaps, as DarkRows does.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.UserInterface;
using Renlerix.Enterprise.Infrastructure.UserInterface.ColorPickerStyled;
using Renlerix.Enterprise.Infrastructure.UserInterface.ControlAlignment;
using Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls;
using Renlerix.Enterprise.Infrastructure.UserInterface.PopupMenu.Controls.Generic;
using Xunit;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    /// <summary>
    /// A plain object whose Title the drop-down tests load by the property name "Title".
    /// </summary>
    public class Preset
    {
        public string Title { get; set; }
    }

    public class ControlsTests
    {
        /// <summary>
        /// Calls one of a control's protected event methods, as the window's messages would.
        /// </summary>
        internal static void Raise(Control control, string method, EventArgs args)
        {
            // The lookup matches the runtime type of args exactly, so the overload taking that
            // argument type is chosen. Protected methods inherited from base classes are found
            // with NonPublic and Instance. When no method matches, GetMethod returns null and the
            // Invoke call throws.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null)
                .Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Only OnKeyDown and OnKeyUp are raised, never OnKeyPress. A key combined with a modifier,
        /// such as Keys.Oemcomma | Keys.Shift, arrives as one KeyData value.
        /// </summary>
        private static void Type(Control control, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Raise(control, "OnKeyDown", new KeyEventArgs(key));
                Raise(control, "OnKeyUp", new KeyEventArgs(key));
            }
        }

        /// <summary>
        /// Closes the message box that the action opens, and returns its text.
        /// </summary>
        private static string CloseMessageBox(Action action)
        {
            string text = null;
            // A Windows Forms timer ticks on the UI thread, and a modal form runs its own message
            // loop, so ticks still arrive while action() is blocked showing the box.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                // Until a modal form is open, each 100 ms tick does nothing and waits for the next
                // one.
                if (box == null) return;
                timer.Stop();
                // Joins every private string field of the box with its caption, separated by "|",
                // so callers can look for resource strings whichever field holds them.
                text = string.Join("|", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))) + "|" + box.Text;
                box.Close();
            };
            timer.Start();
            action();
            // Stops the timer when no box ever opened; in that case text stays null, which callers
            // assert when they expect no message.
            timer.Stop();
            return text;
        }

        [Fact]
        public void ColorPickerTakesTypedColoursAndSpinsOnDoubleClick()
        {
            using (var form = new Form())
            {
                var picker = new ColorPickerStyledControl { Width = 200 };
                form.Controls.Add(picker);
                form.Show();

                // Keys typed as "0,255,0" and then Enter should commit the colour as Color.Lime.
                Type(picker, Keys.D0, Keys.Oemcomma, Keys.D2, Keys.D5, Keys.D5, Keys.Oemcomma, Keys.D0, Keys.Enter);
                Assert.Equal(Color.Lime, picker.SelectedColor);

                Type(picker, Keys.B, Keys.L, Keys.U, Keys.E, Keys.Enter);
                Assert.Equal(Color.Blue, picker.SelectedColor);

                Type(picker, Keys.D1, Keys.Oemcomma, Keys.D2, Keys.Oemcomma, Keys.D3, Keys.Enter);
                // ToArgb compares only the colour value, because Color equality also looks at a
                // colour's name and kind.
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), picker.SelectedColor.ToArgb());

                // "xyz" names no colour, so the test expects an error box carrying both resource
                // texts and an unchanged colour.
                string message = CloseMessageBox(() => Type(picker, Keys.X, Keys.Y, Keys.Z, Keys.Enter));
                Assert.Contains(Properties.Resources.InvalidColorText, message);
                Assert.Contains(Properties.Resources.ColorErrorText, message);
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), picker.SelectedColor.ToArgb());

                // Separators typed with Shift held must still be accepted without any message box.
                Assert.Null(CloseMessageBox(() => Type(picker, Keys.D4, Keys.Oemcomma | Keys.Shift, Keys.D5, Keys.Oemcomma | Keys.Shift, Keys.D6, Keys.Enter)));
                Assert.Equal(Color.FromArgb(4, 5, 6).ToArgb(), picker.SelectedColor.ToArgb());
                // Escape before Enter should discard the typed name, so 4,5,6 stays selected.
                Type(picker, Keys.B, Keys.L, Keys.U, Keys.E, Keys.Escape, Keys.Enter);
                Assert.Equal(Color.FromArgb(4, 5, 6).ToArgb(), picker.SelectedColor.ToArgb());

                picker.SelectedColor = Color.Transparent;
                // A double-click steps to another colour: the test expects Transparent to become
                // AliceBlue and YellowGreen to wrap back to Transparent.
                Raise(picker, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal(Color.AliceBlue, picker.SelectedColor);
                picker.SelectedColor = Color.YellowGreen;
                Raise(picker, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0));
                Assert.Equal(Color.Transparent, picker.SelectedColor);

                // For 200,100,50 the brightness is (200 + 50) / 510 ≈ 0.490, so the darkened
                // colour should be ≈ 0.245. Hue is compared rounded to whole degrees, brightness
                // to two decimal places.
                Color darker = picker.Darken(Color.FromArgb(200, 100, 50), 0.5);
                Assert.Equal(Color.FromArgb(200, 100, 50).GetHue(), darker.GetHue(), 0);
                Assert.Equal(Color.FromArgb(200, 100, 50).GetBrightness() / 2, darker.GetBrightness(), 2);
                // Hovers, presses and paints in toolbar style; this part only checks that drawing
                // that state doesn't throw.
                picker.ControlStyle = ColorPickerStyledControl.ColorControlStyles.ToolBarButtonStyle;
                Raise(picker, "OnMouseEnter", EventArgs.Empty);
                Raise(picker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                picker.DrawToBitmap(new Bitmap(picker.Width, picker.Height), picker.ClientRectangle);
                picker.ControlStyle = ColorPickerStyledControl.ColorControlStyles.ComboBoxStyle;

                // x = Width − 10 = 190 lands near the right edge, where the click should open the
                // popup form.
                var arrow = new MouseEventArgs(MouseButtons.Left, 1, picker.Width - 10, 5, 0);
                Raise(picker, "OnMouseClick", arrow);
                Raise(picker, "OnMouseUp", arrow);
                // Single() fails if no picker form is open or if more than one is.
                ColorPickerForm popup = Application.OpenForms.OfType<ColorPickerForm>().Single();
                Assert.True(popup.Visible);
                Assert.Equal(Color.Transparent, popup.SelectedColor);
                popup.Hide();
            }
        }

        [Fact]
        public void PickingInThePopupSetsTheColourAndHidesIt()
        {
            using (var owner = new Form())
            using (var popup = new ColorPickerForm())
            {
                owner.Show();
                Color picked = Color.Empty;
                // Records the colour that the popup reports when a colour is picked.
                popup.SelectedColorChanged += color => picked = color;
                popup.SelectedColor = Color.Red;
                popup.Show(owner);
                ListView list = popup.Controls[0].Controls.OfType<ListView>().Single();
                // Exactly one item should be selected, and it should show the current colour.
                ListViewItem red = list.SelectedItems.Cast<ListViewItem>().Single();
                Assert.Equal("Red", red.Text);

                ListViewItem blue = list.Items.Cast<ListViewItem>().First(i => i.Text == "Blue");
                // The item is scrolled into view first so that its Bounds give a point that can be
                // clicked.
                blue.EnsureVisible();
                // 30 px in from the item's left and 2 px below its top, which lies inside its
                // bounds.
                Point inside = new Point(blue.Bounds.Left + 30, blue.Bounds.Top + 2);
                Raise(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, inside.X, inside.Y, 0));

                Assert.Equal(Color.Blue, picked);
                Assert.Equal(Color.Blue, popup.SelectedColor);
                Assert.False(popup.Visible);

                popup.Show(owner);
                // Escape released in the popup should hide it without picking anything.
                Raise(popup, "OnKeyUp", new KeyEventArgs(Keys.Escape));
                Assert.False(popup.Visible);
            }
        }

        [Fact]
        public void TextBoxDropDownSelectsAndRenamesObjects()
        {
            using (var form = new Form())
            {
                var dropDown = new TextBoxDropDown();
                form.Controls.Add(dropDown);
                form.Show();
                var presets = new ListObject<Preset> { new Preset { Title = "First" }, new Preset { Title = "Second" } };
                dropDown.LoadObjects(presets, "Title");
                bool allow = true;
                // The handler approves or refuses each rename according to allow, which the test
                // switches between steps.
                dropDown.TextChanging += (sender, e) => e.Change = allow;
                TextBox textBox = dropDown.Controls.OfType<TextBox>().Single();

                dropDown.SelectedObject = presets[1];
                Assert.Equal("Second", dropDown.Text);

                textBox.Text = "Renamed";
                // Return, seen in preview key down, commits the typed text as the selected
                // object's Title and as the item's text.
                Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Return));
                Assert.Equal("Renamed", presets[1].Title);
                Assert.Equal("Renamed", dropDown.Items[1].Text);

                allow = false;
                textBox.Text = "Refused";
                // With the change refused, both the object's Title and the shown text should stay
                // "Renamed".
                Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Return));
                Assert.Equal("Renamed", presets[1].Title);
                Assert.Equal("Renamed", dropDown.Text);

                Assert.True(dropDown.Remove(presets[0]));
                Assert.False(dropDown.Contains(presets[0]));

                dropDown.SelectedObject = null;
                // Clearing the selection is expected to fall back to the one remaining object
                // rather than leave nothing selected.
                Assert.Same(presets[1], dropDown.SelectedObject);
            }
        }

        [Fact]
        public void TextBoxDropDownReopensAfterEscapeAndCommitsOnOkInsideAPanel()
        {
            using (var form = new Form())
            {
                var panel = new Panel();
                var dropDown = new TextBoxDropDown();
                var other = new Button();
                panel.Controls.Add(dropDown);
                form.Controls.Add(other);
                form.Controls.Add(panel);
                var presets = new ListObject<Preset> { new Preset { Title = "First" } };
                dropDown.LoadObjects(presets, "Title");
                dropDown.SelectedObject = presets[0];
                form.Show();
                // Focus is moved off the drop-down so that the button click starts unfocused.
                other.Focus();
                Button button = dropDown.Controls.OfType<Button>().Single();
                // The menu is a private field, so reflection reads it to check whether it is
                // visible.
                var menu = (ContextMenuStrip)typeof(TextBoxDropDown).GetField("contextMenuStrip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dropDown);

                button.PerformClick();
                // Closing for a keyboard reason stands in for Escape; the second click must then
                // reopen the menu.
                menu.Close(ToolStripDropDownCloseReason.Keyboard);
                button.PerformClick();
                Assert.True(menu.Visible);
                menu.Close(ToolStripDropDownCloseReason.Keyboard);

                // Text typed in the box must be committed when the form closes with OK, even
                // though the drop-down sits inside a panel and not directly on the form.
                dropDown.Controls.OfType<TextBox>().Single().Text = "Kept";
                form.DialogResult = DialogResult.OK;
                form.Close();
                Assert.Equal("Kept", presets[0].Title);
            }
        }

        [Fact]
        public void FilePickerShowsRelativePathsAndTakesTypedOnes()
        {
            using (var form = new Form())
            {
                // No files are created; only path strings under the temp folder are used.
                string root = Path.Combine(Path.GetTempPath(), "picker");
                var picker = new FilePickerControl();
                var other = new Button();
                form.Controls.Add(picker);
                form.Controls.Add(other);
                form.Show();
                other.Focus();
                int changes = 0;
                picker.FileChanged += () => changes++;
                TextBox textBox = picker.Controls.OfType<TextBox>().Single();

                picker.RelativeTarget = Path.Combine(root, "project.xml");
                // With RelativeTarget at root\project.xml, root\data\a.txt should be shown as
                // data\a.txt.
                picker.File = Path.Combine(root, "data", "a.txt");
                Assert.Equal(Path.Combine("data", "a.txt"), textBox.Text);

                textBox.Text = Path.Combine("data", "b.txt");
                Assert.Equal(Path.Combine(root, "data", "b.txt"), picker.File);
                // One change comes from setting File and one from typing in the box.
                Assert.Equal(2, changes);

                picker.RelativeTarget = null;
                // With no RelativeTarget, empty text should give an empty File and not a resolved
                // folder.
                textBox.Text = "";
                Assert.Equal("", picker.File);
            }
        }

        [Fact]
        public void PopupButtonsShowTheirPanel()
        {
            using (var form = new Form())
            {
                var toolStrip = new ToolStrip();
                // The generic button hosts a PopupMenuControlBase, sized here to 120 × 80.
                var button = new ToolStripButtonWithPopupMenu<PopupMenuControlBase> { Text = "More" };
                button.Control.Size = new Size(120, 80);
                toolStrip.Items.Add(button);
                var label = new Label { Top = 40, Text = "Open" };
                var panel = new Panel { Size = new Size(50, 50) };
                new ControlPopupMenuContainer(label) { Control = panel };
                form.Controls.Add(toolStrip);
                form.Controls.Add(label);
                form.Show();

                button.PerformClick();
                // A hosted control's parent is the drop-down that shows it, so that drop-down is
                // reached through Control.Parent.
                var dropDown = (ToolStripDropDown)button.Control.Parent;
                Assert.True(dropDown.Visible);
                // The button should stay checked while its popup is open and become unchecked once
                // it closes.
                Assert.True(button.Checked);
                dropDown.Close();
                Assert.False(button.Checked);

                // A mouse down on the label should open the panel's popup under the label.
                Raise(label, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.True(panel.Parent.Visible);
                ((ToolStripDropDown)panel.Parent).Close();
            }
        }

        /// <summary>
        /// Finds the first and last rows holding any pixel below 100 on all three channels; for
        /// dark text in rows 5 to 15 it gives (5, 15), and with no dark pixel it gives (Height,
        /// −1).
        /// </summary>
        private static (int top, int bottom) DarkRows(Control control)
        {
            using (var bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                int top = control.Height, bottom = -1;
                for (int y = 0; y < control.Height; y++)
                    for (int x = 0; x < control.Width; x++)
                    {
                        Color pixel = bitmap.GetPixel(x, y);
                        if (pixel.R < 100 && pixel.G < 100 && pixel.B < 100) { top = Math.Min(top, y); bottom = Math.Max(bottom, y); }
                    }
                return (top, bottom);
            }
        }

        [Fact]
        public void ProgressBarPaintsItsBarAndAlignedText()
        {
            using (var form = new Form())
            {
                var bar = new ProgressBarWithText { Size = new Size(200, 60), BackColor = Color.White, ForeColor = Color.Black, Maximum = 100, Text = "42%" };
                form.Controls.Add(bar);
                form.Show();

                // With Value at Maximum the bar fills the control, so the centre pixel at (100,
                // 30) must not be white.
                bar.Value = 100;
                using (var bitmap = new Bitmap(200, 60))
                {
                    bar.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 60));
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(100, 30).ToArgb());
                }
                using (var bitmap = new Bitmap(200, 60))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    // Painting only the right half through OnPaint must still colour pixel (150,
                    // 30), which lies inside that clip rectangle.
                    Raise(bar, "OnPaint", new PaintEventArgs(graphics, new Rectangle(100, 0, 100, 60)));
                    Assert.NotEqual(Color.White.ToArgb(), bitmap.GetPixel(150, 30).ToArgb());
                }

                // With the bar empty, the dark rows found are taken to be the text's rows.
                bar.Value = 0;
                bar.DrawText = true;
                bar.TextAlign = ContentAlignment.TopLeft;
                var top = DarkRows(bar);
                bar.TextAlign = ContentAlignment.BottomRight;
                var bottom = DarkRows(bar);

                // In the 60-pixel-high bar, top-aligned text must end within rows 0–29 and
                // bottom-aligned text must start within rows 30–59.
                Assert.InRange(top.bottom, 0, 29);
                Assert.InRange(bottom.top, 30, 59);
            }
        }

        [Fact]
        public void AngleCircleWrapsNegativeAngles()
        {
            using (var circle = new AngleCircleControl())
            {
                int changes = 0;
                circle.AngleChanged += (sender, e) => changes++;

                circle.Angle = -90;
                // Setting −90 is expected to store 270, so setting 270 again changes nothing and
                // only one AngleChanged is raised.
                circle.Angle = 270;

                Assert.Equal(270, circle.Angle);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void ColumnAlignmentLinesUpTheSecondColumnAfterTheWidestLabel()
        {
            using (var form = new Form { Width = 400 })
            {
                var shortLabel = new Label { Left = 10, Top = 10, Width = 40, Text = "A" };
                var longLabel = new Label { Left = 10, Top = 40, Width = 90, Text = "A longer one" };
                var first = new TextBox { Left = 60, Top = 10, Width = 100 };
                var second = new TextBox { Left = 60, Top = 40, Width = 100 };
                form.Controls.AddRange(new Control[] { shortLabel, longLabel, first, second });
                form.Show();

                // The alignment starts from the short label and its box in the first row.
                var alignment = new ControlColumnAlignment(form, shortLabel, first);
                alignment.Align();

                // Both boxes are expected to move right from 60 to 106, past the longer label's
                // right edge at 10 + 90 = 100.
                Assert.Equal(106, first.Left);
                Assert.Equal(106, second.Left);
            }
        }

        [Fact]
        public void RightToLeftColumnsAreFoundInsideContainers()
        {
            // In a right-to-left form the labels sit on the right and the boxes on the left.
            using (var form = new Form { Width = 400, RightToLeft = RightToLeft.Yes })
            {
                var label = new Label { Left = 300, Top = 10, Width = 60, Text = "A" };
                var box = new TextBox { Left = 100, Top = 10, Width = 150 };
                var group = new GroupBox { Left = 50, Top = 40, Width = 330, Height = 100 };
                var innerLabel = new Label { Left = 250, Top = 20, Width = 60, Text = "B" };
                var innerBox = new TextBox { Left = 50, Top = 20, Width = 150 };
                group.Controls.AddRange(new Control[] { innerLabel, innerBox });
                form.Controls.AddRange(new Control[] { label, box, group });
                form.Show();

                var alignment = new ControlColumnAlignment(form, label, box);

                // The alignment enumerates the labels first and then the boxes, taking in the pair
                // inside the group box. The sequences are compared element by element.
                Assert.Equal(new Control[] { label, innerLabel, box, innerBox }, alignment);
            }
        }

        [Fact]
        public void TheFirstVisibleSelectionMayStartAtTheTop()
        {
            using (var form = new Form())
            {
                var list = new ListView { View = View.Details, HeaderStyle = ColumnHeaderStyle.None, Dock = DockStyle.Fill };
                list.Columns.Add("Name", 100);
                list.Items.Add("one");
                list.Items.Add("two");
                form.Controls.Add(list);
                form.Show();
                list.Items[0].Selected = true;
                // With both rows selected, the top row at index 0 must be returned rather than
                // skipped.
                list.Items[1].Selected = true;

                Assert.Equal("one", list.FindFirstSelectedVisibleItem().Text);
            }
        }
    }
}
