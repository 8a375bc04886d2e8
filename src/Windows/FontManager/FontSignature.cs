using System.Runtime.InteropServices;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  internal struct FontSignature
  {
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=1)]
    public long[] fsCsb;
    [MarshalAs(UnmanagedType.ByValArray,SizeConst=1)]
    public int[] fsUsb;
  }
}
