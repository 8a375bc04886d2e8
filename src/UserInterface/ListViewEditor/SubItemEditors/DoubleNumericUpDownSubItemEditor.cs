/*
 * A numeric sub-item editor whose Value is a double: reading it converts the NumericUpDown's
 * decimal to double, and writing it parses the input as a decimal and clamps it to the control's
 * range.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor.SubItemEditors
{
    using System;

    public class DoubleNumericUpDownSubItemEditor : NumericUpDownSubItemEditor
    {
        public DoubleNumericUpDownSubItemEditor(ColumnProperty property)
            : base(property)
        {
        }

        public override object Value
        {
            get
            {
                return Convert.ToDouble(numericUpDown.Value);
            }
            set
            {
                decimal decimalValue;
                // Parses the object's string form with the current culture. A null value throws
                // when ToString is called on it.
                if (Decimal.TryParse(value.ToString(), out decimalValue))
                {
                    // Out-of-range values are clamped. Example with Minimum 0 and Maximum 10: 12.5
                    // becomes 10, -3 becomes 0, and 4.2 stays 4.2.
                    if (decimalValue < numericUpDown.Minimum)
                    {
                        numericUpDown.Value = numericUpDown.Minimum;
                    }
                    else if (decimalValue > numericUpDown.Maximum)
                    {
                        numericUpDown.Value = numericUpDown.Maximum;
                    }
                    else
                    {
                        numericUpDown.Value = decimalValue;
                    }
                }
                else
                {
                    // Text that cannot be parsed falls back to Minimum; for example, "abc" gives 0
                    // in the range above.
                    numericUpDown.Value = numericUpDown.Minimum;
                }
            }
        }
    }
}
