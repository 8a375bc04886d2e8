/*
 * Tests the settings and options layer. It covers the change and save events of SettingsBase and
 * the storage of named objects in an XML file through SettingsManager and SettingsFile. It also
 * covers SettingsEditorForm, which lists the pages of an ISettingsList and hosts one editor
 * control per page, and the lookup of options by name and type. The small classes at the top are
 * test doubles; SettingsPage is the editor control the dialog is expected to create for each page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Settings;
using Renlerix.Enterprise.Infrastructure.Options;
using Renlerix.Enterprise.Infrastructure.Resources;
using Xunit;

namespace Renlerix.Enterprise.Infrastructure.Tests
{
    public class WindowSettings
    {
        public string Title { get; set; }
        public int Width { get; set; }
    }

    public class SettingsPage : Label, ISettingsEditor
    {
        public ISettings Settings { get; set; }
    }

    [ResourceType(typeof(Properties.Resources))]
    public class EditSettings : SettingsBase
    {
        public override string Name { get { return "Edit"; } }
        public override Type EditorType { get { return typeof(SettingsPage); } }
    }

    [ResourceType(typeof(Properties.Resources))]
    public class OtherSettings : EditSettings
    {
        public override string Name { get { return "Other"; } }
    }

    public class SettingsPages : ISettingsList
    {
        public string Name { get { return "Options"; } }
        public System.Drawing.Icon Icon { get { return null; } }
        public IEnumerable<ISettings> List { get; } = new ISettings[] { new EditSettings(), new OtherSettings() };
    }

    public class NamedOptions : IOptions
    {
        public string Name { get; set; }
        public System.Drawing.Image Image { get { return null; } }
        public Type EditorType { get { return null; } }
    }

    public class MoreOptions : NamedOptions { }

    public class OptionsList : OptionsListBase
    {
        public override string Name { get { return "all"; } }
        public override System.Drawing.Icon Icon { get { return null; } }
        public override IEnumerable<IOptions> List { get; } = new IOptions[] { new NamedOptions { Name = "a" }, new MoreOptions { Name = "b" } };
    }

    public class SettingsTests
    {
        [Fact]
        public void SettingsBaseRaisesChangesOnceAndSaveRequests()
        {
            var settings = new EditSettings();
            var changed = new List<string>();
            SettingsBase saved = null;
            settings.SettingChanged += changed.Add;
            settings.SaveRequested += s => saved = s;

            settings.SetValue("Width", 10);
            // Setting the same value again raises no SettingChanged, so only the first and third
            // calls are recorded.
            settings.SetValue("Width", 10);
            settings.SetValue("Width", 11);
            settings.RequestSave();

            Assert.Equal(new[] { "Width", "Width" }, changed);
            Assert.Equal(11, settings.GetValue<int>("Width"));
            // An unknown key reads as null.
            Assert.Null(settings.GetValue("Height"));
            // RequestSave passes the settings object itself to SaveRequested.
            Assert.Same(settings, saved);
            Assert.Equal("Edit", settings.DisplayName);
            // DisplayName follows each subclass's overridden Name.
            Assert.Equal("Other", new OtherSettings().DisplayName);
        }

        [Fact]
        public void SettingsFileKeepsNamedSettingsAcrossInstances()
        {
            // A fresh GUID name keeps this file apart from other runs.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            SettingsManager.UpdateSettings(path, "Main", new WindowSettings { Title = "Main", Width = 800 });
            SettingsManager.UpdateSettings(path, "Tool", new WindowSettings { Title = "Tool", Width = 200 });
            // Rewriting the Main key replaces its stored object, while the Tool entry stays.
            SettingsManager.UpdateSettings(path, "Main", new WindowSettings { Title = "Main", Width = 640 });
            // A new SettingsFile reads from disk, so the values below show what was written.
            var later = new SettingsFile(path);

            // SettingsManager hands out one cached SettingsFile per path.
            Assert.Same(SettingsManager.GetSettingsFile(path), SettingsManager.GetSettingsFile(path));
            Assert.Equal(640, later.GetSettings<WindowSettings>("Main").Width);
            Assert.Equal("Tool", later.GetSettings<WindowSettings>("Tool").Title);
            Assert.Null(later.GetSettings<WindowSettings>("Missing"));
            // A file that does not exist yields null rather than an exception.
            Assert.Null(new SettingsFile(path + ".none").GetSettings<WindowSettings>("Main"));
        }

        [Fact]
        public void SettingsDialogListsPagesAppliesAndReturnsOk()
        {
            using (var form = new SettingsEditorForm())
            {
                var pages = new SettingsPages();
                form.InitializeSettings(pages);
                form.SettingsList = pages;
                form.ShowApplyButton = true;
                int applied = 0;
                form.ApplyChanges += (sender, e) => applied++;
                var list = (ListBox)form.Controls.Find("menuListBox", true).Single();
                var editors = form.Controls.Find("centerPanel", true).Single().Controls.OfType<SettingsPage>().ToList();

                // The form is shown first because a WinForms control reports Visible as false
                // while its parent form is hidden.
                form.Show();
                // Lower-case "other" still selects the page named "Other".
                form.SelectSetting("other");
                ((Button)form.Controls.Find("applyButton", true).Single()).PerformClick();

                Assert.Equal(new[] { "Edit", "Other" }, list.Items.Cast<ISettingsBase>().Select(s => s.DisplayName));
                // Only the selected page's editor is visible.
                Assert.Equal(new[] { false, true }, editors.Select(e => e.Visible));
                Assert.Same(pages.List.Last(), editors[1].Settings);
                Assert.Equal(1, applied);

                // A second InitializeSettings disposes the old editors and builds two new ones
                // without doubling the menu entries.
                form.InitializeSettings(pages);
                Assert.Equal(2, list.Items.Count);
                Assert.True(editors.All(e => e.IsDisposed));
                Assert.Equal(2, form.Controls.Find("centerPanel", true).Single().Controls.OfType<SettingsPage>().Count());
            }
        }

        [Fact]
        public void SettingsDialogReturnsOkFromItsOkButton()
        {
            using (var form = new SettingsEditorForm())
            {
                var pages = new SettingsPages();
                form.InitializeSettings(pages);
                form.SettingsList = pages;
                // ShowDialog blocks, so a WinForms Timer, which ticks on the UI thread inside the
                // dialog's message loop, clicks OK after 100 ms; stopping it first keeps it to one
                // click.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    ((Button)form.Controls.Find("okButton", true).Single()).PerformClick();
                };
                timer.Start();

                Assert.Equal(DialogResult.OK, form.ShowDialog());
            }
        }

        [Fact]
        public void OptionsAreFoundByNameAndType()
        {
            var options = new OptionsList();

            Assert.Equal("a", options.GetOptions("a").Name);
            Assert.Null(options.GetOptions("z"));
            // The typed lookup finds the entry whose runtime type is MoreOptions.
            Assert.Equal("b", options.GetOptions<MoreOptions>().Name);
        }
    }
}
