/*
 * Declares kernel32 imports: WriteProfileString, which FontInstaller calls to list an installed
 * font, and GetTickCount64.
 */
using System.Runtime.InteropServices;

namespace Renlerix.Enterprise.Infrastructure.Windows
{
	/// <summary>
	/// Implemenation of Kernel32.dll Windows API.
	/// </summary>
	public class Kernel32
	{
		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern int WriteProfileString(
	string lpszSection,
	string lpszKeyName,
	string lpszString);

		[DllImport("kernel32")]
		public static extern ulong GetTickCount64();
	}
}
