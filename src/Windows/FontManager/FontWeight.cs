namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  internal enum FontWeight
  {
    FW_DONTCARE = 0,
    FW_THIN = 100, /*0x00000064*/
    FW_EXTRALIGHT = 200, /*0x000000C8*/
    FW_LIGHT = 300, /*0x0000012C*/
    FW_NORMAL = 400, /*0x00000190*/
    FW_MEDIUM = 500, /*0x000001F4*/
    FW_SEMIBOLD = 600, /*0x00000258*/
    FW_BOLD = 700, /*0x000002BC*/
    FW_EXTRABOLD = 800, /*0x00000320*/
    FW_HEAVY = 900, /*0x00000384*/
  }
}
