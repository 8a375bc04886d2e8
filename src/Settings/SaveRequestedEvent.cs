/*
 * Callback signature that receives the settings object for which saving was requested.
 */
namespace Renlerix.Enterprise.Infrastructure.Settings
{
  public delegate void SaveRequestedEvent(SettingsBase settings);
}
