/*
 * Named group of settings with an icon, exposed as an enumerable list.
 */
using System.Collections.Generic;
using System.Drawing;
namespace Renlerix.Enterprise.Infrastructure.Settings
{
  public interface ISettingsList
  {
    string Name { get; }
    Icon Icon { get; }
    IEnumerable<ISettings> List { get; }
  }
}
