/*
 * Keeps a sorted, process-wide catalogue of the system's fonts, each paired with its font file,
 * and installs new font files into the Windows Fonts folder. The static constructor builds it
 * through RefreshFonts, which first maps font names to file paths from the registry Fonts key. It
 * then asks GDI to enumerate font families and GDI+ for installed families, attaching a file to
 * each name found in that map. The map is cleared once the catalogue is built, so later
 * single-font lookups rely on the entries InstallFont adds. Subscribers learn of changes through
 * static events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Renlerix.Enterprise.Infrastructure.Extensions;

using Microsoft.Win32;

namespace Renlerix.Enterprise.Infrastructure.Windows.FontManager
{
    public static class FontManager
    {
        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE whose value names are font names with a type
        /// suffix and whose data are font file names.
        /// </summary>
        private const string FontsKeyLocation = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";
        public static readonly string WindowsFontDirectory = null;

        private static readonly IDictionary<string, string> FolderFontFilenames = null;
        /// <summary>
        /// Maps font names to full file paths; filled from the registry and by InstallFont, and
        /// cleared at the end of each refresh.
        /// </summary>
        private static readonly IDictionary<string, string> fontFiles = null;
        /// <summary>
        /// Catalogue keyed by face name and sorted with the default string comparer, so FontNames
        /// and Fonts come back in key order.
        /// </summary>
        private static readonly SortedDictionary<string, FontData> fonts = null;

        static FontManager()
        {
            // The Fonts folder is taken as a sibling of the system folder, found through that
            // folder's parent.
            var directory = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System));
            WindowsFontDirectory = Path.Combine(directory.FullName, "Fonts");
            fontFiles = new Dictionary<string, string>();
            FolderFontFilenames = new Dictionary<string, string>();
            fonts = new SortedDictionary<string, FontData>();
            // Runs last because it fills the dictionaries created just above.
            RefreshFonts();
        }

        /// <summary>
        /// Occurs when a font is successfully added.
        /// </summary>
        public static event Action<FontData> FontAdded = null;

        /// <summary>
        /// Occurs when a font (but not necessarily its underlying file name) is reset (added yet already existed).
        /// </summary>
        public static event Action<FontData> FontReset = null;

        /// <summary>
        /// Occurs when the list of fonts is refreshed.
        /// </summary>
        public static event Action FontsRefreshed = null;

        public static List<string> FontNames
        {
            get
            {
                // Returns a new list on each call; with IgnoreVerticalFonts set, entries flagged
                // vertical are left out.
                return IgnoreVerticalFonts
                    ? fonts.Values.Where(i => !i.IsVerticalFont).Select(i => i.Name).ToList()
                    : fonts.Values.Select(i => i.Name).ToList();
            }
        }

        public static List<FontData> Fonts
        {
            get { return IgnoreVerticalFonts ? fonts.Values.Where(i => !i.IsVerticalFont).ToList() : fonts.Values.ToList(); }
        }

        public static bool IgnoreVerticalFonts { get; set; }

        public static string GetFilename(string fontName)
        {
            // Linear search on Name rather than the key; an unknown font gives an empty string,
            // not null.
            var data = fonts.Values.FirstOrDefault(item => item.Name == fontName);
            return data != null ? data.FileName : string.Empty;
        }

        /// <summary>
        /// Gets an actual font object representing a font within the library. If the font name cannot be found then
        /// this method returns null.
        /// </summary>
        public static Font GetFont(string name)
        {
            var font = GetFontData(name);
            return font != null ? font.Font : null;
        }

        public static FontData GetFontData(string name)
        {
            FontData font = null;
            // SortedDictionary rejects a null key, so a null name throws instead of returning
            // null.
            return fonts.TryGetValue(name, out font) ? font : null;
        }

        /// <summary>
        /// Installs the specified font file into the Windows Fonts directory and registers it with the system.
        /// This method will return true if the font install process was successful. It will also return
        /// true if the specified font is already installed. This method will return false if no font was
        /// found in the specified file or if the font file could not be copied or registered.
        /// </summary>
        public static bool InstallFont(string filename, bool overwrite)
        {
            try
            {
                // A file with no readable font families is treated as no font, so nothing is
                // copied.
                var names = FetchFontNames(filename);
                if (names.Count == 0)
                {
                    return false;
                }
                var file = Path.GetFileName(filename);
                var windowsFontFilename = GetWindowsFontFilename(file);
                // Already installed means some catalogued font points at the target path, compared
                // without case.
                if (!overwrite && FontInstalled(windowsFontFilename))
                {
                    return true;
                }
                // An existing file at the target is left in place unless overwrite is set, in
                // which case File.Copy replaces it.
                if (!File.Exists(windowsFontFilename) || overwrite)
                {
                    File.Copy(filename, windowsFontFilename, overwrite);
                }
                // Makes the copied file available through GDI before the per-family steps below.
                Gdi32.AddFontResource(windowsFontFilename);
                foreach (var name in names)
                {
                    // Each family gets an entry in the fonts profile section named with a
                    // (TrueType) suffix, holding the bare file name.
                    Kernel32.WriteProfileString("fonts", name + " (TrueType)", file);
                    // This map entry lets the single-family PopulateFonts call find the file for
                    // this name through FontEnumerated.
                    fontFiles[name] = windowsFontFilename;
                    PopulateFonts(name);
                }
                // Broadcasts WM_FONTCHANGE so other top-level windows learn that the set of fonts
                // changed.
                User32.SendMessage(
                    new IntPtr(Custom.HWND_BROADCAST),
                    Custom.WM_FONTCHANGE, 0, 0);
                return true;
            }
            catch (Exception)
            {
                // Any failure, from copying to registering, is reported only as false; steps
                // completed before it are not undone.
                return false;
            }
        }

        /// <summary>
        /// Scans the specified folder for fonts and installs each one discovered. This method returns the
        /// number of succesfully installed fonts found during the search. See InstallFont for for details
        /// regarding the return values, exceptions, and notifications raised by this method.
        /// </summary>
        public static int InstallFonts(string path, bool recursive, bool overwrite)
        {
            // Every file matched by *.* is tried and files without font families fail uncounted.
            // Exceptions from Directory.GetFiles, such as a missing folder, reach the caller
            // because they occur outside InstallFont's catch.
            var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            var files = Directory.GetFiles(path, "*.*", option);
            return files.Count(file => InstallFont(file, overwrite));
        }

        /// <summary>
        /// Refreshes all fonts in the library.
        /// </summary>
        public static void RefreshFonts()
        {
            // The filename map must be filled before either population pass, since both look files
            // up in it; it is cleared afterward.
            PopulateFilenamesFromRegistry();
            fonts.Clear();
            PopulateFonts();
            PopulateFontsFromInstalled();
            fontFiles.Clear();
            FolderFontFilenames.Clear();
            RaiseFontsRefreshed();
        }

        /// <summary>
        /// Callback for EnumFontFamiliesEx, invoked once per enumerated font. Returning 1 tells GDI
        /// to keep enumerating, and exceptions are swallowed so one bad font does not end the run.
        /// </summary>
        internal static int FontEnumerated(ref EnumLogFontEx logFont, ref NewTextMetricEx lpntme, int fontType, int lParam)
        {
            try
            {
                // A face name can be reported more than once, so only the first one seen creates
                // an entry.
                var name = logFont.elfLogFont.lfFaceName;
                if (!fonts.ContainsKey(name))
                {
                    // A leading '@' marks a GDI vertical font; it is stripped only for lookup,
                    // while the stored key keeps it so vertical and horizontal variants stay
                    // distinct.
                    var fullName = logFont.elfFullName.TrimStart('@');
                    var file = GetFileFromRegistry(fullName);
                    if (file == null)
                    {
                        var altName = name.TrimStart('@');
                        file = GetFileFromRegistry(altName);
                    }
                    if (file == null)
                    {
                        // Last attempt: the family name GDI+ resolves for this face, which can
                        // differ from the enumerated name.
                        using (var font = new Font(name, 10.0F))
                            file = GetFileFromRegistry(font.Name);
                    }
                    // Faces with no matching file are left out of the catalogue.
                    if (file != null)
                    {
                        var data = new FontData(name, file);
                        fonts[name] = data;
                    }
                }
            }
            catch
            {
            }
            return 1;
        }

        private static ICollection<string> FetchFontNames(string filename)
        {
            // Failure to load the file, as with a non-font file, yields an empty list instead of
            // an exception.
            var hash = new List<string>();
            try
            {
                using (var fontCollection = new PrivateFontCollection())
                {
                    fontCollection.AddFontFile(filename);
                    foreach (var match in fontCollection.Families)
                    {
                        hash.Add(match.Name);
                    }
                }
            }
            catch
            {
            }
            return hash;
        }

        private static bool FontInstalled(string filename)
        {
            // Case-insensitive match against every catalogued font's FileName.
            return fonts.Values.Any(item => item.FileName.EqualsIgnoreCase(filename));
        }

        private static string GetWindowsFontFilename(string file)
        {
            // Path.Combine returns the second argument when it is rooted, so a full path passes
            // through unchanged.
            return Path.Combine(WindowsFontDirectory, file);
        }

        /// <summary>
        /// Inserts the specified font data into the library. If the font already exists, the specified data is
        /// reset instead of being inserted.
        /// </summary>
        private static void InsertFont(FontData font)
        {
            // When the name is already present the stored entry is kept and Reset is called on the
            // passed object; FontAdded is raised either way.
            if (fonts.ContainsKey(font.Name))
            {
                font.Reset();
            }
            else
            {
                fonts[font.Name] = font;
            }
            RaiseFontAdded(font);
        }

        private static string GetFileFromRegistry(string name)
        {
            string file = null;

            // Attempt to find the font in the fonts library.
            if (fontFiles.TryGetValue(name, out file))
            {
                // An exact name match returns the stored path as is.
                return file;
            }
            else
            {
                // Otherwise the first key in dictionary order that starts with the name wins, so
                // looking up Arial could return the file of an Arial Black entry; with no match
                // file ends up null.
                foreach (var item in fontFiles)
                {
                    if (item.Key.StartsWith(name))
                    {
                        file = GetWindowsFontFilename(item.Value);
                        break;
                    }
                    else
                    {
                        file = null;
                    }
                }
            }

            return file;
        }

        private static void PopulateFontsFromInstalled()
        {
            using (InstalledFontCollection installedFonts = new InstalledFontCollection())
            foreach (FontFamily family in installedFonts.Families)
            {
                string fname = family.Name;

                // Only families the GDI enumeration did not already add are considered.
                if (!fonts.ContainsKey(fname))
                {
                    string file = GetFileFromRegistry(fname);

                    // A file already tied to another catalogued name is skipped, so one file is
                    // not listed twice.
                    if (file != null && !FontInstalled(file))
                    {
                        var data = new FontData(fname, file);

                        fonts[fname] = data;
                    }
                }
                
            }
        }

        private static IEnumerable<string> GetWindowsFolderFonts()
        {
            // Only .ttf, .otf and .ttc files count, with the extension compared without case.
            return Directory.GetFiles(WindowsFontDirectory).Where(i => i.EndsWithIgnoreCase(".ttf") ||
                                                                       i.EndsWithIgnoreCase(".otf") || i.EndsWithIgnoreCase(".ttc"));
        }

        private static bool HasFontFile(string file)
        {
            return fontFiles.Values.Any(item => item.EqualsIgnoreCase(file));
        }

        private static void PopulateFilenamesFromFolder()
        {
            try
            {
                var files = GetWindowsFolderFonts();
                ICollection<string> names = null;
                foreach (var file in files)
                {
                    // Files already in the map are not reopened, and names already mapped keep
                    // their first file.
                    if (!HasFontFile(file))
                    {
                        names = FetchFontNames(file);
                        foreach (var name in names)
                        {
                            if (!string.IsNullOrEmpty(name) && !fontFiles.ContainsKey(name))
                            {
                                fontFiles[name] = file;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        private static void PopulateFilenamesFromRegistry()
        {
            try
            {
                // Any exception ends the whole scan silently; entries mapped before it remain.
                using (var key = Registry.LocalMachine.OpenSubKey(FontsKeyLocation))
                {
                    // A missing key leaves the map unchanged.
                    if (key == null)
                    {
                        return;
                    }
                    var names = key.GetValueNames();
                    var separator = new[] {" & "};
                    foreach (var value in names)
                    {
                        // Removing the type suffixes and splitting on ' & ' yields each family of
                        // a collection entry, e.g. 'A & B (TrueType)' gives A and B.
                        var convert = value.Replace(" (TrueType)", string.Empty);
                        convert = convert.Replace(" (OpenType)", string.Empty);
                        var file = key.GetValue(value).ToString();
                        // The data is joined to the Fonts folder, so a bare file name becomes a
                        // full path and a full path stays as it is.
                        var windowsFontFilename = GetWindowsFontFilename(file);
                        var namesInKey = convert.Split(separator, StringSplitOptions.None);
                        // Names read from the file and from the key may differ; both are mapped,
                        // key names last, so they win on a clash.
                        var namesInFile = FetchFontNames(windowsFontFilename);
                        // Note: It's possible that the key and names in the file will have different values.
                        foreach (var filename in namesInFile)
                        {
                            fontFiles[filename] = windowsFontFilename;
                        }
                        foreach (var keyname in namesInKey)
                        {
                            fontFiles[keyname] = windowsFontFilename;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Populates the library with all of the detectable fonts existing on the system. This version populates
        /// all font families.
        /// </summary>
        private static void PopulateFonts()
        {
            // An empty face name asks GDI to enumerate one font for every typeface rather than a
            // single family.
            PopulateFonts(string.Empty);
        }

        /// <summary>
        /// Populates the library with all of the detectable fonts existing on the system. This version populates
        /// the specific specified family.
        /// </summary>
        private static void PopulateFonts(string name)
        {
            var font = new LogFont {lfFaceName = name};
            // The LOGFONT is marshalled into unmanaged memory that the finally block releases
            // after enumeration.
            var lParam = Marshal.AllocHGlobal(Marshal.SizeOf(font));
            Marshal.StructureToPtr(font, lParam, true);
            try
            {
                // A throwaway PictureBox supplies a Graphics, and through it a device context, for
                // the enumeration.
                using (var picture = new PictureBox())
                using (var graphics = picture.CreateGraphics())
                {
                    var hdc = graphics.GetHdc();
                    try
                    {
                        EnumFontFamiliesEx(hdc, lParam, FontEnumerated, IntPtr.Zero, 0);
                    }
                    finally
                    {
                        // The HDC is released before the Graphics is disposed at the end of the
                        // using block.
                        graphics.ReleaseHdc(hdc);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // DestroyStructure frees memory owned by the structure's fields before the block
                // itself is freed.
                Marshal.DestroyStructure(lParam, typeof (LogFont));
                Marshal.FreeHGlobal(lParam);
            }
        }

        [DllImport("gdi32.dll", EntryPoint = "EnumFontFamiliesEx", CharSet = CharSet.Auto)]
        private static extern int EnumFontFamiliesEx(IntPtr hdc, 
            [In] IntPtr pLogfont, EnumFontExDelegate lpEnumFontFamExProc, IntPtr lParam, uint dwFlags);

        /// <summary>
        /// Matches the signature of FontEnumerated, which is passed through it as the enumeration
        /// callback.
        /// </summary>
        internal delegate int EnumFontExDelegate(ref EnumLogFontEx logFont, ref NewTextMetricEx textMetric, int fontType,
                                                 int lParam);

        private static void RaiseFontAdded(FontData font)
        {
            // Each raise method checks for subscribers first, because invoking a null delegate
            // throws.
            if (FontAdded != null)
            {
                FontAdded(font);
            }
        }

        private static void RaiseFontReset(FontData font)
        {
            if (FontReset != null)
            {
                FontReset(font);
            }
        }

        private static void RaiseFontsRefreshed()
        {
            if (FontsRefreshed != null)
            {
                FontsRefreshed();
            }
        }
    }
}
