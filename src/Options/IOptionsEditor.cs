/*
 * Contract for an editor that holds an options object and a visibility flag.
 */
namespace Renlerix.Enterprise.Infrastructure.Options
{
  public interface IOptionsEditor
  {
    IOptions Options { get; set; }
    bool Visible { set; get; }
  }
}
