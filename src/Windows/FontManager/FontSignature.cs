/*
 * Native signature record marshaled as inline int arrays of fixed length: four elements for fsUsb
 * and two for fsCsb.
 */
using System.Runtime.InteropServices;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  internal struct FontSignature
  {
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
    public int[] fsUsb;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=2)]
    public int[] fsCsb;
  }
}
