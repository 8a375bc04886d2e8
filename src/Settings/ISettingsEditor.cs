/*
 * Contract for an editor that holds a settings object and a visibility flag.
 */
namespace Renlerix.Enterprise.Infrastructure.Settings
{
  public interface ISettingsEditor
  {
    ISettings Settings { get; set; }
    bool Visible { set; get; }
  }
}
