namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
  public enum FontCharSet : byte
  {
    ANSI_CHARSET = 0,
    DEFAULT_CHARSET = 1,
    SYMBOL_CHARSET = 2,
    SHIFTJIS_CHARSET = 128 /*0x80*/,
    HANGEUL_CHARSET = 129, /*0x81*/
    HANGUL_CHARSET = HANGEUL_CHARSET, /*0x81*/
    GB2312_CHARSET = 134, /*0x86*/
    CHINESEBIG5_CHARSET = 136, /*0x88*/
    OEM_CHARSET = 255, /*0xFF*/
    JOHAB_CHARSET = 130, /*0x82*/
    HEBREW_CHARSET = 177, /*0xB1*/
    ARABIC_CHARSET = 178, /*0xB2*/
    GREEK_CHARSET = 161, /*0xA1*/
    TURKISH_CHARSET = 162, /*0xA2*/
    VIETNAMESE_CHARSET = 163, /*0xA3*/
    THAI_CHARSET = 222, /*0xDE*/
    EASTEUROPE_CHARSET = 238, /*0xEE*/
    RUSSIAN_CHARSET = 204, /*0xCC*/
    MAC_CHARSET = 77, /*0x4D*/
    BALTIC_CHARSET = 186, /*0xBA*/
  }
}
