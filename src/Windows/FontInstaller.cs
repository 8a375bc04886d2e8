/*
 * Finds and installs font files in the Windows Fonts folder. Once per process, the static
 * constructor computes that folder and maps the family name of each .ttf or .otf file in it to its
 * path. Each instance takes a snapshot of the value names under the machine's Fonts registry key.
 * FetchFilename searches those names first, then the static map, and finally guesses name.ttf.
 * InstallFont copies a file into the folder, passes it to Gdi32.AddFontResource, adds a "Name
 * (TrueType)" entry to the fonts profile section and broadcasts a message, returning false on any error.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Renlerix.Enterprise.Infrastructure.Extensions;

using Microsoft.Win32;

namespace Renlerix.Enterprise.Infrastructure.Windows
{
	[Obsolete("FontInstaller has been deprecated on 7/31/2013, please use FontManager instead.")]
	public class FontInstaller : IDisposable
	{
		/// <summary>
		/// The escaped font name fills {0}, followed by optional spaces and a parenthesized
		/// suffix; Arial matches "Arial (TrueType)" but not "Arial Bold (TrueType)".
		/// </summary>
		private const string FontMatchPattern = @"^{0}\s*[(].*[)]";

		private readonly string[] fontNames;

		private readonly RegistryKey fontsKey;

		private const string FontsKeyLocation = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts";

		public static readonly string WindowsFontDirectory;

		private static readonly IDictionary<string, string> FontCollection;

		static FontInstaller()
		{
			// The parent of the system folder is the Windows directory, so this yields its Fonts
			// subfolder.
			var windowsDirectory = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System));
			WindowsFontDirectory = Path.Combine(windowsDirectory.FullName, "Fonts");
			FontCollection = new Dictionary<string, string>();
			PopulateFonts();
		}

		public FontInstaller()
		{
			// OpenSubKey with one argument opens the key read-only; if the key is missing there
			// are no names, so every lookup falls through to the static map.
			fontsKey = Registry.LocalMachine.OpenSubKey(FontsKeyLocation);
			fontNames = fontsKey != null ? fontsKey.GetValueNames() : new string[0];
		}

		/// <summary>
		/// The key stays open until Dispose or the finalizer runs.
		/// </summary>
		public void Dispose()
		{
			if (fontsKey != null)
			{
				fontsKey.Close();
			}
			GC.SuppressFinalize(this);
		}

		~FontInstaller()
		{
			if (fontsKey != null)
			{
				fontsKey.Close();
			}
		}

		public string FetchFilename(string fontName)
		{
			// Premadde pattern for the requested font.
			var match = string.Format(FontMatchPattern, Regex.Escape(fontName));

			// Filter out font's whose types are not specified, e.g. ADLIB.FON
			var fontKeys = fontNames.Where(i => i.Contains(fontName)).ToList();

			// Try to find exact match.
			foreach (var key in fontKeys)
			{
				// Keys were first filtered by case-sensitive Contains, so this case-insensitive
				// regex only sees keys that contain the exact text.
				if (Regex.IsMatch(key, match, RegexOptions.IgnoreCase))
				{
					// Path.Combine returns the registry value unchanged when it is rooted;
					// otherwise it places the value inside the Fonts folder.
					return GetWindowsFontFilename(fontsKey.GetValue(key).ToString());
				}
			}

			// Otherwise return first available match.
			var firstMatch = fontKeys.FirstOrDefault();
			// With no containing key, the result comes from the static map or is a guessed
			// name.ttf path, whether or not that file exists.
			return string.IsNullOrEmpty(firstMatch) ?
				FetchFilenameFromCollection(fontName) :
				GetWindowsFontFilename(fontsKey.GetValue(firstMatch).ToString());
		}

		public bool InstallFont(string filename, bool overwrite)
		{
			try
			{
				// Empty when the file cannot be loaded as a font; such a file is never installed.
				var fontName = FetchFontName(filename);
				if (string.IsNullOrEmpty(fontName)) return false;

				// Do not install font if it already exists either by file manifest or by name, unless overwrite is true.
				if (!overwrite)
				{
					// Without overwrite, families that InstalledFontCollection already lists are
					// skipped.
					if (FontInstalled(fontName)) return true;
				}

				var file = Path.GetFileName(filename);
				var path = GetWindowsFontFilename(file);

				// Do not install font if it already exists either by file manifest or by name, unless overwrite is true.
				if (!File.Exists(path) || overwrite)
				{
					// The copy keeps the original file name, which is also the value written to
					// the profile entry.
					File.Copy(filename, path, overwrite);
				}

				// http://www.developer.com/net/csharp/article.php/2225301/Enumerating-Installed-Fonts-using-C.htm
				Gdi32.AddFontResource(path);

				// http://msdn.microsoft.com/en-us/library/ms912379.aspx#fonts_installing
				Kernel32.WriteProfileString("fonts", fontName + " (TrueType)", file);
				User32.SendMessage(Custom.HWND_BROADCAST, Custom.WM_FONTCHANGE, 0, 0);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void InstallFonts(string path, bool recursive, bool overwrite)
		{
			var option = recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			// Every file is attempted whatever its extension; non-font files yield an empty name
			// and are skipped.
			var files = Directory.GetFiles(path, "*.*", option);

			foreach (var file in files)
			{
				InstallFont(file, overwrite);
			}
		}

		private static string FetchFontName(string filename)
		{
			try
			{
				using (var pfc = new PrivateFontCollection())
				{
					// Any load failure ends in the empty string below, and the collection is
					// disposed either way.
					pfc.AddFontFile(filename);

					if (pfc.Families.Length > 0)
					{
						return pfc.Families[0].Name;
					}
				}
			}
			catch
			{ }

			return string.Empty;
		}

		private static bool FontInstalled(string fontName)
		{
			using (var fonts = new InstalledFontCollection())
			{
				// Exact, case-sensitive comparison of family names.
				return fonts.Families.Select(i => i.Name).Contains(fontName);
			}
		}

		private static string GetWindowsFontFilename(string file)
		{
			return Path.Combine(WindowsFontDirectory, file);
		}

		private static void PopulateFonts()
		{
			// Any exception ends the scan and leaves the map holding only the files processed so
			// far.
			try
			{
				var files = Directory.GetFiles(WindowsFontDirectory).Where(i => i.EndsWithIgnoreCase(".ttf") || i.EndsWithIgnoreCase(".otf"));
				foreach (var file in files)
				{
					var name = FetchFontName(file);

					if (!string.IsNullOrEmpty(name))
					{
						// A later file with the same family name replaces the earlier path.
						FontCollection[name] = file;
					}
				}
			}
			catch (Exception)
			{}
		}

		private string FetchFilenameFromCollection(string fontName)
		{
			string font;

			// A hit is already a full path, because Directory.GetFiles returns full paths for an
			// absolute folder.
			return !FontCollection.TryGetValue(fontName, out font) ?
				GetWindowsFontFilename(fontName + ".ttf") :
				font;
		}
	}
}
