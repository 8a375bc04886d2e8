/*
 * Flags byte that joins a pitch in the low bits (0 to 2) with a family in the high nibble (16 to
 * 80), so FF_SWISS | VARIABLE_PITCH gives 34.
 */
using System;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  [Flags()]
  internal enum FontPitchAndFamily : byte
  {
    DEFAULT_PITCH = 0,
    FIXED_PITCH = 1,
    VARIABLE_PITCH = 2,
    FF_DONTCARE = 0,
    FF_ROMAN = 16, /*0x10*/
    FF_SWISS = 32, /*0x20*/
    FF_MODERN = 48, /*0x30*/
    FF_SCRIPT = 64, /*0x40*/
    FF_DECORATIVE = 80, /*0x50*/
  }
}
