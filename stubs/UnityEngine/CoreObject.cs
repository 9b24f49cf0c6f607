// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject). Destroyed objects compare equal to null, as in Unity; lifecycle messages run through Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61, DontSave = 52 }

	public partial class Object
	{
		static int nextInstanceId;
		internal int instanceId = ++nextInstanceId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Player.Clone(original, null, false, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Player.Clone(original, parent, false, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Player.Clone(original, parent, worldPositionStays, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Player.Clone(original, null, true, position); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Player.Clone(original, parent, true, position); }
		public static Object Instantiate(Object original) { return Player.Clone(original, null, false, null); }
		public static Object Instantiate(Object original, Transform parent) { return Player.Clone(original, parent, false, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Player.Clone(original, null, true, position); }

		public static void Destroy(Object obj) { Player.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Player.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }
		[Obsolete("use Destroy")]
		public static void DestroyObject(Object obj) { Player.Destroy(obj, 0f); }
		[Obsolete("use Destroy")]
		public static void DestroyObject(Object obj, float t) { Player.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Player.DontDestroyOnLoad(target); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type) { return Player.FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Player.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type) { return Player.FindObjectsOfType(type).ToArray(); }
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
			Player.Created(this);
			AttachTransform(new RectTransform());
			foreach (Type t in components) { AddComponent(t); }
		}
		internal GameObject(string name, bool bare) { this.name = name; }
		internal void AttachTransform(Transform t) { t.gameObject = this; this.components.Add(t); }

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); } }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(transform.root.gameObject.sceneData); } }
		public bool CompareTag(string t) { return tag == t; }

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
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
					if (req != null && GetComponent(req) == null) { AddComponent(req); }
				}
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
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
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
		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) {
				if (includeInactive || t.gameObject.activeInHierarchy) { list.AddRange(t.gameObject.GetComponents<T>()); }
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb) { Player.Call(mb, methodName, value); }
			}
		}

		public static GameObject Find(string name) { return Player.Find(name); }
		public static GameObject FindGameObjectWithTag(string tag) { return Player.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Player.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public partial class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) { go.name = value; } else { base.name = value; } } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return go.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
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
		public bool isActiveAndEnabled { get { return enabledFlag && go != null && go.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Player.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) { if (c.Holds(routine)) { c.Stop(); } } }
		public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.Stop(); } }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) { c.Stop(); } }
		public static void print(object message) { Console.WriteLine(message); }
	}

	public partial class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return CreateInstance(type, null); }

		/// <summary>Creates the object, lets <paramref name="fill"/> set its fields (a loaded asset), then runs Awake and OnEnable.</summary>
		internal static ScriptableObject CreateInstance(Type type, Action<ScriptableObject> fill)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			if (fill != null) { fill(so); } else { SetEmptyFields(so); }
			Player.Call(so, "Awake", null);
			Player.Call(so, "OnEnable", null);
			return so;
		}

		/// <summary>Unity gives a new asset's serialized strings, arrays, lists and plain serializable classes empty values.</summary>
		static void SetEmptyFields(object o)
		{
			for (Type t = o.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Type ft = f.FieldType;
					if (!Player.IsSerialized(f) || f.GetValue(o) != null) { continue; }
					if (ft == typeof(string)) { f.SetValue(o, ""); }
					else if (ft.IsArray) { f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0)); }
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(o, Activator.CreateInstance(ft)); }
					else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null) { f.SetValue(o, Activator.CreateInstance(ft)); }
				}
			}
		}
	}
}
