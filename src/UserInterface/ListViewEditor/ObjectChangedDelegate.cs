/*
 * Callback signature that passes a changed object and the name of its property.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ListViewEditor
{
  public delegate void ObjectChangedDelegate(object obj, string property);
}
