/*
 * Units a color component can be shown in: degrees, percentage or plain value.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker
{
  internal enum ComponentUnit
  {
    Degree,
    Percentage,
    Value,
  }
}
