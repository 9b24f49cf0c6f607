// Stand-in for the Unity engine: JsonUtility with Unity's rules (public and [SerializeField] fields of the object's
// class and of [Serializable] classes, lists and arrays; no properties, no dictionaries), the work handed on to
// Newtonsoft.Json. Fields that hold engine objects are not written; read, a name gives a blank asset of that name
// and a JSON object a ScriptableObject with those fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings {
			ContractResolver = new UnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj) { return obj == null ? "" : JsonConvert.SerializeObject(obj, settings); }

		public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }

		/// <summary>Sets the fields of an asset from a parsed JSON object (Resources and AssetBundle).</summary>
		internal static void Overwrite(JToken json, object target)
		{
			using (JsonReader reader = json.CreateReader()) { JsonSerializer.Create(settings).Populate(reader, target); }
		}

		static bool IsSerializable(Type t)
		{
			Type item = Player.ItemType(t);
			return item == null ? IsElement(t) : (!t.IsArray || t.GetArrayRank() == 1) && IsElement(item);
		}

		static bool IsElement(Type t)
		{
			return t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr) || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)
				|| t.Assembly != typeof(object).Assembly && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsEngineObject(Type t) { return typeof(Object).IsAssignableFrom(Player.ItemType(t) ?? t); }

		class UnityContractResolver : DefaultContractResolver
		{
			static readonly ObjectConverter objectConverter = new ObjectConverter();

			public UnityContractResolver() { IgnoreSerializableInterface = true; }

			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				var fields = new List<MemberInfo>();
				for (Type t = type; t != null && !(t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t)); t = t.BaseType) {
					fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => Player.IsSerialized(f) && IsSerializable(f.FieldType)));
				}
				return fields;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				if (IsEngineObject(p.PropertyType)) {
					p.ShouldSerialize = o => false;
					if (typeof(Object).IsAssignableFrom(p.PropertyType)) { p.Converter = objectConverter; } else { p.ItemConverter = objectConverter; }
				} else {
					p.ValueProvider = new EmptyForNull(p.ValueProvider, p.PropertyType, member.DeclaringType);
				}
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type type)
			{
				JsonObjectContract c = base.CreateObjectContract(type);
				if (!type.IsValueType) {
					// Unity builds a class without running a constructor when it has no parameterless one.
					bool hasDefault = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
					c.DefaultCreator = () => hasDefault ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
					c.DefaultCreatorNonPublic = false;
				}
				if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(type)) {
					c.OnSerializingCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
					c.OnDeserializedCallbacks.Add((o, context) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
				}
				return c;
			}
		}

		/// <summary>Unity writes a null string as "", a null array or list as [] and a null serializable object with its defaults.</summary>
		class EmptyForNull : IValueProvider
		{
			readonly IValueProvider inner;
			readonly Type type, owner;

			public EmptyForNull(IValueProvider inner, Type type, Type owner) { this.inner = inner; this.type = type; this.owner = owner; }
			public void SetValue(object target, object value) { inner.SetValue(target, value); }

			public object GetValue(object target)
			{
				object v = inner.GetValue(target);
				if (v == null) { return type != owner ? Player.Empty(type) : null; }
				return Player.ItemType(type) == typeof(string) ? ((IEnumerable<string>)v).Select(x => x ?? "").ToArray() : v;
			}
		}

		class ObjectConverter : JsonConverter
		{
			public override bool CanWrite { get { return false; } }
			public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				JToken token = JToken.Load(reader);
				if (token.Type == JTokenType.String) { return StandIn.Asset(objectType, (string)token); }
				if (token.Type == JTokenType.Object && typeof(ScriptableObject).IsAssignableFrom(objectType) && !objectType.IsAbstract) {
					return ScriptableObject.CreateInstance(objectType, so => Overwrite(token, so));
				}
				return existingValue;
			}
		}
	}
}
