namespace Renlerix.Enterprise.Infrastructure.Windows {
	using System;
	using System.Drawing;
	using System.Runtime.InteropServices;
	public class User32 {
		#region Helper Structures
		public struct Rect {
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;
			public Rect(Rectangle r) {
				this.Left = r.Left;
				this.Top = r.Top;
				this.Bottom = r.Bottom;
				this.Right = r.Right;
			}
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BlendFunction {
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		#endregion

		#region User32.dll API
		[DllImport("User32.dll")]
		public static extern Int32 DestroyIcon(IntPtr hIcon);
		[DllImport("User32.dll")]
		public static extern Int32 SendMessage(IntPtr handle, int msg, int wParam, int lParam);
		[DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, Int32 wMsg, bool wParam, Int32 lParam);
		[DllImport("user32.dll")]
		public static extern int SendMessage(int hWnd, uint wMsg, int wParam, int lParam);
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern IntPtr GetDC(IntPtr windowHandle);
		[DllImport("user32.dll", ExactSpelling = true)]
		public static extern int ReleaseDC(IntPtr windowHandle, IntPtr deviceContextHandle);
		[DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
		public static extern bool UpdateLayeredWindow(IntPtr windowHandle, IntPtr screenHandle, ref Point position, ref Size size, IntPtr surfaceHandle, ref Point source, Int32 colorKey, ref BlendFunction blendFunction, Int32 flags);
		[DllImport("user32", CharSet = CharSet.Unicode)]
		public static extern int DrawText(IntPtr hdc,
										  String lpStr,
										  int nCount,
										  ref Rect lpRect,
										  int wFormat
		);
		/// <summary>
		/// The AnimateWindow function enables you to produce special effects when showing or hiding windows.
		/// </summary>
		/// <param name="handle">A handle to the window to animate. The calling thread must own the window being animated. </param>
		/// <param name="msec">The time it takes to play the animation, in msec.</param>
		/// <param name="flags">The animation type.</param>
		/// <returns>Returns true if succeeded.</returns>
		/// <remarks>
		/// This function is supported on Windows Vista in the following
		/// scenarios only:
		/// 
		/// - At most two top-level windows can be animated concurrently.
		/// - Windows cannot be animated if any of their child windows
		///   are animating.
		/// - For top-level windows, calling AnimateWindow with AW_ACTIVATE
		///   has the same effect as calling ShowWindow with SW_SHOW (and
		///   no animation is applied).
		/// - Calling AnimateWindow with AW_ACTIVATE | AW_CENTER does not apply
		///   the AW_CENTER flag for top-level windows.
		/// - Widows cannot be flipped (the AW_HOR_* | AW_VER_NEGATIVE
		///   combination is not valid).
		/// - Widows cannot be cliped both horizontally and vertically
		///   (the AW_HOR_* | AW_VER_* combination is not valid) although
		///   it may work for some windows.
		/// - Scaling and blending do not work with visual styles on
		///   controls contained in the window.
		/// 
		/// See http://msdn2.microsoft.com/en-us/library/ms896900.aspx
		/// for detailed information.
		/// </remarks>
		[DllImport("user32.dll")]
		public static extern bool AnimateWindow(
			IntPtr handle, //A handle to the window to animate. The calling thread must own the window being animated. 
			int msec, //The time it takes to play the animation, in msec.
			int flags //The animation type. This parameter can be one or more of the following values. 
		);
		/// <summary>
		/// Draws formatted text in the specified rectangle.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		public static extern Int32 DrawText(
				   IntPtr hDC,
				   String lpchText,
				   Int32 nCount,
				   ref Rect lpRect,
			uint uFormat);
		#endregion

		#region Constants
		// SourceConstantAlpha: Specifies an alpha transparency value to be used on the entire source bitmap. The SourceConstantAlpha value is combined with any per-pixel alpha values in the source bitmap. If you set SourceConstantAlpha to 0, it is assumed that your image is transparent. Set the SourceConstantAlpha value to 255 (opaque) when you only want to use per-pixel alpha values.
		// AlphaFormat

		// Per-pixel alpha values: The source and destination alpha values are combined to determine how much blending occurs between the bitmaps. The alpha value for each pixel in the source bitmap can range from fully transparent to fully opaque. A value of 0 causes the pixel to be fully transparent, while a value of 255 causes the pixel to be fully opaque. Partially transparent values fall in the range between 0 and 255. The constant value AC_SRC_ALPHA is used to indicate per-pixel alpha values.

		// Constant alpha value: The blending function uses a constant value; the source or destination alpha value is ignored. For example, if the function is to perform a 50 percent blend, calculate a constant alpha value of 0.5. The constant value AC_SRC_OVER specifies a constant alpha value.

		public const int AlphaChannelSourceOverFlag = 0;
		public const int AlphaChannelSourceAlphaFlag = 1;
		public const int UpdateLayeredWindowAlphaFlag = 2;
		#endregion

		#region Helper Wrappers

		public static int GetColorRef(Color color) {
			return (color.R + (color.G << 8) + (color.B << 16));
		}


		internal static int DrawText(IntPtr hDC, string text, Rectangle bounds, uint format) {
			Rect boundRect = new Rect(bounds);

			return DrawText(hDC, text, text.Length, ref boundRect, format);
		}

		public static void DrawText(System.Drawing.IDeviceContext hdc, string text, string font, int size,
									 System.Drawing.Rectangle bounds, Color foreColor, Color backColor) {
			DrawText(hdc, text, font, size, bounds, foreColor, backColor, 260);
		}

		public static void DrawText(System.Drawing.IDeviceContext hdc, string text, string font, int size,
									 System.Drawing.Rectangle bounds, Color foreColor, Color backColor, int format) {
			IntPtr hdcPtr = hdc.GetHdc();
			IntPtr fontHandle = Gdi32.CreateFont(size, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 4, 0, font);
			try {
				IntPtr oldFont = Gdi32.SelectObject(hdcPtr, fontHandle);
				Gdi32.SetBkMode(hdcPtr, 2);
				Gdi32.SetBkColor(hdcPtr, GetColorRef(backColor));
				Gdi32.SetTextColor(hdcPtr, GetColorRef(foreColor));
				DrawText(hdcPtr, text, bounds, (uint)format);
				Gdi32.SelectObject(hdcPtr, oldFont);
			} finally {
				Gdi32.DeleteObject(fontHandle);
				hdc.ReleaseHdc();
			}
		}
		#endregion
	}
}
