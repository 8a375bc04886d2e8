using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.UserInterface;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Editor {
  /// <summary>
  /// Represents a control that presents multiple <see cref="ParameterEditorControl"/> instances at once.
  /// </summary>
  public partial class ParameterEditorListControl : UserControl {
    private readonly List<ParameterEditorControl> editorControls;

    private bool showBindingColumn;
    private bool showTypeColumn;
    private IParameterBindingInterpreter bindingInterpreter;
    private IParameterListProvider listProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterEditorListControl"/> class.
    /// </summary>
    public ParameterEditorListControl() {
      InitializeComponent();
      SetDefaultFont();

      toolStrip.Renderer = new BorderlessToolStripSystemRenderer();

      editorControls = new List<ParameterEditorControl>();
    }

    /// <summary>
    /// Gets or sets a value that determines whether the editor controls will show the binding column.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterBindingInterpreter BindingInterpreter {
      get {
        return bindingInterpreter;
      }
      set {
        bindingInterpreter = value;

        foreach(ParameterEditorControl editor in editorControls) {
          editor.BindingInterpreter = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the provider that will provide the current set of parameter lists to edit.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterListProvider ListProvider {
      get {
        return listProvider;
      }
      set {
        listProvider = value;

        foreach(ToolStripItem oldItem in toolStrip.Items.Cast<ToolStripItem>().ToArray()) {
          oldItem.Dispose();
        }
        toolStrip.Items.Clear();

        editorControls.Clear();
        foreach(TabPage oldTab in tabControl.TabPages.Cast<TabPage>().ToArray()) {
          oldTab.Dispose();
        }
        tabControl.TabPages.Clear();

        string[] listNames = value.SupportedParameterListNames;

        foreach(string listName in listNames) {
          TabPage tab = new TabPage(listName);
          ParameterList parameters = listProvider.Provide(listName);
          ParameterEditorControl editor = new ParameterEditorControl {
            Dock = DockStyle.Fill,
            Parameters = parameters,
            ShowTypeColumn = ShowTypeColumn,
            ShowBindingColumn = ShowBindingColumn,
            BindingInterpreter = BindingInterpreter
          };

          tab.Controls.Add(editor);

          tabControl.TabPages.Add(tab);
          editorControls.Add(editor);

          ToolStripButton item = new ToolStripButton(listName) {
            Image = parameters.Image,
            ImageAlign = ContentAlignment.MiddleLeft,
            TextAlign = ContentAlignment.MiddleLeft,
            Tag = tab,
            Width = toolStrip.Width
          };
          item.Click += (object sender, EventArgs args) => {
            tabControl.SelectTab(tab);
          };

          toolStrip.Items.Add(item);
        }

        UpdateToolStrip();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the editor should show the targets that are bound to a specific parameter.
    /// </summary>
    public bool ShowBindingColumn {
      get {
        return showBindingColumn;
      }
      set {
        showBindingColumn = value;

        foreach(ParameterEditorControl editor in editorControls) {
          editor.ShowBindingColumn = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the editor should show the list sidebar.
    /// </summary>
    public bool ShowListSidebar {
      get {
        return toolStrip.Visible;
      }
      set {
        toolStrip.Visible = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the editor should show the parameter type column.
    /// </summary>
    public bool ShowTypeColumn {
      get {
        return showTypeColumn;
      }
      set {
        showTypeColumn = value;

        foreach(ParameterEditorControl editor in editorControls) {
          editor.ShowTypeColumn = value;
        }
      }
    }

    private void OnSelectedIndexChanged(object sender, EventArgs args) {
      UpdateToolStrip();
    }

    private void SetDefaultFont() {
      Font = SystemFonts.MessageBoxFont;
    }

    private void UpdateToolStrip() {
      TabPage selectedTab = tabControl.SelectedTab;
      var toolStripButtons = toolStrip.Items.OfType<ToolStripButton>();

      foreach(ToolStripButton button in toolStripButtons) {
        button.Checked = button.Tag == selectedTab;
        button.Width = toolStrip.Width;
      }
    }
  }
}
