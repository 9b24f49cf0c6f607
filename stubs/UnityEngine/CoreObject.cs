// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject). Destroyed objects compare equal to null, as in Unity; lifecycle messages run through Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original, null); }
		/// <summary>
		/// The rotation argument is ignored in this stub, so the copy keeps the original's
		/// rotation; Unity applies the given rotation.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Player.Clone(original, position); }

		public static void Destroy(Object obj) { Player.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Player.Destroy(obj, t); }
		[Obsolete("use Destroy")]
		public static void DestroyObject(Object obj) { Player.Destroy(obj, 0f); }
		public static void DontDestroyOnLoad(Object target) { Player.DontDestroyOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Player.FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Player.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool prefab;
		internal SceneData sceneData;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Player.MakeRoot(this);
			AttachTransform();
			foreach (Type t in components) { AddComponent(t); }
		}
		/// <summary>A prefab: an object outside every scene that doesn't wake (its copies do).</summary>
		internal GameObject(string name, bool prefab) { this.name = name; this.prefab = prefab; AttachTransform(); }
		void AttachTransform() { components.Add(new RectTransform { gameObject = this }); }

		public Transform transform { get { return (Transform)components[0]; } }
		internal string tag = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); } }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.gameObject.sceneData); } }

		public void SetActive(bool value)
		{
			if (active == value) { return; }
			bool was = activeInHierarchy;
			active = value;
			Player.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(rc.type) == null) { AddComponent(rc.type); }
			}
			if (typeof(Transform).IsAssignableFrom(type)) { return GetComponent(type); }
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Player.Added(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		internal T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) { return; }
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) { Collect(child.gameObject, includeInactive, list); }
		}
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
		public T[] GetComponentsInParent<T>()
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) {
				if (t.gameObject.activeInHierarchy) { list.AddRange(t.gameObject.GetComponents<T>()); }
			}
			return list.ToArray();
		}

		/// <summary>
		/// Only a whole-name match is tried here; Unity also accepts a path such as "Parent/Child"
		/// to find a child object.
		/// </summary>
		public static GameObject Find(string name) { return Player.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Player.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return gameObject.GetComponentsInParent<T>(); }
	}

	public partial class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) { return; }
				enabledFlag = value;
				Player.EnabledChanged(this);
			}
		}
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) { if (c.Holds(routine)) { c.Stop(); } } }
		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.Stop(); } }
		internal void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) { c.Stop(); } }
	}

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return CreateInstance(type, null); }

		/// <summary>Creates the object, lets <paramref name="fill"/> set its fields (a loaded asset), then runs Awake and OnEnable.
		/// A new asset's serialized strings, arrays, lists and plain serializable objects start empty, as in Unity.</summary>
		internal static ScriptableObject CreateInstance(Type type, Action<ScriptableObject> fill)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			if (fill != null) {
				fill(so);
			} else {
				for (Type t = type; t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (Player.IsSerialized(f) && f.GetValue(so) == null) { f.SetValue(so, Player.Empty(f.FieldType)); }
					}
				}
			}
			Player.Call(so, "Awake", null);
			Player.Call(so, "OnEnable", null);
			return so;
		}
	}
}
