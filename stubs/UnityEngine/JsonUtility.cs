// Stand-in for UnityEngine.JsonUtility (Unity engine core): Unity's field rules (public / [SerializeField], no properties, no Object references) handed to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			FloatFormatHandling = FloatFormatHandling.DefaultValue,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			Converters = { new RectConverter() },
		};

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
			using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
				JsonSerializer.Create(s_Settings).Serialize(w, obj);
			return sw.ToString();
		}
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			return JsonConvert.DeserializeObject(json, type, s_Settings);
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			// A null target is silently ignored in this stub, unlike Unity, which throws
			// ArgumentNullException for it. An empty or null string returns early in both.
			if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
			JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
		}

		internal static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			// Fields that hold UnityEngine.Object references are skipped entirely in this stub,
			// unlike Unity, which writes them as an instance ID.
			if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		sealed class UnityFieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				var res = new List<MemberInfo>();
				var names = new HashSet<string>();
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
						if (!IsSerializable(f.FieldType, true) || !names.Add(f.Name)) continue;
						res.Add(f);
					}
				return res;
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				var f = (FieldInfo)member;
				p.ValueProvider = new NonNullProvider(f);
				return p;
			}
			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
				{
					c.DefaultCreator = () => objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
						? Activator.CreateInstance(objectType, true)
						: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
					c.DefaultCreatorNonPublic = false;
				}
				return c;
			}
		}

		// Unity writes null strings as "", null lists as [] and null serializable objects as default instances.
		sealed class NonNullProvider : IValueProvider
		{
			readonly FieldInfo m_Field;
			public NonNullProvider(FieldInfo f) { m_Field = f; }
			public void SetValue(object target, object value) => m_Field.SetValue(target, value);
			public object GetValue(object target)
			{
				object v = m_Field.GetValue(target);
				if (v != null) return v;
				Type t = m_Field.FieldType;
				if (t == typeof(string)) return "";
				if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
				try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return null; }
			}
		}

		sealed class RectConverter : JsonConverter<Rect>
		{
			public override void WriteJson(JsonWriter w, Rect r, JsonSerializer s)
			{
				w.WriteStartObject();
				w.WritePropertyName("x"); w.WriteValue(r.x); w.WritePropertyName("y"); w.WriteValue(r.y);
				w.WritePropertyName("width"); w.WriteValue(r.width); w.WritePropertyName("height"); w.WriteValue(r.height);
				w.WriteEndObject();
			}
			public override Rect ReadJson(JsonReader reader, Type t, Rect existing, bool has, JsonSerializer s)
			{
				var o = Newtonsoft.Json.Linq.JObject.Load(reader);
				return new Rect((float?)o["x"] ?? 0f, (float?)o["y"] ?? 0f, (float?)o["width"] ?? 0f, (float?)o["height"] ?? 0f);
			}
		}
	}
}
