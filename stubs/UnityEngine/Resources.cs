// Stand-in for the Unity engine: Resources. A registered resource (StandIn.RegisterResource) comes back as
// registered; a ScriptableObject comes from <StandIn.ResourcesPath>/<path>.json through JsonUtility; art is a blank
// placeholder named after the path (LoadAll: one per name listed in <path>.json when that holds a name list).
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		static Object Load(string path, Type type)
		{
			Object registered;
			if (StandIn.resources.TryGetValue(path, out registered) && type.IsInstanceOfType(registered)) { return registered; }
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				string file = DataFile(path);
				if (file == null) { return null; }
				ScriptableObject so = ScriptableObject.CreateInstance(type, s => JsonUtility.FromJsonOverwrite(File.ReadAllText(file), s));
				so.name = Path.GetFileName(path);
				return so;
			}
			return StandIn.IsArt(type) ? StandIn.Blank(type, Path.GetFileName(path)) : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			T[] found = StandIn.resources.Where(p => (p.Key == path || p.Key.StartsWith(path + "/")) && p.Value is T).Select(p => (T)p.Value).ToArray();
			if (found.Length > 0 || !StandIn.IsArt(typeof(T))) { return found; }
			string file = DataFile(path);
			string[] names = file != null ? JsonConvert.DeserializeObject<string[]>(File.ReadAllText(file)) : new[] { Path.GetFileName(path) };
			return names.Select(n => (T)StandIn.Blank(typeof(T), n)).ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string DataFile(string path)
		{
			string file = StandIn.ResourcesPath == null ? null : Path.Combine(StandIn.ResourcesPath, path + ".json");
			return file != null && File.Exists(file) ? file : null;
		}
	}
}
