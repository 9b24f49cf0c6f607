// Stand-in for the Unity engine: PlayerPrefs, written through on each change to PlayerPrefs.json in
// Application.persistentDataPath (read again when that folder changes).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store store;
		static string storePath;

		static Store Prefs
		{
			get {
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (store == null || path != storePath) {
					storePath = path;
					store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
				}
				return store;
			}
		}

		/// <summary>
		/// Each Set or DeleteAll rewrites the whole file, whereas Unity writes to disk on Save or
		/// when the application quits.
		/// </summary>
		static void Write() { File.WriteAllText(storePath, JsonConvert.SerializeObject(store)); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Prefs.ints.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			Prefs.strings.Remove(key);
			store.ints[key] = value;
			Write();
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Prefs.strings.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetString(string key, string value)
		{
			Prefs.ints.Remove(key);
			store.strings[key] = value;
			Write();
		}

		public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || store.strings.ContainsKey(key); }

		public static void DeleteAll()
		{
			Prefs.ints.Clear();
			store.strings.Clear();
			Write();
		}
	}
}
