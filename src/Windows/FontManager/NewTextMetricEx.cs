/*
 * Pairs text metrics with a font signature in a sequential, 4-byte-packed layout for native
 * interop, so field order matters.
 */
using System.Runtime.InteropServices;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto, Pack=4)]
	internal struct NewTextMetricEx
	{
		public NewTextMetric ntmTm;
		public FontSignature ntmFontSig;
	}
}
