// Stand-in for the Unity engine: UnityEngine.StandIn is the one member that Unity lacks. The host and the tests
// step frames, register scenes and set the stand-in's settings through it (other parts add theirs in StandIn.*.cs).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>Seconds of game time per frame.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>Exceptions thrown by the game's callbacks and coroutines (Unity logs them and goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Raised once each frame after the Update messages.</summary>
		public static event Action Frame;

		/// <summary>Raised when a scene has been loaded (name, mode).</summary>
		public static event Action<string, LoadSceneMode> SceneLoaded;

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) { Player.Frame(); }
		}

		/// <summary>Steps frames until the condition holds; false when maxFrames pass first.</summary>
		public static bool StepUntil(Func<bool> condition, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) { return true; }
				Player.Frame();
			}
			return condition();
		}

		/// <summary>A scene: the game's MonoBehaviour types on its root objects and the plain objects found by name.</summary>
		public static void RegisterScene(string name, Type[] rootComponents, params string[] namedObjects)
		{
			SceneData.table[name] = new KeyValuePair<Type[], string[]>(rootComponents, namedObjects);
		}

		/// <summary>
		/// A prefab that Resources.Load(path) returns: an object outside every scene holding these components, whose
		/// unassigned serialized fields get blank placeholders as a scene's root components do. Its copies wake; it doesn't.
		/// </summary>
		public static GameObject RegisterPrefab(string path, params Type[] components)
		{
			GameObject go = Prefab(path.Substring(path.LastIndexOf('/') + 1), components);
			RegisterResource(path, go);
			return go;
		}

		/// <summary>A prefab that a scene or another prefab holds in a field: as RegisterPrefab, not loaded by path.</summary>
		public static GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name, true);
			var added = new List<Component>();
			foreach (Type t in components) { added.Add(go.AddComponent(t)); }
			var filled = new HashSet<Component>();
			foreach (Component c in added) { SceneData.Fill(new List<GameObject> { go }, c, filled); }
			return go;
		}

		/// <summary>Destroys every object of every scene (DontDestroyOnLoad ones too) and forgets pending work.</summary>
		public static void DestroyAll() { Player.DestroyAll(); }

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.Error.WriteLine("[stand-in] " + e);
		}

		/// <summary>Runs the action once, in the next frame's Update phase (a service answering later).</summary>
		internal static void NextFrame(Action action)
		{
			Action once = null;
			once = () => { Frame -= once; action(); };
			Frame += once;
		}

		internal static void RaiseFrame()
		{
			if (Frame == null) { return; }
			foreach (Action handler in Frame.GetInvocationList()) {
				try { handler(); } catch (Exception e) { Report(e); }
			}
		}
		internal static void RaiseSceneChange(string name, LoadSceneMode mode) { if (SceneLoaded != null) { SceneLoaded(name, mode); } }
	}
}
