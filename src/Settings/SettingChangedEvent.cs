/*
 * Callback signature that receives the key of a setting that changed.
 */
namespace Renlerix.Enterprise.Infrastructure.Settings
{
  public delegate void SettingChangedEvent(string setting);
}
