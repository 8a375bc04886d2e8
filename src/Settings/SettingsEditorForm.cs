/*
 * Builds a settings dialog from a settings list. InitializeSettings creates one hidden editor
 * control for each entry whose editor type is both a Control and an ISettingsEditor, docks it in
 * the center panel, adds the entry to the owner-drawn list and stores the editor under the entry's
 * name. Selecting a list item shows only the editor stored under that item's name. Assigning
 * SettingsList afterwards hands each settings object to the editor with the same name, so
 * InitializeSettings must run first. A user close only hides the dialog, and Apply raises
 * ApplyChanges without closing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Renlerix.Enterprise.Infrastructure.Drawing;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Localization;

namespace Renlerix.Enterprise.Infrastructure.Settings
{
    public partial class SettingsEditorForm : Form
    {
        // ================================================================
        // Private Variables
        // ================================================================
        private Dictionary<string, Control> editors;

        // ================================================================
        // Constructors
        // ================================================================
        public SettingsEditorForm()
        {
            // Set before InitializeComponent so that the designer-built child controls take the
            // system message box font instead of the default font.
            Font = SystemFonts.MessageBoxFont;

            InitializeComponent();

            // Keyed by the settings entry's Name; filled only by InitializeSettings and read by
            // the selection handlers and the SettingsList setter.
            editors = new Dictionary<string, Control>();

            // The captions come from resources and replace the fixed designer text.
            okButton.Text = Infrastructure.Properties.Resources.OkText;
            cancelButton.Text = Infrastructure.Properties.Resources.CancelText;
            applyButton.Text = Infrastructure.Properties.Resources.ApplyText;
        }

        // ================================================================
        // Public Functions
        // ================================================================
        public event EventHandler ApplyChanges;

        // ================================================================
        // Protected Functions
        // ================================================================
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The value must be non-null because its List is enumerated at once. Entries with no
        /// matching editor name are skipped, and editors with no matching entry keep their previous
        /// Settings.
        /// </summary>
        public ISettingsList SettingsList
        {
            get { return settingsList; }
            set
            {
                settingsList = value;
                foreach (ISettings s in settingsList.List)
                {
                    if (editors.ContainsKey(s.Name))
                    {
                        // The cast cannot yield null here, because InitializeSettings only stores
                        // types that implement ISettingsEditor.
                        var e = editors[s.Name] as ISettingsEditor;
                        e.Settings = s;
                    }
                }
            }
        }

        public bool ShowApplyButton
        {
            get { return applyButton.Visible; }
            set { applyButton.Visible = value; }
        }

        /// <summary>
        /// Only builds the pages and does not pass any settings objects to the editors; assign
        /// SettingsList afterwards for that.
        /// </summary>
        public void InitializeSettings(ISettingsList settingsList)
        {
            foreach (var oldEditor in editors.Values)
            {
                oldEditor.Dispose();
            }
            editors.Clear();
            menuListBox.Items.Clear();
            SuspendLayout();

            Text = settingsList.Name;
            ShowIcon = (settingsList.Icon != null);

            if (ShowIcon)
            {
                Icon = settingsList.Icon;
            }

            foreach (var s in settingsList.List.OfType<ISettingsBase>())
            {
                var editorType = s.EditorType;

                // An entry whose editor type fails either check gets no page and no list item.
                // Activator.CreateInstance needs a public parameterless constructor.
                if (typeof(ISettingsEditor).IsAssignableFrom(editorType) &&
                    typeof(Control).IsAssignableFrom(editorType))
                {
                    var editor = Activator.CreateInstance(editorType) as Control;
                    editor.Dock = DockStyle.Fill;
                    editor.Visible = false;
                    centerPanel.Controls.Add(editor);

                    menuListBox.Items.Add(s);
                    // A duplicate Name overwrites the earlier dictionary entry.
                    editors[s.Name] = editor;
                }
            }

            ResumeLayout(false);

            // Selecting the first item raises SelectedValueChanged, which makes its editor
            // visible. With no items, every editor stays hidden.
            if (menuListBox.Items.Count > 0)
            {
                menuListBox.SelectedItem = menuListBox.Items[0];
            }

            AssemblyLocalization.SetRightToLeft(this);
        }

        private void menuToolStripButton_Click(object sender, EventArgs e)
        {
            foreach (ToolStripButton item in menuToolStrip.Items)
            {
                var visible = (item == sender);
                var editor = editors[item.Text];

                editor.Visible = visible;
                item.Checked = visible;
                titleToolStripLabel.Text = item.Text;
                titleToolStripLabel.Image = item.Image;
            }
        }

        /// <summary>
        /// Only CloseReason.UserClosing is intercepted, so the same instance can be shown again;
        /// other close reasons, and the OK button (which Mono reports as UserClosing), close the
        /// form normally.
        /// </summary>
        private void SettingsEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && DialogResult != DialogResult.OK)
            {
                // just hide the form, closing means that we don't need it anymore
                e.Cancel = true;
                DialogResult = DialogResult.Cancel;
                Visible = false;
            }
        }

        private void menuListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The index is -1 when the list is empty.
            if (e.Index < 0)
            {
                return;
            }

            var item = menuListBox.Items[e.Index] as ISettingsBase;

            if (item == null)
            {
                return;
            }

            var backColor = SystemColors.Window;
            var foreColor = SystemColors.WindowText;

            // Selected is checked first, so a selected item under the mouse is drawn as selected
            // rather than hot.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                backColor = SystemColors.Highlight;
                foreColor = SystemColors.HighlightText;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else if ((e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
            {
                backColor = SystemColors.HotTrack;
                e.Graphics.FillRectangle(SystemBrushes.HotTrack, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
            }

            var image = item.Image;
            var margin = 2;

            // margin is passed by reference to the DrawImage helper, and the text starts at the
            // resulting value plus 2 pixels.
            e.Graphics.DrawImage(image, e.Bounds, ref margin);

            margin += 2;

            var text = item.DisplayName;


            e.Graphics.DrawText(
                text,
                Font,
                e.Bounds,
                margin,
                foreColor,
                backColor);
        }

        /// <summary>
        /// The match ignores case. An unknown name leaves the current selection and page unchanged.
        /// </summary>
        public void SelectSetting(string settingName)
        {
            var item = menuListBox.Items.OfType<ISettings>().
                FirstOrDefault(i => i.Name.EqualsIgnoreCase(settingName));

            if (item != null)
            {
                menuListBox.SelectedItem = item;
            }
        }

        private void menuListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            // If the selection is not an ISettings, the method returns early and the current page
            // stays visible.
            var item = menuListBox.SelectedItem as ISettings;

            if (item == null)
            {
                return;
            }

            foreach (var key in editors.Keys)
            {
                var editor = editors[key];
                // Unlike SelectSetting, this comparison is case-sensitive.
                var visible = (key == item.Name);

                editor.Visible = visible;
            }
        }
        private ISettingsList settingsList;

        private void OnApplyClicked(object sender, EventArgs args)
        {
            // If nobody subscribes, clicking Apply does nothing.
            if (ApplyChanges != null)
            {
                ApplyChanges(this, EventArgs.Empty);
            }
        }
    }
}
