/*
 * Declares the gdi32 imports that the font installers and User32.DrawText call.
 */
using System;
using System.Runtime.InteropServices;

namespace Renlerix.Enterprise.Infrastructure.Windows
{
	/// <summary>
	/// Implemenation of Gdi32.dll Windows API.
	/// </summary>
	public class Gdi32
	{
		/// <summary>
		/// Returns the number of fonts added from the file, or zero when none could be added.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern int AddFontResource(string lpszFilename);

		/// <summary>
		/// The returned HFONT handle must be freed with DeleteObject once it is no longer selected
		/// into a device context.
		/// </summary>
		[DllImport("gdi32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr CreateFont(int nHeight, int nWidth, int nEscapement, int nOrientation, int fnWeight,
			uint fdwItalic, uint fdwUnderline, uint fdwStrikeOut, uint fdwCharSet, uint fdwOutputPrecision,
			uint fdwClipPrecision, uint fdwQuality, uint fdwPitchAndFamily, string lpszFace);

		/// <summary>
		/// Returns the object that was selected before, which should be selected back before the
		/// new object is deleted.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(IntPtr hdc, int iBkMode);

		/// <summary>
		/// crColor is a COLORREF packed as 0x00BBGGRR, not a .NET ARGB value.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern int SetBkColor(IntPtr hdc, int crColor);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(IntPtr hdc, int crColor);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);
	}
}
