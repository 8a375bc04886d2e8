/*
 * Byte values for the font clipping-precision field: values 0 to 2 fit under CLIP_MASK (15), and
 * the rest are single bits from 16 to 128.
 */
namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  internal enum FontClipPrecision : byte
  {
    CLIP_DEFAULT_PRECIS = 0,
    CLIP_CHARACTER_PRECIS = 1,
    CLIP_STROKE_PRECIS = 2,
    CLIP_MASK = 15, /*0x0F*/
    CLIP_LH_ANGLES = 16, /*0x10*/
    CLIP_TT_ALWAYS = 32, /*0x20*/
    CLIP_DFA_DISABLE = 64, /*0x40*/
    CLIP_EMBEDDED = 128, /*0x80*/
  }
}
