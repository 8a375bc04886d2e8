/*
 * Managed mirror of the Win32 LOGFONT structure for font interop, laid out field by field in
 * native order and initialised to default values so only the needed fields have to be set.
 */
namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager {
	using System.Runtime.InteropServices;

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	internal class LogFont {
		internal int lfHeight;
		internal int lfWidth;
		internal int lfEscapement;
		internal int lfOrientation;
		internal FontWeight lfWeight;
		/// <summary>
		/// U1 marshals each flag as a single byte, matching the native BYTE fields.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		internal bool lfItalic;
		[MarshalAs(UnmanagedType.U1)]
		internal bool lfUnderline;
		[MarshalAs(UnmanagedType.U1)]
		internal bool lfStrikeOut;
		/// <summary>
		/// The layout relies on each enum's underlying size matching its native field.
		/// </summary>
		internal FontCharSet lfCharSet;
		internal FontPrecision lfOutPrecision;
		internal FontClipPrecision lfClipPrecision;
		internal FontQuality lfQuality;
		internal FontPitchAndFamily lfPitchAndFamily;
		/// <summary>
		/// The face name is an inline 32-character buffer, and longer names are truncated when
		/// marshalled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		internal string lfFaceName;

		/// <summary>
		///     Initializes a new instance of the <see cref="LogFont"/> class.
		/// </summary>
		internal LogFont() {
			lfHeight = 0;
			lfWidth = 0;
			lfEscapement = 0;
			lfOrientation = 0;
			lfWeight = FontWeight.FW_DONTCARE;
			lfItalic = false;
			lfUnderline = false;
			lfStrikeOut = false;
			lfCharSet = FontCharSet.DEFAULT_CHARSET;
			lfOutPrecision = FontPrecision.OUT_DEFAULT_PRECIS;
			lfClipPrecision = FontClipPrecision.CLIP_DEFAULT_PRECIS;
			lfQuality = FontQuality.DEFAULT_QUALITY;
			lfPitchAndFamily = FontPitchAndFamily.DEFAULT_PITCH;
			lfFaceName = "";
		}
	}
}
