/*
 * Predicate over column properties: AllowProperty returns whether a property passes.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
  public interface IPropertyFilter
  {
    bool AllowProperty(ColumnProperty property);
  }
}
