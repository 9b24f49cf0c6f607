// Stand-in for the Unity engine: the player loop. Lifecycle messages are called by reflection like Unity (private
// methods too): Awake and OnEnable when added or activated, Start before the first frame, then each frame
// FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines; OnDisable and OnDestroy. Destroy
// happens at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Player
	{
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static int suspend;
		static readonly List<Component> suspended = new List<Component>();

		// ---------- messages ----------
		static MethodInfo FindMethod(Type type, string name)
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
				// Any message that returns an IEnumerator is started as a coroutine here. Unity
				// allows this for Start but reports an error for Update instead of running it.
				if (r is IEnumerator e && target is MonoBehaviour mb) { StartCoroutine(mb, e); }
			} catch (TargetInvocationException e) {
				StandIn.Report(e.InnerException);
			}
		}

		// ---------- lifecycle ----------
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
		/// <summary>Makes the object a root of its scene (a new object's: the scene being built, else the active one).</summary>
		internal static void MakeRoot(GameObject go)
		{
			go.sceneData = go.sceneData ?? SceneData.building ?? SceneData.Active;
			if (!go.sceneData.roots.Contains(go)) { go.sceneData.roots.Add(go); }
		}

		internal static void Detach(Transform t)
		{
			if (t.parentT != null) { t.parentT.children.Remove(t); } else if (t.gameObject.sceneData != null) { t.gameObject.sceneData.roots.Remove(t.gameObject); }
		}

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
			return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
				.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabledFlag));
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
				// Destroying a Transform destroys its whole GameObject in this stub. Unity refuses
				// to destroy a Transform, logs an error and leaves the object in place.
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
			while (pendingStart.Count > 0) {
				MonoBehaviour[] starting = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (MonoBehaviour mb in starting) {
					if (mb.started || mb.destroyed || !mb.onEnabled) { continue; }
					mb.started = true;
					Call(mb, "Start", null);
				}
			}
			// FixedUpdate runs exactly once per frame here; Unity runs it on its fixed timestep,
			// which can be zero or several times in one frame.
			Broadcast("FixedUpdate");
			Broadcast("Update");
			StandIn.RaiseFrame();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			StandIn.GuiLabels.Clear();
			// OnGUI is sent once per frame here; Unity sends it once for each GUI event, so
			// usually more than once per frame.
			Broadcast("OnGUI");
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
		/// <summary>Copies a GameObject (or a component's object) with its children and components, as Unity does.</summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
			// An original that is neither a GameObject nor a Component, such as a
			// ScriptableObject, fails this cast; Unity's Instantiate copies such objects as well.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			suspend++;
			try {
				GameObject copy = CloneTree(source, map);
				foreach (var pair in map.ToArray()) {
					if (pair.Key is Component c && !(c is Transform)) { CopyFields(c, (Component)pair.Value, map); }
				}
				copy.name = source.name + "(Clone)";
				if (position.HasValue) { copy.transform.position = position.Value; }
			} finally {
				Resume();
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			var copy = new GameObject(source.name);
			copy.active = source.active;
			copy.tag = source.tag;
			map[source] = copy;
			var st = (RectTransform)source.transform;
			var ct = (RectTransform)copy.transform;
			ct.localPosition = st.localPosition; ct.localEulerAngles = st.localEulerAngles; ct.localScale = st.localScale;
			ct.sizeDelta = st.sizeDelta; ct.pivot = st.pivot;
			map[st] = ct;
			foreach (Component c in source.components.Skip(1).Where(c => !c.destroyed)) {
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = copy;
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

		/// <summary>
		/// Copies what Unity copies: the enabled flag and the serialized fields (all fields of a stand-in, which hold its
		/// serialized state), references into the copied objects pointing at their copies. Other fields keep the values
		/// the new component's constructor gave them.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) { ((Behaviour)to).enabledFlag = b.enabledFlag; }
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (t.Assembly == typeof(Object).Assembly || IsSerialized(f)) { f.SetValue(to, Copy(f.GetValue(from), map)); }
				}
			}
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v is Object && map.TryGetValue(v, out mapped)) { return mapped; }
			if (v is Events.UnityEventBase e) {
				var copy = (Events.UnityEventBase)Activator.CreateInstance(v.GetType());
				copy.persistent.AddRange(e.persistent.Select(d => d.Target != null && map.TryGetValue(d.Target, out object to) ? Delegate.CreateDelegate(d.GetType(), to, d.Method) : d));
				return copy;
			}
			if (v is Array arr) {
				var copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) { copy.SetValue(Copy(copy.GetValue(i), map), i); }
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType) {
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) { copy.Add(Copy(item, map)); }
				return copy;
			}
			// A plain serializable object held in a field is returned as the same instance, so the
			// clone shares it with the original. Unity serializes such objects by value and gives
			// the clone its own copy.
			return v;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		/// <summary>The item type of an array or List, else null.</summary>
		internal static Type ItemType(Type t)
		{
			return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
		}

		/// <summary>What Unity puts in an unassigned serialized field of plain data: "", an empty array or list, or a new
		/// serializable object; null for anything else.</summary>
		internal static object Empty(Type t)
		{
			if (t == typeof(string)) { return ""; }
			if (t.IsArray) { return Array.CreateInstance(t.GetElementType(), 0); }
			bool data = ItemType(t) != null || t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
			return data && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : null;
		}
	}
}
