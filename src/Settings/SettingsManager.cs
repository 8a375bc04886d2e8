/*
 * Keeps one SettingsFile per path in a static table, creates it on first request and returns that
 * same instance afterwards, so all callers with one path share it. The typed get and update
 * helpers both go through this lookup.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Renlerix.Enterprise.Infrastructure.Settings
{
	public class SettingsManager
	{
		static Dictionary<string, SettingsFile> settingsTable;

		static SettingsManager()
		{
			settingsTable = new Dictionary<string, SettingsFile>();
		}

		public static SettingsFile GetSettingsFile(string path)
		{
            SettingsFile settingsFile;

			// Keys use the default string comparer, which is ordinal and case-sensitive, so paths
			// differing only in case get separate files.
			if (settingsTable.ContainsKey(path) == false)
			{
                settingsFile = new SettingsFile(path);

				settingsTable[path] = settingsFile;
			}
			else
			{
				settingsFile = settingsTable[path];
			}

			return settingsFile;
		}

		public static T GetSettings<T>(string path, string name)
		{
            SettingsFile settingsFile = GetSettingsFile(path);
			
			return settingsFile.GetSettings<T>(name);
		}

        public static void UpdateSettings(string file, string name, object settings)
        {
            SettingsFile settingsFile = GetSettingsFile(file);

            settingsFile.UpdateSettings(name, settings);
        }
	}
}
