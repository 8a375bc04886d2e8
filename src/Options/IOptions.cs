/*
 * Contract for an options page that exposes its name, image and editor type.
 */
using System.Drawing;
using Renlerix.Enterprise.Infrastructure.Animation;
namespace Renlerix.Enterprise.Infrastructure.Options
{
  public interface IOptions
  {
    string Name { get; }
    Image Image { get; }
    System.Type EditorType { get; }
  }
}
