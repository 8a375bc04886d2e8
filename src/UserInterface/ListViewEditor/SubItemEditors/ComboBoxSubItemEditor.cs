/*
 * Edits an enum cell in a combo box that lists the enum's values, or the values that the
 * property's value filter allows for its FilterContext. The list is refilled each time the editor
 * moves to a row, without raising a value change.
 */
using System;
using System.Windows.Forms;

namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    public class ComboBoxSubItemEditor : SubItemEditor
    {
        protected ComboBox comboBox;
        private IPropertyValueFilter filter;

        public ComboBoxSubItemEditor(ColumnProperty property)
            : base(property)
        {
            comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            comboBox.SelectedIndexChanged += OnValueChanged;
            InitializeControl(comboBox);
            LoadValues();
        }

        public IPropertyValueFilter Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                LoadValues();
            }
        }

        public override object Value
        {
            get { return comboBox.SelectedItem; }
            set { comboBox.SelectedItem = value; }
        }

        public override void UpdateEditor(ListViewItem item)
        {
            LoadValues();
            base.UpdateEditor(item);
        }

        private void LoadValues()
        {
            Array values = filter != null
                ? filter.GetValues(property, property.FilterContext)
                : Enum.GetValues(property.PropertyType);

            updatingEditor = true;
            comboBox.Items.Clear();
            foreach (object value in values)
            {
                comboBox.Items.Add(value);
            }
            updatingEditor = false;
        }
    }
}
