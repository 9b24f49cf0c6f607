// Stand-in for the Unity engine: the data settings of UnityEngine.StandIn (data folders, registered resources, URL
// map, reachability), what the game asked of Application (the last URL opened) and the blank assets it is given.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>Application.persistentDataPath (created when read).</summary>
		public static string PersistentDataPath = Path.Combine(Path.GetTempPath(), "Pribetor", "persistent");
		/// <summary>Application.temporaryCachePath (created when read).</summary>
		public static string TemporaryCachePath = Path.Combine(Path.GetTempPath(), "Pribetor", "cache");
		/// <summary>Application.internetReachability; NotReachable makes every non-file WWW fail.</summary>
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>The last URL given to Application.OpenURL.</summary>
		public static string LastOpenedUrl;
		/// <summary>The folder Resources.Load reads &lt;path&gt;.json from: the repository's 002_Pribetor/Resources.</summary>
		internal static readonly string ResourcesPath = FindResources();

		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, string> urlMap = new Dictionary<string, string>();

		/// <summary>What Resources.Load(path) returns (a prefab GameObject, for instance).</summary>
		internal static void RegisterResource(string path, Object obj) { resources[path] = obj; }

		/// <summary>Before a WWW request, the longest matching prefix is replaced.</summary>
		public static void MapUrl(string prefix, string replacement) { urlMap[prefix] = replacement; }
		public static void ClearUrlMap() { urlMap.Clear(); }

		internal static string MappedUrl(string url)
		{
			string prefix = urlMap.Keys.Where(p => url.StartsWith(p, StringComparison.Ordinal)).OrderByDescending(p => p.Length).FirstOrDefault();
			return prefix == null ? url : urlMap[prefix] + url.Substring(prefix.Length);
		}

		/// <summary>A registered resource of that path, else a blank asset of that name: a GameObject outside every scene
		/// (a prefab), a ScriptableObject, or art; null for a component.</summary>
		internal static Object Asset(Type type, string name)
		{
			Object registered;
			if (resources.TryGetValue(name, out registered) && type.IsInstanceOfType(registered)) { return registered; }
			return type == typeof(GameObject) ? new GameObject(name, true) : Blank(type, name);
		}

		/// <summary>A blank ScriptableObject or art of that name; null for a component or a type that can't be made.</summary>
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)
				|| type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) { return null; }
			Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		/// <summary>Art: an asset that is not a GameObject, a component or a ScriptableObject (a Sprite, a Texture, ...).</summary>
		internal static bool IsArt(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
		}

		static string FindResources()
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent) {
				string path = Path.Combine(d.FullName, "002_Pribetor", "Resources");
				if (Directory.Exists(path)) { return path; }
			}
			return null;
		}
	}
}
