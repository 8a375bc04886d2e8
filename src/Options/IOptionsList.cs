/*
 * Named group of options items with an icon, exposed as an enumerable.
 */
using System.Collections.Generic;
using System.Drawing;
namespace Renlerix.Enterprise.Infrastructure.Options
{
  public interface IOptionsList
  {
    string Name { get; }
    Icon Icon { get; }
    IEnumerable<IOptions> List { get; }
  }
}
