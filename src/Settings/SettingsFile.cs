/*
 * One XML file holding several named settings objects, each written as an element named after its
 * settings name through the library's XML serialisation. Objects read or updated are kept in
 * memory; UpdateSettings rewrites the object's element and keeps the others in the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Renlerix.Enterprise.Infrastructure.Xml;

namespace Renlerix.Enterprise.Infrastructure.Settings
{
	public class SettingsFile
	{
		private const string RootName = "Settings";

		private readonly string path;
		private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

		public SettingsFile(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Gets the settings stored under the name, or the default of T when there are none.
		/// </summary>
		public T GetSettings<T>(string name)
		{
			lock (settings)
			{
				object value;
				if (settings.TryGetValue(name, out value) && value is T)
					return (T)value;

				XElement element = Load().Root.Element(name);
				if (element == null)
					return default(T);

				using (XmlReader reader = element.CreateReader())
				{
					reader.MoveToContent();
					value = typeof(T).GetXmlType().ReadObject(reader);
				}
				settings[name] = value;
				return (T)value;
			}
		}

		/// <summary>
		/// Stores the settings under the name and writes the file.
		/// </summary>
		public void UpdateSettings(string name, object value)
		{
			lock (settings)
			{
				settings[name] = value;

				XDocument document = Load();
				document.Root.Elements(name).Remove();
				using (XmlWriter writer = document.Root.CreateWriter())
				{
					new XmlTypeWriter(writer).WriteObject(name, value);
				}

				string directory = Path.GetDirectoryName(Path.GetFullPath(path));
				Directory.CreateDirectory(directory);
				document.Save(path);
			}
		}

		private XDocument Load()
		{
			if (File.Exists(path))
				return XDocument.Load(path);

			return new XDocument(new XElement(RootName));
		}
	}
}
