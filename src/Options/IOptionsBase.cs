/*
 * Adds a change event and a display name to the options contract.
 */
namespace Renlerix.Enterprise.Infrastructure.Options
{
  public interface IOptionsBase : IOptions
  {
    event OptionChangedEvent OptionChanged;
    string DisplayName { get; }
  }
}
