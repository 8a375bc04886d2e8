/*
 * Consecutive byte codes 0 to 6 that select the rendering-quality field of a logical font.
 */
namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  internal enum FontQuality : byte
  {
    DEFAULT_QUALITY = 0,
    DRAFT_QUALITY = 1,
    PROOF_QUALITY = 2,
    NONANTIALIASED_QUALITY = 3,
    ANTIALIASED_QUALITY = 4,
    CLEARTYPE_QUALITY = 5,
    CLEARTYPE_NATURAL_QUALITY = 6,
  }
}
