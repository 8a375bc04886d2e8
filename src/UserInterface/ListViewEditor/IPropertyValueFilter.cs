/*
 * Supplies an array of values for a column property, given an object value.
 */
using System;
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
  public interface IPropertyValueFilter
  {
    Array GetValues(ColumnProperty property, object value);
  }
}
