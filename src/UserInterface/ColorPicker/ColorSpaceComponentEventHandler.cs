/*
 * Event signature that passes the color space component that raised the event.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker
{
  internal delegate void ColorSpaceComponentEventHandler(ColorSpaceComponent sender, System.EventArgs e);
}
