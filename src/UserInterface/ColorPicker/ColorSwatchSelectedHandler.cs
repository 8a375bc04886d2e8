/*
 * Event signature for a swatch selection that carries ColorSelectedEventArgs.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker
{
  internal delegate void ColorSwatchSelectedHandler(object sender, ColorSelectedEventArgs e);
}
