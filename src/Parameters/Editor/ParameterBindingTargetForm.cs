using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Editor {
  /// <summary>
  /// Presents a dialog allowing the user to choose a parameter binding target list.
  /// </summary>
  public partial class ParameterBindingTargetForm : Form {
    private readonly IDictionary<string,ListViewItem> listViewItemMap;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterBindingTargetForm"/> class.
    /// </summary>
    public ParameterBindingTargetForm() {
      InitializeComponent();
      ApplyVisualStyle();

      listViewItemMap = new Dictionary<string,ListViewItem>();
    }

    /// <summary>
    /// Gets or sets the parameter list being edited.
    /// </summary>
    public ParameterList ParameterList { get; set; }

    /// <summary>
    /// Gets or sets the binding interpreter used to determine binding candidates and friendly names.
    /// </summary>
    public IParameterBindingInterpreter BindingInterpreter { get; set; }

    /// <summary>
    /// Gets the set of targets selected by the user.
    /// </summary>
    public ParameterBindingList SelectedTargetList {
      get {
        ParameterBindingList selectedTargets = new ParameterBindingList();
        string[] targetArray = (from x in listViewItemMap.Values
                                where x.Checked
                                select (string)x.Tag).ToArray();

        foreach(string target in targetArray) {
          selectedTargets.Add(target);
        }

        return selectedTargets;
      }
    }

    /// <summary>
    /// Gets or sets the currently bound target list.
    /// </summary>
    public IEnumerable<string> TargetList {
      get {
        return listViewItemMap.Values.Select(x => x.Tag).Cast<string>();
      }
      set {
        string[] targetArray = value.OrderBy(x => x).ToArray();

        foreach(string target in targetArray) {
          if(string.IsNullOrEmpty(target)) {
            continue;
          }

          ListViewItem listViewItem = targetListView.Items.Add(BindingInterpreter.GetFriendlyName(ParameterList.Name, target));
          listViewItem.Checked = true;
          listViewItem.Tag = target;

          listViewItemMap.Add(target, listViewItem);
        }
      }
    }

    private void ApplyVisualStyle() {
      Font = SystemFonts.MessageBoxFont;
      StartPosition = FormStartPosition.CenterParent;
    }
  }
}
