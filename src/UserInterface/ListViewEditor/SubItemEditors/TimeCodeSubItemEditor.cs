/*
 * Edits time code cells of a list view in place with a TimeCodeEditor control, which is placed
 * over the cell and reports its changes to the base editor.
 */
using System.Windows.Forms;
using Renlerix.Enterprise.Infrastructure.TimeCode;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public class TimeCodeSubItemEditor : SubItemEditor
    {
        private readonly TimeCodeEditor editor;

        public TimeCodeSubItemEditor(ColumnProperty property)
            : base(property)
        {
            editor = new TimeCodeEditor();
            // Subscribed before InitializeControl, so every TimeCode change is forwarded to
            // OnValueChanged.
            editor.TimeCodeChanged += OnValueChanged;
            InitializeControl(editor);
        }

        public override object Value
        {
            get { return editor.TimeCode; }
            // The assigned value must be a TimeCode. The qualified name is needed because TimeCode
            // is also the enclosing namespace name.
            set { editor.TimeCode = (TimeCode.TimeCode) value; }
        }

        protected override int GetHeight(ListViewItem.ListViewSubItem subItem)
        {
            // Uses the control's own height, not the cell's. The control starts one pixel right of
            // and one pixel above the cell and spans the full column width.
            return editor.Height;
        }

        protected override int GetLeft(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Left + 1;
        }

        protected override int GetTop(ListViewItem.ListViewSubItem subItem)
        {
            return subItem.Bounds.Top - 1;
        }

        protected override int GetWidth(ListViewItem.ListViewSubItem subItem)
        {
            return Column.Width;
        }
    }
}
