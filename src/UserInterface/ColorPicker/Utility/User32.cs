/*
 * Win32 imports for getting and releasing window device contexts and for showing windows, exposed
 * as static methods.
 */
namespace Renlerix.Enterprise.Infrastructure.UserInterface.ColorPicker.Utility {
	using System;
	using System.Runtime.InteropServices;

	public class User32 {
		/// <summary>
		/// The private constructor keeps this import holder from being instantiated.
		/// </summary>
		private User32() {
		}

		#region Public Methods
		[DllImport("User32.dll", SetLastError = true)]
		private static extern bool StretchBlt(IntPtr destDC, int dX, int dY, int dWidth, int dHeight, IntPtr sourceDC, int sX, int sY, int sWidth, int sHeight, int opCode);

		/// <summary>
		/// A DC from GetDC or GetWindowDC must go back through ReleaseDC with the same window
		/// handle.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)] public static extern IntPtr GetDC(IntPtr windowHandle);
		[DllImport("user32.dll", SetLastError = true)] public static extern IntPtr GetWindowDC(IntPtr windowHandle);
		[DllImport("user32.dll", SetLastError = true)] public static extern int ReleaseDC(IntPtr windowHandle, IntPtr dc);
		[DllImport("user32.dll", SetLastError = true)] public static extern bool ShowWindow(IntPtr handle, int message);
		#endregion
	}
}
