/*
 * Managed copy of the native extended logical-font record: a LogFont followed by the full name,
 * style and script, stored inline as strings of 64, 32 and 32 characters.
 */
using System.Runtime.InteropServices;
namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  [StructLayout(LayoutKind.Sequential,  CharSet= CharSet.Auto)]
  internal struct EnumLogFontEx
  {
    internal LogFont elfLogFont;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=64)]
    internal string elfFullName;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)]
    internal string elfStyle;
    [MarshalAs(UnmanagedType.ByValTStr,SizeConst=32)]
    internal string elfScript;
  }
}
