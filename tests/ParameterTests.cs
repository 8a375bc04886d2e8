/*
 * Covers ParameterList, a named list of typed parameters. The tests set and read typed values,
 * watch change events, check culture-independent storage, round-trip through XML and use an XML
 * command interface. They then drive the ParameterEditorControl grid and the
 * ParameterEditorListControl tabs built over it. Interpreter, Target and Provider are minimal
 * implementations of the interfaces the editors call: Interpreter records each friendly-name
 * request, Target is what the drop test carries, and Provider hands out a list holding one Gain
 * parameter per supported name. The form tests find controls by name and drive them with clicks
 * and edits, as a user would.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Parameters;
using Renlerix.Enterprise.Infrastructure.Parameters.Editor;
using Xunit;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    public class Interpreter : IParameterBindingInterpreter
    {
        public List<string> Calls { get; } = new List<string>();

        /// <summary>
        /// Records each request as "list/target" so the test can check which bindings were
        /// resolved, and prefixes the target with "Friendly ".
        /// </summary>
        public string GetFriendlyName(string parameterListName, string bindingTarget)
        {
            Calls.Add(parameterListName + "/" + bindingTarget);
            return "Friendly " + bindingTarget;
        }
    }

    public class Target : IBindableTarget
    {
        public string Name { get; set; }
    }

    public class Provider : IParameterListProvider
    {
        public string[] SupportedParameterListNames { get { return new[] { "Audio", "Video" }; } }

        /// <summary>
        /// Each call builds a new list named after the request, with Gain set to 3.
        /// </summary>
        public ParameterList Provide(string listName)
        {
            var list = new ParameterList { Name = listName };
            list.Set("Gain", 3);
            return list;
        }
    }

    public class ParameterTests
    {
        /// <summary>
        /// {0} is the command name and {1} holds the parameter elements.
        /// </summary>
        private const string Command = "<Command><Execute>{0}</Execute><Parameters>{1}</Parameters></Command>";

        [Fact]
        public void TypedValuesAreStoredAndRead()
        {
            var list = new ParameterList();
            var changes = new List<string>();
            list.ParameterChanged += changes.Add;

            // Text values are parsed by the given type: "TRUE" as a bool, and "007" as an integer
            // that is stored back as "7".
            list.Set("On", "TRUE", ParameterType.Bool);
            list.Set("Count", "007", ParameterType.Integer);
            list.Set("Ratio", 0.5);
            list.Set("Name", "x");
            list.Set("Name", "y");
            list.Remove("On");
            // Removing an absent name raises no change, so the event log ends with the one removal
            // of "On".
            list.Remove("None");

            // After the removal, reads of "On" give the default false.
            Assert.False(list.GetBoolean("On"));
            Assert.Equal(7, list.GetInteger("Count"));
            Assert.Equal("7", list.Get("Count").Value);
            Assert.Equal(0.5, list.GetDouble("Ratio"));
            Assert.Equal("y", list.GetString("Name"));
            Assert.Equal(-1, list.GetInteger("Missing", -1));
            // Count exists but is an Integer, so a string read returns the given default.
            Assert.Equal("d", list.GetString("Count", "d"));
            // Setting the same name twice raises a change each time.
            Assert.Equal(new[] { "On", "Count", "Ratio", "Name", "Name", "On" }, changes);
            Assert.Throws<ArgumentException>(() => list.Set("", "v"));
            // Clone keeps the insertion order of the remaining parameters.
            Assert.True(list.Clone().Select(p => p.Name).SequenceEqual(new[] { "Count", "Ratio", "Name" }));
            list.Set("Name", (string)null);
            Assert.Null(list.Get("Name").Value);
        }

        [Fact]
        public void StoredValuesReadTheSameUnderACommaDecimalCulture()
        {
            var list = new ParameterList();
            list.Set("Ratio", 1.5);
            list.Set("Day", new DateTime(2026, 12, 31));
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so reading values set before the switch shows
            // whether storage depends on the current culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                // Text typed as Double with a point still parses to 2.5 under de-DE.
                list.Set("Text", "2.5", ParameterType.Double);
                Assert.Equal(1.5, list.GetDouble("Ratio"));
                Assert.Equal(new DateTime(2026, 12, 31), list.GetDateTime("Day"));
                Assert.False(list.Get("Day").Mismatch);
                Assert.Equal(2.5, list.GetDouble("Text"));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AListWritesToXmlAndReadsBack()
        {
            var list = new ParameterList();
            list.Set("On", true);
            list.Set("Count", 12);
            list.Set("Title", "a < b");

            string xml = ParameterList.ToXmlString(list);
            ParameterList back = ParameterList.FromXmlString(xml);

            // Name, type and value survive in order, including the angle bracket in "a < b".
            Assert.Equal(list.Select(p => p.Name + p.Type + p.Value), back.Select(p => p.Name + p.Type + p.Value));
            // Each read-back parameter refers to the new list, not the original.
            Assert.Same(back, back.Get("On").ParameterList);
            // Unterminated XML yields null instead of an exception.
            Assert.Null(ParameterList.FromXmlString("<Parameters>"));
        }

        [Fact]
        public void XmlCommandsAreAnswered()
        {
            var list = new ParameterList();
            list.Set("Keep", 1);

            string added = list.ExecuteXml(string.Format(Command, "AddParameters", "<Parameter Name=\"A\" Type=\"Integer\" Value=\"5\" /><Parameter Name=\"B\" Type=\"String\" Value=\"b\" />"));
            string set = list.ExecuteXml(string.Format(Command, "SetParameterValues", "<Parameter Name=\"A\" Type=\"Integer\" Value=\"6\" />"));
            // Z does not exist, so the reply lists only A.
            string got = list.ExecuteXml(string.Format(Command, "GetParameterValues", "<Parameter Name=\"A\" /><Parameter Name=\"Z\" />"));
            string deleted = list.ExecuteXml(string.Format(Command, "DeleteParameters", "<Parameter Name=\"B\" />"));
            // An unknown command and truncated XML both get an Error reply with a False response.
            string unknown = list.ExecuteXml(string.Format(Command, "Explode", ""));
            string malformed = list.ExecuteXml("<Command><Execute>");

            Assert.Contains("<Command>AddParameters</Command>", added);
            Assert.Contains("<Response>True</Response>", set);
            Assert.Contains("<Command>GetParameterValues</Command>", got);
            Assert.Contains("Name=\"A\"", got);
            Assert.Contains("Value=\"6\"", got);
            Assert.DoesNotContain("Name=\"Z\"", got);
            Assert.Contains("<Command>DeleteParameters</Command>", deleted);
            // B is gone after the delete, and A keeps its position after Keep.
            Assert.Equal(new[] { "Keep", "A" }, list.Select(p => p.Name));
            Assert.Equal(6, list.GetInteger("A"));
            foreach (string error in new[] { unknown, malformed })
            {
                Assert.Contains("<Command>Error</Command>", error);
                Assert.Contains("<Response>False</Response>", error);
            }
        }

        private static DataGridView Grid(Control editor)
        {
            // Searches all nested controls for the grid by name. Single throws unless exactly one
            // control matches.
            return (DataGridView)editor.Controls.Find("dataGridView", true).Single();
        }

        private static void Click(Control editor, string button)
        {
            var toolStrip = (ToolStrip)editor.Controls.Find("toolStrip", true).Single();
            toolStrip.Items[button].PerformClick();
        }

        /// <summary>
        /// Types text into one cell and returns the error text left on it after EndEdit runs
        /// validation. CancelEdit and the second EndEdit then leave edit mode before the next call.
        /// </summary>
        private static string Edit(DataGridView grid, int row, string column, string text)
        {
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            string error = grid.Rows[row].Cells[column].ErrorText;
            grid.CancelEdit();
            grid.EndEdit();
            return error;
        }

        [Fact]
        public void TheEditorAddsRenamesAndRemovesRows()
        {
            using (var form = new Form())
            {
                var list = new ParameterList();
                list.Set("Parameter 1", "x");
                var editor = new ParameterEditorControl { Dock = DockStyle.Fill, Parameters = list };
                form.Controls.Add(editor);
                form.Show();
                DataGridView grid = Grid(editor);

                // Add appends the next numbered name, Parameter 2, and makes its row current.
                Click(editor, "addButton");
                grid.EndEdit();
                Assert.Equal(new[] { "Parameter 1", "Parameter 2" }, list.Select(p => p.Name));
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(1, grid.CurrentCell.RowIndex);

                // Duplicate and invalid names come back as the matching resource error. Gain is
                // accepted and renames the parameter.
                Assert.Equal(Properties.Resources.ParameterNameAlreadyExistsText, Edit(grid, 1, "Name", "Parameter 1"));
                Assert.Equal(Properties.Resources.ParameterNameInvalidErrorText, Edit(grid, 1, "Name", "a;b"));
                Assert.Equal("", Edit(grid, 1, "Name", "Gain") ?? "");
                Assert.Equal("Gain", list.Last().Name);

                // Once the type is Integer, text that cannot be read as a number reports the
                // mismatch error with that text.
                list.Get("Gain").Type = ParameterType.Integer;
                Assert.Equal(string.Format(Properties.Resources.ParameterMismatchError, "abc"), Edit(grid, 1, "Value", "abc"));

                grid.ClearSelection();
                // Removal acts on the selected rows, here only the first.
                grid.Rows[0].Selected = true;
                Click(editor, "removeButton");
                Assert.Equal(new[] { "Gain" }, list.Select(p => p.Name));
                Assert.Equal(1, grid.Rows.Count);
            }
        }

        [Fact]
        public void BindingsShowFriendlyNamesAndAreEditedById()
        {
            using (var form = new Form())
            {
                var interpreter = new Interpreter();
                var list = new ParameterList { Name = "Audio" };
                list.Set("Gain", 3);
                Parameter gain = list.Get("Gain");
                gain.Bindings.Add("t1");
                gain.Bindings.Add("t2");
                var editor = new ParameterEditorControl { Dock = DockStyle.Fill, Parameters = list, BindingInterpreter = interpreter, ShowBindingColumn = true };
                form.Controls.Add(editor);
                form.Show();
                // Selecting a cell and refreshing repaints the grid. The interpreter is then
                // expected to have been asked about both bindings, keyed by the list name Audio.
                Grid(editor).CurrentCell = Grid(editor).Rows[0].Cells[0];
                Grid(editor).Refresh();

                Assert.Contains("Audio/t1", interpreter.Calls);
                Assert.Contains("Audio/t2", interpreter.Calls);

                // The menu click below does not return until the binding dialog closes. This
                // Windows Forms timer ticks in the dialog's message loop, checks the listed
                // friendly names, unchecks t1 and presses OK.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    var dialog = Application.OpenForms.OfType<ParameterBindingTargetForm>().Single();
                    var targets = (ListView)dialog.Controls.Find("targetListView", true).Single();
                    Assert.Equal(new[] { "Friendly t1", "Friendly t2" }, targets.Items.Cast<ListViewItem>().Select(i => i.Text));
                    targets.Items[0].Checked = false;
                    ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                };
                timer.Start();
                var menu = FindMenu(editor);
                menu.Items["editBindingListMenuItem"].PerformClick();

                Assert.Equal(new[] { "t2" }, gain.Bindings);
                // Dropping t2 and t3 adds only t3, since t2 is already bound.
                var drop = new DataObject(new IBindableTarget[] { new Target { Name = "t2" }, new Target { Name = "t3" } });
                ControlsTests.Raise(Grid(editor), "OnDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
                Assert.Equal(new[] { "t2", "t3" }, gain.Bindings);
                menu.Items["clearMenuItem"].PerformClick();
                Assert.Empty(gain.Bindings);
            }
        }

        /// <summary>
        /// Returns the editor's private context menu, read by reflection.
        /// </summary>
        private static ContextMenuStrip FindMenu(ParameterEditorControl editor)
        {
            var field = typeof(ParameterEditorControl).GetField("contextMenuStrip", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return (ContextMenuStrip)field.GetValue(editor);
        }

        [Fact]
        public void TheListEditorMakesATabAndAButtonPerList()
        {
            using (var form = new Form())
            {
                var editor = new ParameterEditorListControl { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                // The provider is assigned after the control joins the form and before the form is
                // shown.
                editor.ListProvider = new Provider();
                form.Show();
                var tabs = (TabControl)editor.Controls.Find("tabControl", false).Single();
                var toolStrip = (ToolStrip)editor.Controls.Find("toolStrip", false).Single();

                // Clicking the second button selects the second tab and checks only that button.
                toolStrip.Items[1].PerformClick();

                Assert.Equal(new[] { "Audio", "Video" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.Equal(new[] { "Audio", "Video" }, toolStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal(1, tabs.SelectedIndex);
                Assert.True(((ToolStripButton)toolStrip.Items[1]).Checked);
                Assert.False(((ToolStripButton)toolStrip.Items[0]).Checked);
                Assert.Equal("Gain", tabs.TabPages[1].Controls.OfType<ParameterEditorControl>().Single().Parameters.Single().Name);

                TabPage old = tabs.TabPages[0];
                // A new provider disposes the old tab pages and builds one tab per supported name
                // again.
                editor.ListProvider = new Provider();
                Assert.True(old.IsDisposed);
                Assert.Equal(2, tabs.TabPages.Count);
            }
        }
    }
}
