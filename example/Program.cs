// Opens one form that shows the library's main controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.Parameters;
using Renlerix.Enterprise.Infrastructure.Parameters.Editor;
using Renlerix.Enterprise.Infrastructure.Resources;
using Renlerix.Enterprise.Infrastructure.Settings;
using Renlerix.Enterprise.Infrastructure.TimeCode;
using Renlerix.Enterprise.Infrastructure.UserInterface;
using Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor;

namespace Renlerix.Enterprise.Infrastructure.Example
{
    /// <summary>
    /// Main builds one ListViewEditor row for each Channel, and each row's Enabled value is set in
    /// the list below.
    /// </summary>
    public class Channel : EnabledObject
    {
        public string Name { get; set; }
        public int Level { get; set; }
    }

    [ResourceType(typeof(Properties.Resources))]
    public class DisplaySettings : SettingsBase
    {
        public override string Name { get { return "Display"; } }
        /// <summary>
        /// EditorType names the control type that edits these settings. DisplaySettingsEditor only
        /// shows a fixed label.
        /// </summary>
        public override Type EditorType { get { return typeof(DisplaySettingsEditor); } }
    }

    /// <summary>
    /// A placeholder editor: it shows fixed text and holds whatever ISettings is assigned to it,
    /// but never reads it.
    /// </summary>
    public class DisplaySettingsEditor : Label, ISettingsEditor
    {
        public ISettings Settings { get; set; }
        public DisplaySettingsEditor() { Text = "Display settings"; }
    }

    public class ExampleSettingsList : ISettingsList
    {
        public string Name { get { return "Settings"; } }
        public Icon Icon { get { return null; } }
        /// <summary>
        /// Each read builds a new array with a new DisplaySettings, so two reads return different
        /// objects.
        /// </summary>
        public IEnumerable<ISettings> List { get { return new ISettings[] { new DisplaySettings() }; } }
    }

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Must run before any control is created, or the controls do not pick up visual
            // styles.
            Application.EnableVisualStyles();

            var form = new Form { Text = "Renlerix.Enterprise.Infrastructure", Size = new Size(640, 560) };
            // TopDown flow stacks the controls in the order they are added, each below the one
            // before.
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            form.Controls.Add(panel);

            var listViewEditor = new ListViewEditor { Size = new Size(600, 110) };
            panel.Controls.Add(listViewEditor);
            // The two rows differ in Enabled, so the editor shows both the on and the off state.
            listViewEditor.SetList(new List<Channel>
            {
                new Channel { Enabled = true, Name = "Left", Level = 3 },
                new Channel { Enabled = false, Name = "Right", Level = 7 },
            });

            var parameters = new ParameterList();
            // The list holds one string value and one int value, so the editor shows parameters of
            // two types.
            parameters.Set("Title", "Example");
            parameters.Set("Count", 3);
            panel.Controls.Add(new ParameterEditorControl { Parameters = parameters, Size = new Size(600, 140) });

            panel.Controls.Add(new ColorPickerStyledControl { SelectedColor = Color.Blue, Size = new Size(160, 22) });
            var timeCode = new TimeCodeCanvas { Size = new Size(120, 24) };
            timeCode.TimeCode.Text = "01:02:03.04";
            // UpdateSize lays the canvas out again for the text just set, as TimeCodeEditor does
            // when the canvas is resized.
            timeCode.UpdateSize();
            panel.Controls.Add(timeCode);
            panel.Controls.Add(new FilePickerControl { Width = 300 });

            var settingsButton = new Button { Text = "Settings...", AutoSize = true };
            settingsButton.Click += (sender, e) =>
            {
                // The using block disposes the dialog once ShowDialog returns.
                using (var settingsForm = new SettingsEditorForm())
                {
                    var settingsList = new ExampleSettingsList();
                    // Both calls get the same list instance.
                    settingsForm.InitializeSettings(settingsList);
                    settingsForm.SettingsList = settingsList;
                    // Opens the dialog modally, with the main form as its owner.
                    settingsForm.ShowDialog(form);
                }
            };
            panel.Controls.Add(settingsButton);

            // Shows the form and runs the message loop until the form closes.
            Application.Run(form);
        }
    }
}
