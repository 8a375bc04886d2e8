/*
 * Callback signature that receives the key of an option that changed.
 */
namespace Renlerix.Enterprise.Infrastructure.Options
{
  public delegate void OptionChangedEvent(string option);
}
