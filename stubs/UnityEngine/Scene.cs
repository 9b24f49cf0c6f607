// Stand-in for the Unity engine: scenes. Engine scenes are not written: a scene is built from the table that the
// host or a test registers through StandIn.RegisterScene (the game's components on its root objects and the names
// of plain objects looked up by name); one that no table holds does not load. Each root component's unassigned
// serialized fields get blank placeholders: a UI part an object of its own, a field of the game's own type the
// scene's instance, art a blank asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal sealed class SceneData
	{
		internal static readonly List<SceneData> loaded = new List<SceneData>();
		internal static readonly SceneData DontDestroy = new SceneData("DontDestroyOnLoad") { isLoaded = true };
		internal static SceneData active, building;
		internal static readonly Dictionary<string, KeyValuePair<Type[], string[]>> table = new Dictionary<string, KeyValuePair<Type[], string[]>>();
		static readonly List<KeyValuePair<SceneData, LoadSceneMode>> pending = new List<KeyValuePair<SceneData, LoadSceneMode>>();

		internal readonly string name;
		internal readonly List<GameObject> roots = new List<GameObject>();
		internal bool isLoaded;

		SceneData(string name) { this.name = name; }

		internal static SceneData Active
		{
			get {
				if (active == null) {
					active = new SceneData("Untitled") { isLoaded = true };
					loaded.Add(active);
				}
				return active;
			}
		}

		internal static IEnumerable<SceneData> All { get { return loaded.Concat(new[] { DontDestroy }); } }

		internal static AsyncOperation Queue(string name, LoadSceneMode mode)
		{
			// A scene that no table holds is not in the build: the engine logs an error and loads nothing.
			if (!table.ContainsKey(name)) {
				Console.Error.WriteLine("[stand-in] error: scene '" + name + "' couldn't be loaded: no scene table holds it");
				return null;
			}
			var scene = new SceneData(name);
			pending.Add(new KeyValuePair<SceneData, LoadSceneMode>(scene, mode));
			return new AsyncOperation { done = () => scene.isLoaded };
		}

		internal static void ForgetPending() { pending.Clear(); }

		internal static void LoadPending()
		{
			while (pending.Count > 0) {
				var p = pending[0];
				pending.RemoveAt(0);
				Load(p.Key, p.Value);
			}
		}

		static void Load(SceneData scene, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) {
				foreach (SceneData s in loaded.ToArray()) { s.Unload(); }
				active = scene;
			}
			loaded.Add(scene);
			scene.isLoaded = true;
			StandIn.RaiseSceneChange(scene.name, mode);
			KeyValuePair<Type[], string[]> entry;
			if (!table.TryGetValue(scene.name, out entry)) { return; }
			SceneData outer = building;
			building = scene;
			Player.suspend++;
			try {
				foreach (string n in entry.Value) { new GameObject(n); }
				var created = new List<Component>();
				foreach (Type t in entry.Key) { created.Add(new GameObject(t.Name).AddComponent(t)); }
				var filled = new HashSet<Component>();
				foreach (Component c in created) { Fill(scene.roots, c, filled); }
			} finally {
				building = outer;
				Player.Resume();
			}
		}

		internal void Unload()
		{
			foreach (GameObject r in roots.ToArray()) { Player.DestroyNow(r); }
			roots.Clear();
			isLoaded = false;
			loaded.Remove(this);
			if (active == this) { active = loaded.FirstOrDefault(); }
		}

		/// <summary>Gives each unassigned serialized field of a scene component a blank placeholder.</summary>
		internal static void Fill(List<GameObject> roots, Component c, HashSet<Component> filled)
		{
			if (!filled.Add(c)) { return; }
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Player.IsSerialized(f)) { continue; }
					object current = f.GetValue(c);
					// An empty list of art counts as unassigned: the scene file would hold its art.
					Type item = Player.ItemType(f.FieldType);
					bool emptyArt = current is IList l && l.Count == 0 && item != null && StandIn.IsArt(item);
					if (current is Array held && !emptyArt) {
						// A fixed-size array's empty slots are unassigned too.
						for (int i = 0; i < held.Length; i++) {
							if (held.GetValue(i) == null) { held.SetValue(Placeholder(roots, c, held.GetType().GetElementType(), f.Name + i, filled), i); }
						}
						continue;
					}
					if (current != null && !emptyArt) { continue; }
					object value = Placeholder(roots, c, f.FieldType, f.Name, filled);
					if (value != null) { f.SetValue(c, value); }
				}
			}
		}

		static object Placeholder(List<GameObject> roots, Component owner, Type type, string name, HashSet<Component> filled)
		{
			if (type == typeof(GameObject)) { return Child(owner, name); }
			if (typeof(Transform).IsAssignableFrom(type)) { return Child(owner, name).transform; }
			if (typeof(Component).IsAssignableFrom(type)) {
				if (type.IsAbstract) { return null; }
				// A UI part (a component of the engine or a library, but the scene's camera and canvas) is an object of its
				// own under its owner, one a field, as the scene file holds it; a field of the game's own type names the scene's.
				bool part = type.Assembly == typeof(Object).Assembly && type != typeof(Camera) && type != typeof(Canvas);
				Component found = part ? null : roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).FirstOrDefault(x => type.IsInstanceOfType(x));
				if (found == null) {
					found = Child(owner, name).AddComponent(type);
					Fill(roots, found, filled);
				}
				return found;
			}
			if (typeof(Object).IsAssignableFrom(type)) { return StandIn.Blank(type, name); }
			// A list of art holds one blank asset; other plain data starts empty.
			Type item = Player.ItemType(type);
			object art = item != null && StandIn.IsArt(item) ? StandIn.Blank(item, name) : null;
			if (art == null) { return Player.Empty(type); }
			IList list = type.IsArray ? Array.CreateInstance(item, 1) : (IList)Activator.CreateInstance(type);
			if (type.IsArray) { list[0] = art; } else { list.Add(art); }
			return list;
		}

		static GameObject Child(Component owner, string name)
		{
			var go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			return go;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal readonly SceneData data;
		internal Scene(SceneData data) { this.data = data; }
		public string name { get { return data != null ? data.name : null; } }
		public bool isLoaded { get { return data != null && data.isLoaded; } }
		public GameObject[] GetRootGameObjects() { return data != null ? data.roots.Where(g => !g.destroyed).ToArray() : new GameObject[0]; }
		public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
		public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
		public override bool Equals(object o) { return o is Scene s && s.data == data; }
		public override int GetHashCode() { return data != null ? data.GetHashCode() : 0; }
	}

	public static class SceneManager
	{
		public static int sceneCount { get { return SceneData.loaded.Count; } }
		public static Scene GetActiveScene() { return new Scene(SceneData.Active); }
		public static Scene GetSceneAt(int index) { return new Scene(SceneData.loaded[index]); }
		public static Scene GetSceneByName(string name) { return new Scene(SceneData.loaded.FirstOrDefault(s => s.name == name)); }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { SceneData.Queue(sceneName, mode); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return SceneData.Queue(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return SceneData.Queue(sceneName, mode); }
		[Obsolete("use UnloadSceneAsync")]
		public static bool UnloadScene(string sceneName)
		{
			SceneData s = SceneData.loaded.FirstOrDefault(x => x.name == sceneName);
			// The obsolete call answers false for a scene that is not loaded.
			if (s == null) { return false; }
			s.Unload();
			return true;
		}
	}
}
