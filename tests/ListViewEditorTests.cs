/*
 * Drives a ListViewEditor bound to two Strip objects through its columns, cell renderers, in-place
 * editors, mouse handling and groups. Strip's attributes decide the layout: Hidden gets no column,
 * Sends gets one column per array slot, the Enabled property inherited from EnabledObject becomes
 * the row checkbox, and the renderer and editor attributes choose how each cell is drawn and
 * edited. StripView shows the editor in a form. It logs every ObjectChanged as "Name.Property" and
 * every UpdateComplete as "complete", so tests can check which rows were written and in what
 * order. Each test builds and disposes its own view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Attributes;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.TimeCode;
using Renlerix.Enterprise.Infrastructure.UserInterface;
using Renlerix.Enterprise.Infrastructure.UserInterface.Attributes;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemRenderers;
using Xunit;
using TC = Renlerix.Enterprise.Infrastructure.TimeCode.TimeCode;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    public enum Route { Left, Right, Centre }

    /// <summary>
    /// Limits the choices offered for a property to Left and Right, whatever the property or its
    /// current value.
    /// </summary>
    public class SidesOnly : IPropertyValueFilter
    {
        public Array GetValues(ColumnProperty property, object value)
        {
            return new[] { Route.Left, Route.Right };
        }
    }

    public class Strip : EnabledObject
    {
        [DisplayName("Label")] public string Name { get; set; }
        [Minimum(0), Maximum(10)] public int Gain { get; set; }
        [PropertyValueFilter(typeof(SidesOnly))] public Route Route { get; set; }
        public Route Monitor { get; set; }
        /// <summary>
        /// ArrayCount(2) gives two "Sends" columns, one for each element.
        /// </summary>
        [ArrayCount(2)] public int[] Sends { get; set; } = new int[2];
        [SubItemRenderer(typeof(OpacitySubItemRenderer)), SubItemEditor(typeof(OpacitySubItemEditor))] public int Opacity { get; set; }
        [SubItemRenderer(typeof(AudioLevelSubItemRenderer)), SubItemEditor(typeof(AudioLevelSubItemEditor))] public int Level { get; set; }
        [SubItemRenderer(typeof(CheckSubItemRenderer))] public bool Solo { get; set; }
        [SubItemEditor(typeof(TimeCodeSubItemEditor))] public TC Start { get; set; } = TC.Zero;
        /// <summary>
        /// Browsable(false) keeps this property out of the columns.
        /// </summary>
        [Browsable(false)] public int Hidden { get; set; }
    }

    /// <summary>
    /// Exposes the protected mouse handlers so tests can press, release and move at exact points.
    /// Down and Up return whether the editor handled the press.
    /// </summary>
    public class MouseListViewEditor : ListViewEditor
    {
        public bool Down(Point point) { return ProcessMouseDown(point.X, point.Y); }
        public bool Up(Point point) { return ProcessMouseUp(point.X, point.Y); }
        public void Move(Point point, MouseButtons button) { OnMouseMove(new MouseEventArgs(button, 0, point.X, point.Y, 0)); }
    }

    public sealed class StripView : IDisposable
    {
        public readonly Form Form = new Form { Size = new Size(1200, 300) };
        public readonly MouseListViewEditor Editor = new MouseListViewEditor { Dock = DockStyle.Fill };
        /// <summary>
        /// Row one sets most properties, and row two sets only name, gain and level. Neither sets
        /// Monitor, which therefore shows its zero value, Left.
        /// </summary>
        public readonly List<Strip> Strips = new List<Strip>
        {
            new Strip { Enabled = true, Name = "One", Gain = 5, Route = Route.Right, Sends = new[] { 1, 2 }, Opacity = 64, Level = -6, Solo = true },
            new Strip { Enabled = true, Name = "Two", Gain = 1, Level = 0 },
        };
        public readonly List<string> Events = new List<string>();

        public StripView()
        {
            Form.Controls.Add(Editor);
            Editor.SetList(Strips);
            Editor.ObjectChanged += (item, property) => Events.Add(((Strip)item).Name + "." + property);
            Editor.UpdateComplete += () => Events.Add("complete");
            Form.Show();
        }

        public ColumnProperty Column(string text)
        {
            // Reads the editor's private column map by reflection and returns the first entry
            // whose header text matches. First throws when no column has that text.
            var property = typeof(ListViewEditor).GetField("properties", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return ((Dictionary<int, ColumnProperty>)property.GetValue(Editor)).Values.First(c => c.Column.Text == text);
        }

        public void Dispose() { Form.Dispose(); }
    }

    public class ListViewEditorTests
    {
        [Fact]
        public void SetListMakesColumnsCellsAndCheckBoxes()
        {
            using (var view = new StripView())
            {
                ListViewItem first = view.Editor.Items[0];

                // Checkboxes are on for this list of EnabledObject rows, and the first subitem's
                // renderer is the checkbox one.
                Assert.True(view.Editor.CheckBoxes);
                Assert.Equal(new[] { "Label", "Gain", "Route", "Monitor", "Sends", "Sends", "Opacity", "Level", "Solo", "Start" },
                    view.Editor.Columns.Cast<ColumnHeader>().Select(c => c.Text));
                Assert.Equal(new[] { "One", "5", "Right", "Left", "1", "2", "64", "-6", "True", "00:00:00.00" },
                    first.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.True(first.Checked);
                Assert.IsType<CheckBoxSubItemRenderer>(first.SubItems[0].Tag);
                Assert.IsType<OpacitySubItemRenderer>(first.SubItems[6].Tag);
                Assert.IsType<TextSubItemRenderer>(first.SubItems[1].Tag);
                // The row's renderer and the column share one editor instance.
                Assert.Same(view.Column("Label").Editor, ((SubItemRenderer)first.SubItems[0].Tag).Editor);
            }
        }

        [Fact]
        public void UncheckingARowWritesTheEnabledProperty()
        {
            using (var view = new StripView())
            {
                view.Editor.Items[1].Checked = false;

                Assert.False(view.Strips[1].Enabled);
                // Unchecking logs only the Enabled change, and no "complete" follows it.
                Assert.Equal(new[] { "Two.Enabled" }, view.Events);
                Assert.False(view.Editor.Items[1].IsEnabled());
            }
        }

        [Fact]
        public void AnEditorWritesItsValueToTheSelectedEnabledRows()
        {
            using (var view = new StripView())
            {
                view.Editor.Items[0].Selected = true;
                SubItemEditor gain = view.Column("Gain").Editor;
                // The editor's control is made visible, as during in-place editing, before the
                // value is set.
                gain.Control.Visible = true;

                gain.Value = 12;

                // 12 exceeds Maximum(10) and is stored as 10, and only the selected row is
                // written.
                Assert.Equal(10, view.Strips[0].Gain);
                Assert.Equal(1, view.Strips[1].Gain);
                Assert.Equal(new[] { "One.Gain", "complete" }, view.Events);

                view.Editor.Items[1].Selected = true;
                // Row two is now selected but disabled, so the next value leaves its Gain at 1.
                view.Editor.Items[1].Checked = false;
                view.Events.Clear();
                gain.Value = 3;
                Assert.Equal(1, view.Strips[1].Gain);
            }
        }

        [Fact]
        public void EnumEditorsListTheEnumOrTheFilteredValues()
        {
            using (var view = new StripView())
            {
                var route = (ComboBox)view.Column("Route").Editor.Control;
                var monitor = (ComboBox)view.Column("Monitor").Editor.Control;

                // Route uses the SidesOnly filter and offers two values. Monitor has no filter and
                // lists every Route member.
                Assert.Equal(new object[] { Route.Left, Route.Right }, route.Items.Cast<object>());
                Assert.Equal(new object[] { Route.Left, Route.Right, Route.Centre }, monitor.Items.Cast<object>());

                view.Editor.Items[0].Selected = true;
                monitor.Visible = true;
                // Choosing an item in the visible combo box writes it to the selected row.
                monitor.SelectedItem = Route.Centre;
                Assert.Equal(Route.Centre, view.Strips[0].Monitor);
            }
        }

        [Fact]
        public void TheTimeCodeEditorWritesTheNewTimeCode()
        {
            using (var view = new StripView())
            {
                view.Editor.Items[1].Selected = true;
                SubItemEditor start = view.Column("Start").Editor;
                start.Control.Visible = true;

                ((TimeCodeEditor)start.Control).TimeCode = new TC(FrameRate.Default, "00:00:05.00");

                Assert.Equal("00:00:05.00", view.Strips[1].Start.ToString());
                // One change and one completion are logged for the single selected row.
                Assert.Equal(new[] { "Two.Start", "complete" }, view.Events);
            }
        }

        [Fact]
        public void TheTimeCodeEditorStaysWhileItsCanvasIsTypedInto()
        {
            using (var view = new StripView())
            {
                view.Editor.Items[1].Selected = true;
                var editor = (TimeCodeEditor)view.Column("Start").Editor.Control;
                editor.Visible = true;
                TimeCodeCanvas canvas = editor.Controls.OfType<TimeCodeCanvas>().Single();
                canvas.Focus();

                // Left and then the digit 7 are sent to the canvas's key handler, with queued
                // messages processed after each key.
                foreach (Keys key in new[] { Keys.Left, Keys.D7 })
                {
                    ControlsTests.Raise(canvas, "OnKeyDown", new KeyEventArgs(key));
                    Application.DoEvents();
                }

                // The editor must stay open while typing, and it still writes each change through.
                Assert.True(editor.Visible);
                Assert.NotEqual(TC.Zero, view.Strips[1].Start);
                Assert.Contains("Two.Start", view.Events);
            }
        }

        [Fact]
        public void ASecondListOfAnotherTypeDropsTheCheckBoxes()
        {
            using (var view = new StripView())
            {
                // Replacing the list with Animal objects rebuilds the rows and turns the
                // checkboxes off.
                view.Editor.SetList(new List<Animal> { new Animal { Name = "Rex" } });

                Assert.False(view.Editor.CheckBoxes);
                Assert.Equal("Rex", view.Editor.Items[0].Text);
            }
        }

        [Fact]
        public void DraggingTheAudioLevelSliderChangesTheLevel()
        {
            using (var view = new StripView())
            {
                ListViewItem first = view.Editor.Items[0];
                var renderer = (AudioLevelSubItemRenderer)first.SubItems[7].Tag;
                Rectangle bounds = first.SubItems[7].Bounds;
                // The renderer is drawn once into a scratch bitmap before its thumb is hit-tested.
                using (var bitmap = new Bitmap(bounds.Right, bounds.Bottom))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    renderer.DrawSubItem(graphics, bounds, false);
                }
                // With Level at -6 the expression gives bounds.Left + 37 + 40 + 3, that is Left +
                // 80, at mid-height.
                var thumb = new Point(bounds.Left + 37 + (-6 + 86) / 2 + 3, bounds.Top + bounds.Height / 2);

                // A hover, a press, a 10-pixel drag with the left button and a release together
                // form one slider drag.
                view.Editor.Move(thumb, MouseButtons.None);
                Assert.True(view.Editor.Down(thumb));
                view.Editor.Move(new Point(thumb.X + 10, thumb.Y), MouseButtons.Left);
                view.Editor.Up(new Point(thumb.X + 10, thumb.Y));

                // The 10-pixel drag moves Level from -6 to 14, which is 2 units per pixel.
                Assert.Equal(14, view.Strips[0].Level);
                Assert.Contains("One.Level", view.Events);
                // A press on the Gain cell, which is drawn as text, is not handled.
                Assert.False(view.Editor.Down(new Point(first.SubItems[1].Bounds.Left + 2, thumb.Y)));
            }
        }

        [Fact]
        public void TheCheckRendererDrawsForTrue()
        {
            using (var view = new StripView())
            {
                var solo = (CheckSubItemRenderer)view.Editor.Items[0].SubItems[8].Tag;
                var notSolo = (CheckSubItemRenderer)view.Editor.Items[1].SubItems[8].Tag;
                using (var bitmap = new Bitmap(100, 30))
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    solo.DrawSubItem(graphics, new Rectangle(0, 0, 100, 30), false);
                    notSolo.DrawSubItem(graphics, new Rectangle(0, 0, 100, 30), false);
                }

                Assert.NotNull(Properties.Resources.check_black);
                // DisplayedValue is the bool's text in both the checked and the unchecked case.
                Assert.Equal("True", solo.DisplayedValue);
                Assert.Equal("False", notSolo.DisplayedValue);
            }
        }

        [Fact]
        public void RefreshAndSelectFollowTheObjects()
        {
            using (var view = new StripView())
            {
                view.Strips[1].Name = "Renamed";
                // RefreshItems rereads the objects, which picks up the rename. Select finds the
                // row by its object.
                view.Editor.RefreshItems();
                view.Editor.Select(view.Strips[1]);

                Assert.Equal(new[] { 1 }, view.Editor.SelectedIndices.Cast<int>());
                Assert.Same(view.Editor.Items[1], view.Editor.FindFirstSelectedVisibleItem());
                Assert.Equal(view.Editor.Items[0].BackColor, view.Editor.Items[0].GetBackColor());
                // A selected row's colours depend on focus: highlight colours when focused,
                // control colours otherwise.
                Assert.Equal(view.Editor.Focused ? SystemColors.Highlight : SystemColors.Control, view.Editor.Items[1].GetBackColor());
                Assert.Equal(view.Editor.Focused ? SystemColors.HighlightText : SystemColors.ControlText, view.Editor.Items[1].GetForeColor());
                Assert.Equal("Renamed", ((SubItemRenderer)view.Editor.Items[1].SubItems[0].Tag).TextValue);
            }
        }

        [Fact]
        public void GroupsAreAddedFoundAndRemoved()
        {
            using (var listView = new ListView())
            using (var groups = new ListViewEditorGroupCollection(listView))
            {
                int added = 0, removed = 0;
                groups.GroupAdded += () => added++;
                groups.GroupRemoved += () => removed++;
                var group = new ListViewGroup("audio", "Audio");

                // Add returns the new index, 0 here, and -1 for a group already present. The
                // second call raises no GroupAdded.
                Assert.Equal(0, groups.Add(group));
                Assert.Equal(-1, groups.Add(group));
                Assert.True(groups.Contains("audio"));
                ListViewGroup found;
                Assert.True(groups.TryGetGroup("audio", out found));
                // An index out of range removes nothing and raises no event. The second Remove of
                // the same group does the same, leaving one removal in all.
                groups.RemoveAt(5);
                groups.Remove(group);
                groups.Remove(group);

                Assert.Equal(1, added);
                Assert.Equal(1, removed);
                Assert.Equal(0, groups.Count);
            }
        }
    }
}
