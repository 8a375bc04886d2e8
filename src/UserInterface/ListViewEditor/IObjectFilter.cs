/*
 * Predicate over objects: AllowObject returns whether a given object passes.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
  public interface IObjectFilter
  {
    bool AllowObject(object value);
  }
}
