// Stand-in for the Unity engine: the player loop. Lifecycle messages are called by reflection like Unity (private
// methods too): Awake and OnEnable when added or activated, Start before the first frame, then each frame
// FixedUpdate, Update, coroutines, LateUpdate, end-of-frame coroutines; OnDisable and OnDestroy. Destroy happens at
// the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Player
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int suspend;
		internal static readonly List<Component> suspended = new List<Component>();
		internal static double levelLoadTime;

		// ---------- messages ----------
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) { return m; }
			for (Type t = type; t != null && m == null && t != typeof(Object); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			}
			methods[key] = m;
			return m;
		}

		internal static void Call(Object target, string name, object arg)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) { return; }
			try {
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && target is MonoBehaviour mb) { StartCoroutine(mb, e); }
			} catch (TargetInvocationException e) {
				StandIn.Report(e.InnerException);
			}
		}

		// ---------- lifecycle ----------
		internal static void Created(GameObject go) { MakeRoot(go, null); }

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb) { behaviours.Add(mb); }
			if (c.gameObject.activeInHierarchy) { Activate(c); }
		}

		static void Activate(Component c)
		{
			if (suspend > 0) { if (!suspended.Contains(c)) { suspended.Add(c); } return; }
			if (!(c is MonoBehaviour mb) || mb.destroyed) { return; }
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabledFlag && !mb.onEnabled && mb.gameObject.activeInHierarchy && !mb.destroyed) {
				mb.onEnabled = true;
				Call(mb, "OnEnable", null);
				if (!mb.started && !pendingStart.Contains(mb)) { pendingStart.Add(mb); }
			}
		}

		static void Deactivate(Component c, bool stopCoroutines)
		{
			if (!(c is MonoBehaviour mb)) { return; }
			if (stopCoroutines) { mb.StopAllCoroutines(); }
			if (mb.onEnabled) {
				mb.onEnabled = false;
				Call(mb, "OnDisable", null);
			}
		}

		/// <summary>Runs Awake/OnEnable of the components queued while a scene or clone was being built.</summary>
		internal static void Resume()
		{
			if (--suspend > 0) { return; }
			Component[] list = suspended.ToArray();
			suspended.Clear();
			foreach (Component c in list) { if (c.gameObject.activeInHierarchy) { Activate(c); } }
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) { return; }
			foreach (GameObject g in Hierarchy(go).ToArray()) {
				foreach (Component c in g.components.ToArray()) {
					if (now && g.activeInHierarchy) { Activate(c); } else if (!now) { Deactivate(c, true); }
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) { return; }
			if (b.enabledFlag) { Activate(mb); } else { Deactivate(mb, false); }
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray()) {
				foreach (GameObject g in Hierarchy(c.gameObject)) { yield return g; }
			}
		}

		// ---------- scenes and roots ----------
		internal static void MakeRoot(GameObject go, SceneData scene)
		{
			scene = scene ?? go.sceneData ?? SceneData.building ?? SceneData.Active;
			go.sceneData = scene;
			if (!scene.roots.Contains(go)) { scene.roots.Add(go); }
		}

		internal static void Detach(Transform t)
		{
			if (t.parentT != null) { t.parentT.children.Remove(t); } else if (t.gameObject.sceneData != null) { t.gameObject.sceneData.roots.Remove(t.gameObject); }
			t.gameObject.sceneData = t.gameObject.sceneData ?? SceneData.Active;
		}

		internal static int RootIndex(GameObject go) { return go.sceneData != null ? go.sceneData.roots.IndexOf(go) : 0; }

		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (SceneData s in SceneData.All.ToArray()) {
				foreach (GameObject r in s.roots.ToArray()) {
					foreach (GameObject g in Hierarchy(r)) { if (!g.destroyed) { yield return g; } }
				}
			}
		}

		internal static IEnumerable<Object> FindObjectsOfType(Type type)
		{
			return AllObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabledFlag)).Cast<Object>()
					.Concat(type.IsInstanceOfType(g) ? new Object[] { g } : new Object[0]));
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string trimmed = name.TrimStart('/');
				string first = trimmed.Split('/')[0];
				foreach (GameObject r in SceneData.All.SelectMany(s => s.roots).Where(r => r.name == first && r.activeInHierarchy)) {
					Transform t = trimmed.Length > first.Length ? r.transform.Find(trimmed.Substring(first.Length + 1)) : r.transform;
					if (t != null && t.gameObject.activeInHierarchy) { return t.gameObject; }
				}
				return null;
			}
			return AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go == null) { return; }
			go = go.transform.root.gameObject;
			go.sceneData.roots.Remove(go);
			go.sceneData = SceneData.DontDestroy;
			SceneData.DontDestroy.roots.Add(go);
		}

		// ---------- destroy ----------
		internal static void Destroy(Object obj, float t)
		{
			if ((object)obj == null) { return; }
			pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || dying.Contains(obj)) { return; }
			if (obj is GameObject go) {
				dying.Add(go);
				foreach (GameObject g in Hierarchy(go).Reverse().ToArray()) {
					foreach (Component c in g.components.ToArray()) { Deactivate(c, true); }
				}
				foreach (GameObject g in Hierarchy(go).Reverse().ToArray()) {
					foreach (Component c in g.components.ToArray()) { DestroyComponent(c); }
					g.destroyed = true;
				}
				Detach(go.transform);
				go.transform.parentT = null;
				dying.Remove(go);
			} else if (obj is Component c) {
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Deactivate(c, true);
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
				Call(obj, "OnDestroy", null);
			}
		}

		static readonly HashSet<Object> dying = new HashSet<Object>();

		/// <summary>OnDestroy runs while the component is still valid, as in Unity; then it compares equal to null.</summary>
		static void DestroyComponent(Component c)
		{
			if (c.destroyed || !dying.Add(c)) { return; }
			if (c is MonoBehaviour mb) {
				behaviours.Remove(mb);
				pendingStart.Remove(mb);
				if (mb.awoken) { Call(mb, "OnDestroy", null); }
			}
			c.destroyed = true;
			dying.Remove(c);
		}

		static void FlushDestroy()
		{
			var due = pendingDestroy.Where(p => p.Value <= Time.now + 1e-6).ToList();
			foreach (var p in due) { pendingDestroy.Remove(p); }
			foreach (var p in due) { DestroyNow(p.Key); }
		}

		// ---------- coroutines ----------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) { return null; }
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) {
				StandIn.Report(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
				return null;
			}
			var c = new Coroutine(owner, routine);
			owner.coroutines.Add(c);
			coroutines.Add(c);
			c.Advance();
			return c;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.Ready(endOfFrame)) { c.Advance(); }
			}
		}

		// ---------- the frame ----------
		internal static void Frame()
		{
			SceneData.LoadPending();
			Time.frameCount++;
			Time.now += Time.deltaTime;
			Time.real += StandIn.FrameTime;
			while (pendingStart.Count > 0) {
				MonoBehaviour[] starting = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in starting) {
					if (mb.started || mb.destroyed || !mb.onEnabled) { continue; }
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			Broadcast("FixedUpdate");
			Broadcast("Update");
			StandIn.RaiseFrame();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			FlushDestroy();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.started && mb.onEnabled && !mb.destroyed) { Call(mb, message, null); }
			}
		}

		internal static void DestroyAll()
		{
			foreach (SceneData s in SceneData.All.ToArray()) { s.Unload(); }
			SceneData.ForgetPending();
			pendingDestroy.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			behaviours.Clear();
		}

		// ---------- Instantiate ----------
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position)
		{
			if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
			if (original is GameObject || original is Component) {
				GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
				var map = new Dictionary<object, object>();
				suspend++;
				GameObject copy;
				try {
					copy = CloneTree(source, map);
					foreach (var pair in map.ToArray()) {
						if (pair.Key is Component c && !(c is Transform)) { CopyFields(c, (Component)pair.Value, map); }
					}
					copy.name = source.name + "(Clone)";
					if (parent != null) { copy.transform.SetParent(parent, worldPositionStays); }
					if (position.HasValue) { copy.transform.position = position.Value; }
				} finally {
					Resume();
				}
				return (Object)map[original];
			}
			var clone = (Object)CloneShallow(original);
			clone.instanceId = ++cloneIds + 1000000000;
			clone.name = original.name + "(Clone)";
			return clone;
		}
		static int cloneIds;

		static object CloneShallow(object o) { return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null); }

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			copy.active = source.active;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			if (st is RectTransform sr && ct is RectTransform cr) { cr.sizeDelta = sr.sizeDelta; cr.anchorMin = sr.anchorMin; cr.anchorMax = sr.anchorMax; cr.pivot = sr.pivot; }
			map[st] = ct;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed)) {
				Component n = (Component)CloneShallow(c);
				n.instanceId = ++cloneIds + 1000000000;
				n.gameObject = copy;
				if (n is MonoBehaviour mb) { mb.awoken = mb.onEnabled = mb.started = false; ResetCoroutines(mb); }
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.children.Where(t => !t.gameObject.destroyed)) {
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.SetParent(ct, false);
			}
			foreach (Component n in copy.components.Skip(1)) { Added(n); }
			return copy;
		}

		static void ResetCoroutines(MonoBehaviour mb)
		{
			typeof(MonoBehaviour).GetField("coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mb, new List<Coroutine>());
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(from);
					if (v == null) { continue; }
					object mapped;
					if (v is Object && map.TryGetValue(v, out mapped)) {
						f.SetValue(to, mapped);
					} else if (v is Events.UnityEventBase) {
						f.SetValue(to, Activator.CreateInstance(v.GetType()));
					} else if (v is IList list && !(v is Array) && list.GetType().IsGenericType && IsSerialized(f)) {
						var copy = (IList)Activator.CreateInstance(list.GetType());
						foreach (object item in list) { copy.Add(item != null && map.TryGetValue(item, out mapped) ? mapped : item); }
						f.SetValue(to, copy);
					} else if (v is Array arr && IsSerialized(f)) {
						var copy = (Array)arr.Clone();
						for (int i = 0; i < copy.Length; i++) {
							object item = copy.GetValue(i);
							if (item != null && map.TryGetValue(item, out mapped)) { copy.SetValue(mapped, i); }
						}
						f.SetValue(to, copy);
					}
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}
	}
}
