/*
 * Shows a ParameterList in a grid through a BindingSource, using columns built by hand, and lets
 * the user add, remove, rename and retype parameters and edit their binding targets. Name edits
 * are checked in three steps: CellBeginEdit records the current name, CellValidating checks it,
 * and CellEndEdit clears it. The Binding column has no data property and is drawn in
 * OnCellPainting from each parameter's Bindings via BindingInterpreter. Dragging works both ways:
 * a mouse press arms a drag box so a row's Parameter can be dragged out, and dropped
 * IBindableTarget arrays add target names to the row under the cursor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.Extensions;
using Renlerix.Enterprise.Infrastructure.Objects;
using Renlerix.Enterprise.Infrastructure.Properties;

namespace Renlerix.Enterprise.Infrastructure.Parameters.Editor {
  /// <summary>
  /// Presents a user control that allows viewing and editing of parameters within a supplied list.
  /// </summary>
  public partial class ParameterEditorControl : UserControl {
    /// <summary>
    /// The list behind the grid, shared by add, remove, unique-name generation and duplicate-name
    /// checks.
    /// </summary>
    private ParameterList bindingList;
    /// <summary>
    /// Rectangle.Empty means no drag is armed; otherwise, moving the left button outside this box
    /// starts a drag.
    /// </summary>
    private Rectangle dragBoxFromMouseDown;
    /// <summary>
    /// The Parameter of the row pressed last, which is the payload of the next drag.
    /// </summary>
    private Parameter valueFromMouseDown;

    private DataGridViewTextBoxColumn bindingColumn;
    private DataGridViewComboBoxColumn typeColumn;

    /// <summary>
    /// The parameter's name when the edit began; it is null outside an edit, which turns off name
    /// validation.
    /// </summary>
    private string originalName;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterEditorControl"/> class.
    /// </summary>
    public ParameterEditorControl() {
      InitializeComponent();
      // Must run before Parameters is set, because the Show* properties and the binding depend on
      // typeColumn, bindingColumn and the fixed column order.
      LoadColumns();

      // Starts with an empty list so add and unique-name generation have a list to work on before
      // a caller sets one.
      this.Parameters = new ParameterList();
    }

    /// <summary>
    /// Gets or sets the binding interpreter used as the source of all parameter binding serialization.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IParameterBindingInterpreter BindingInterpreter { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the editor should show the targets that are bound to a specific parameter.
    /// </summary>
    public bool ShowBindingColumn {
      get {
        return bindingColumn.Visible;
      }
      set {
        bindingColumn.Visible = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the editor should show the parameter type column.
    /// </summary>
    public bool ShowTypeColumn {
      get {
        return typeColumn.Visible;
      }
      set {
        typeColumn.Visible = value;
      }
    }

    /// <summary>
    /// Gets or sets the parameters being viewed and edited.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ParameterList Parameters {
      get {
        return bindingList;
      }
      set {
        bindingList = value;

        // A new BindingSource is made on each set, and the grid rebinds to the new list.
        BindingSource bindingSource = new BindingSource {
          DataSource = value
        };

        dataGridView.DataSource = bindingSource;
      }
    }

    /// <summary>
    /// Turns null into "NULL" and "" into "EMPTY" so the mismatch error text shows a visible word
    /// for these values.
    /// </summary>
    private static string FormatOldValue(string oldValue) {
      switch(oldValue) {
        case null:
          return "NULL";

        case "":
          return "EMPTY";

        default:
          return oldValue;
      }
    }

    /// <summary>
    /// Counts up from 1 and returns the first "Parameter N" not already taken, comparing
    /// case-sensitively; with "Parameter 1" and "Parameter 3" present, it returns "Parameter 2".
    /// </summary>
    private string GenerateUniqueName() {
      int i = 1;

      while(true) {
        string parameterName = string.Format("Parameter {0}", i);
        bool unique = bindingList.All(x => x.Name != parameterName);

        if(unique) {
          return parameterName;
        }

        i++;
      }
    }

    /// <summary>
    /// Maps each target to its friendly name and joins them with ", "; bindings ["a","b"] give
    /// "A-name, B-name", and no bindings give "". BindingInterpreter must be set.
    /// </summary>
    private string GetBindingTargetsText(IEnumerable<string> bindings) {
      string[] friendlyBindings = bindings
                                  .Select(x => BindingInterpreter.GetFriendlyName(Parameters.Name, x))
                                  .ToArray();
      string friendlyBindingsText = string.Join(", ", friendlyBindings);

      return friendlyBindingsText;
    }

    /// <summary>
    /// Returns null when there is no current row or the row is not bound to a Parameter.
    /// </summary>
    private Parameter GetCurrentParameter() {
      DataGridViewRow currentRow = dataGridView.CurrentRow;

      if(currentRow == null) {
        return null;
      }

      Parameter currentParameter = currentRow.DataBoundItem as Parameter;

      return currentParameter;
    }

    /// <summary>
    /// ToList takes a snapshot, so removing items from bindingList does not change the sequence
    /// being looped over in OnRemoveClicked.
    /// </summary>
    private IEnumerable<Parameter> GetSelectedParameters() {
      var parameters = dataGridView.SelectedRows
                       .Cast<DataGridViewRow>()
                       .Select(x => (Parameter)x.DataBoundItem)
                       .ToList();

      return parameters;
    }

    private void LoadColumns() {
      // Turned off so the grid shows only the four columns below rather than one for each bound
      // property.
      dataGridView.AutoGenerateColumns = false;

      // Name must stay at index 0, because OnCellValidating and SelectLastRow use column 0.
      dataGridView.Columns.Add(new DataGridViewTextBoxColumn {
        DataPropertyName = "Name",
        Name = "Name"
      });
      dataGridView.Columns.Add(new DataGridViewTextBoxColumn {
        DataPropertyName = "Value",
        Name = "Value"
      });
      typeColumn = new DataGridViewComboBoxColumn {
        DataSource = Enum.GetValues(typeof(ParameterType)),
        DataPropertyName = "Type",
        FlatStyle = FlatStyle.Flat,
        Name = "Type"
      };
      dataGridView.Columns.Add(typeColumn);
      bindingColumn = new DataGridViewTextBoxColumn {
        Name = "Binding",
        ReadOnly = true,
        Visible = false
      };
      dataGridView.Columns.Add(bindingColumn);
    }

    private void OnAddClicked(object sender, EventArgs args) {
      // Don't try to add new rows while editing an existing row...
      if(dataGridView.IsCurrentCellInEditMode) {
        return;
      }

      // A unique default name means the new row never fails the duplicate check.
      string parameterName = GenerateUniqueName();

      bindingList.Add(new Parameter(parameterName, string.Empty));

      // Puts the new row, expected to be the last visible row, straight into editing its Name
      // cell.
      SelectLastRow();
    }

    private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs args) {
      // The toolbar stays disabled for the whole edit so add and remove cannot change the list
      // mid-edit; OnCellEndEdit enables it again.
      toolStrip.Enabled = false;

      Parameter parameter = (Parameter)dataGridView.Rows[args.RowIndex].DataBoundItem;

      if(parameter == null) {
        return;
      }

      // The name is recorded whichever column is edited; only the Name column's validation reads
      // it.
      originalName = parameter.Name;
    }

    private void OnCellEndEdit(object sender, DataGridViewCellEventArgs args) {
      // Cleared first, so validation after the edit ends does nothing.
      originalName = null;
      toolStrip.Enabled = true;

      DataGridViewRow currentRow = dataGridView.Rows[args.RowIndex];

      Parameter parameter = (Parameter)currentRow.DataBoundItem;

      if(parameter == null) {
        return;
      }

      // A mismatched parameter gets an error on its Value cell built from the
      // ParameterMismatchError format and the formatted old value; otherwise any earlier error is
      // cleared.
      if(parameter.Mismatch) {
        string formattedOldValue = FormatOldValue(parameter.MismatchValue);

        currentRow.Cells["Value"].ErrorText = string.Format(Properties.Resources.ParameterMismatchError, formattedOldValue);
      }
      else {
        currentRow.Cells["Value"].ErrorText = null;
      }
    }

    private void OnCellMouseUp(object sender, DataGridViewCellMouseEventArgs args) {
      if(args.Button == MouseButtons.Right) {
        if(BindingInterpreter == null) {
          return;
        }

        // RowIndex is negative on the header row, so the menu opens only over data rows while the
        // binding column is shown.
        if(ShowBindingColumn && args.RowIndex >= 0) {
          contextMenuStrip.Show(Cursor.Position);
        }
      }
    }

    private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs args) {
      // Draws binding cells by hand: background first, then the joined friendly names, cut with an
      // ellipsis and centred vertically. Handled stops the default painting, and all other cells
      // paint normally.
      if(args.ColumnIndex == bindingColumn.Index && args.RowIndex >= 0 && BindingInterpreter != null) {
        args.PaintBackground(args.ClipBounds, true);

        Color foreColor = ForeColor;
        Color backColor = BackColor;

        // Selected cells use the system highlight colours; other cells use the control's own
        // colours, not the cell style.
        if((args.State & DataGridViewElementStates.Selected) == DataGridViewElementStates.Selected) {
          foreColor = SystemColors.HighlightText;
          backColor = SystemColors.Highlight;
        }

        Parameter parameter = dataGridView.Rows[args.RowIndex].DataBoundItem as Parameter;

        if(parameter != null) {
          ParameterBindingList bindings = parameter.Bindings;
          string bindingTargetsText = GetBindingTargetsText(bindings);

          TextRenderer.DrawText(args.Graphics, bindingTargetsText, Font, args.CellBounds, foreColor, backColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter);
        }

        args.Handled = true;
      }
      else {
        args.Paint(args.ClipBounds, DataGridViewPaintParts.All);
      }
    }

    private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs args) {
      // Only validate the name column (column index 0)...
      if(args.ColumnIndex > 0 || originalName == null) {
        return;
      }

      string proposedName = args.FormattedValue.ToString();

      // Keeping the same name passes, even though that name is already in the list.
      if(string.Equals(originalName, proposedName)) {
        return;
      }

      DataGridViewCell cell = dataGridView.Rows[args.RowIndex].Cells[args.ColumnIndex];

      // Rejects empty names and any name containing "::" or ";", so "a::b" is refused; Cancel
      // keeps the cell in edit mode.
      if(string.IsNullOrEmpty(proposedName) || proposedName.Contains("::") || proposedName.Contains(";")) {
        args.Cancel = true;

        cell.ErrorText = string.Format(Properties.Resources.ParameterNameInvalidErrorText);

        return;
      }

      // Exact, case-sensitive match, so "param" and "Param" can both exist.
      if(bindingList.Count(x => x.Name == proposedName) > 0) {
        args.Cancel = true;

        cell.ErrorText = string.Format(Properties.Resources.ParameterNameAlreadyExistsText);

        return;
      }

      cell.ErrorText = null;
    }

    private void OnClearBindingsClicked(object sender, EventArgs args) {
      Parameter parameter = GetCurrentParameter();

      if(parameter == null) {
        return;
      }

      // The binding column has no data property, so it is redrawn with Refresh after a change.
      parameter.Bindings.Clear();

      Refresh();
    }

    private void OnDragDrop(object sender, DragEventArgs args) {
      // The current row is the one OnDragOver last selected under the cursor.
      Parameter parameter = GetCurrentParameter();

      if(parameter == null) {
        return;
      }

      IBindableTarget[] targets = args.Data.GetData<IBindableTarget[]>();

      foreach(IBindableTarget target in targets) {
        parameter.Bindings.Add(target.Name);
      }

      Refresh();
    }

    private void OnDragEnter(object sender, DragEventArgs args) {
      // Other data types leave Effect unchanged, so the drop is not accepted.
      if(args.Data.GetDataPresent<IBindableTarget[]>()) {
        args.Effect = DragDropEffects.All;
      }
    }

    private void OnDragOver(object sender, DragEventArgs args) {
      if(args.Data.GetDataPresent<IBindableTarget[]>()) {
        // Drag coordinates are in screen space, so they are converted to grid coordinates before
        // the hit test.
        Point hitPoint = dataGridView.PointToClient(new Point(args.X, args.Y));
        DataGridView.HitTestInfo hitTestInfo = dataGridView.HitTest(hitPoint.X, hitPoint.Y);

        if(hitTestInfo.Type == DataGridViewHitTestType.Cell) {
          // Selecting the row and making it current makes OnDragDrop apply the drop to that row.
          dataGridView.ClearSelection();
          dataGridView.Rows[hitTestInfo.RowIndex].Selected = true;
          dataGridView.CurrentCell = dataGridView.Rows[hitTestInfo.RowIndex].Cells[hitTestInfo.ColumnIndex];

          args.Effect = DragDropEffects.All;
        }
        else {
          args.Effect = DragDropEffects.None;
        }
      }
    }

    private void OnEditBindingListClicked(object sender, EventArgs args) {
      Parameter parameter = GetCurrentParameter();

      if(parameter == null) {
        return;
      }

      // BindingInterpreter and ParameterList are set before TargetList because that setter uses
      // both to build friendly names; bindings are replaced only when the user clicks OK.
      using(ParameterBindingTargetForm bindingTargetForm = new ParameterBindingTargetForm()) {
        bindingTargetForm.BindingInterpreter = BindingInterpreter;
        bindingTargetForm.ParameterList = parameter.ParameterList;
        bindingTargetForm.TargetList = parameter.Bindings;

        DialogResult result = bindingTargetForm.ShowDialog(this);

        if(result == DialogResult.OK) {
          parameter.Bindings = bindingTargetForm.SelectedTargetList;
        }
      }
    }

    private void OnMouseDown(object sender, MouseEventArgs args) {
      DataGridView.HitTestInfo hitTestInfo = dataGridView.HitTest(args.X, args.Y);

      // Presses outside a cell, such as on a header, clear the drag box, so no drag starts.
      if(hitTestInfo.RowIndex != -1 && hitTestInfo.ColumnIndex != -1) {
        valueFromMouseDown = dataGridView.Rows[hitTestInfo.RowIndex].DataBoundItem as Parameter;

        if(valueFromMouseDown == null) {
          dragBoxFromMouseDown = Rectangle.Empty;
          return;
        }

        Size dragSize = SystemInformation.DragSize;
        Point dragOffset = new Point(dragSize.Width / 2, dragSize.Height / 2);

        // The box is DragSize centred on the press point; with a 4x4 DragSize and a press at
        // (100,50), it covers (98,48) to (102,52).
        dragBoxFromMouseDown = new Rectangle(new Point(args.X - dragOffset.X, args.Y - dragOffset.Y), dragSize);
      }
      else {
        dragBoxFromMouseDown = Rectangle.Empty;
      }
    }

    private void OnMouseMove(object sender, MouseEventArgs args) {
      if((args.Button & MouseButtons.Left) == MouseButtons.Left && dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(args.X, args.Y)) {
        // Offers the pressed Parameter as a copy; DoDragDrop does not return until the drag ends.
        dataGridView.DoDragDrop(valueFromMouseDown, DragDropEffects.Copy);
      }
    }

    private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs args) {
      if(args.Action == DragAction.Drop) {
        // Waits 250 ms on a worker thread, then uses Invoke to run the grid refresh on the UI
        // thread, so the repaint happens after the drop.
        Task.Factory.StartNew(() => {
          Thread.Sleep(250);

          Invoke(new Action(dataGridView.Refresh));
        });
      }
    }

    private void OnRemoveClicked(object sender, EventArgs args) {
      // Because MultiSelect is off, at most one parameter is removed.
      IEnumerable<Parameter> selectedParameters = GetSelectedParameters();

      foreach(Parameter parameter in selectedParameters) {
        bindingList.Remove(parameter);
      }
    }

    private void SelectLastRow() {
      dataGridView.ClearSelection();

      // Holds a valid index here because OnAddClicked has just added a row.
      int index = dataGridView.Rows.GetLastRow(DataGridViewElementStates.Visible);

      dataGridView.Rows[index].Selected = true;
      dataGridView.FirstDisplayedScrollingRowIndex = index;
      dataGridView.CurrentCell = dataGridView.Rows[index].Cells[0];
      // True selects the whole generated name so typing replaces it.
      dataGridView.BeginEdit(true);
    }
  }
}
