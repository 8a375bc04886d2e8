/*
 * Minimal settings contract that exposes only a name for the settings object.
 */
namespace Renlerix.Enterprise.Infrastructure.Settings
{
  public interface ISettings
  {
    string Name { get; }
  }
}
