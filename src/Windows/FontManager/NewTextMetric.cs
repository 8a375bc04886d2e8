/*
 * Lays out the Win32 NEWTEXTMETRIC structure for marshalling font metrics. Sequential layout keeps
 * the declared order, so each field's position and size must match the native structure.
 */
using System.Runtime.InteropServices;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
	/// <summary>
	/// The Win32 NEWTEXTMETRIC structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct NewTextMetric
	{
		internal int tmHeight;
		internal int tmAscent;
		internal int tmDescent;
		internal int tmInternalLeading;
		internal int tmExternalLeading;
		internal int tmAveCharWidth;
		internal int tmMaxCharWidth;
		internal int tmWeight;
		internal int tmOverhang;
		internal int tmDigitizedAspectX;
		internal int tmDigitizedAspectY;
		/// <summary>
		/// With CharSet.Auto these char fields marshal as two-byte characters on Unicode Windows.
		/// </summary>
		internal char tmFirstChar;
		internal char tmLastChar;
		internal char tmDefaultChar;
		internal char tmBreakChar;
		internal byte tmItalic;
		internal byte tmUnderlined;
		internal byte tmStruckOut;
		internal byte tmPitchAndFamily;
		internal byte tmCharSet;
		internal uint ntmFlags;
		internal uint ntmSizeEM;
		internal uint ntmCellHeight;
		internal uint ntmAvgWidth;
	}
}
