/*
 * Generic contract for editing an object of type T, with a name, an image and a validation check.
 */
using System.Drawing;
using System.Windows.Forms;
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ObjectEditor
{
  public interface IObjectEditor<T>
  {
    string ObjectName { get; }
    Image ObjectImage { get; }
    T Object { get; set; }
    bool ValidateObject();
  }
}
