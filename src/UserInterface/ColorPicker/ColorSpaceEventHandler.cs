/*
 * Event signature that passes the color space that raised the event, plus its arguments.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker
{
  internal delegate void ColorSpaceEventHandler(ColorSpace sender, System.EventArgs e);
}
