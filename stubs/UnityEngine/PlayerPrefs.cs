// Stand-in for the Unity engine: typed preferences kept in PlayerPrefs.json in the persistent data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;

		/// <summary>
		/// Unity keeps preferences in a platform store such as the registry or a plist, not in a
		/// file under persistentDataPath.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		// Reads the file on first access, and again once the persistent data folder changed.
		static Dictionary<string, object> Store
		{
			get
			{
				string path = FilePath;
				if (loadedFrom == path) return values;
				values.Clear();
				loadedFrom = path;
				if (!File.Exists(path)) return values;
				using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				{
					foreach (JsonProperty group in doc.RootElement.EnumerateObject())
					{
						foreach (JsonProperty p in group.Value.EnumerateObject())
						{
							if (group.Name == "ints") values[p.Name] = p.Value.GetInt32();
							else if (group.Name == "strings") values[p.Name] = p.Value.GetString();
						}
					}
				}
				return values;
			}
		}

		internal static void Unload() { loadedFrom = null; }

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Store.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		static void Set(string key, object value)
		{
			Store[key] = value;
			// Every set rewrites the whole file at once; Unity keeps changes in memory and writes
			// them on Save or when the application quits.
			Save();
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key) { return Store.ContainsKey(key); }

		public static void Save()
		{
			Dictionary<string, object> store = Store;
			using (FileStream file = File.Create(FilePath))
			using (Utf8JsonWriter w = new Utf8JsonWriter(file, new JsonWriterOptions { Indented = true }))
			{
				w.WriteStartObject();
				WriteGroup(w, "ints", store, typeof(int));
				WriteGroup(w, "strings", store, typeof(string));
				w.WriteEndObject();
			}
		}

		static void WriteGroup(Utf8JsonWriter w, string name, Dictionary<string, object> store, System.Type type)
		{
			w.WriteStartObject(name);
			foreach (KeyValuePair<string, object> p in store)
			{
				if (p.Value.GetType() != type) continue;
				if (p.Value is int) w.WriteNumber(p.Key, (int)p.Value);
				else w.WriteString(p.Key, (string)p.Value);
			}
			w.WriteEndObject();
		}
	}
}
