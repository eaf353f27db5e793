// Stand-in for UnityEngine.Object (Unity engine core): names, instance ids, Destroy at end of frame, ==null after destroy, Instantiate cloning, FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{

	public class Object
	{
		static int s_NextId;
		static readonly List<Object> s_All = new List<Object>();
		static int s_Dead;
		/// Live objects in creation order (destroyed ones are dropped lazily).
		internal static List<Object> s_Live { get { if (s_Dead > 0) { s_All.RemoveAll(o => o.m_Destroyed); s_Dead = 0; } return s_All; } }
		internal bool m_Destroyed, m_DestroyPending;
		int m_Id;
		string m_Name = "";

		public Object() => Register();
		internal void Register() { m_Id = ++s_NextId; s_All.Add(this); }

		public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
		public override int GetHashCode() => m_Id;
		public override bool Equals(object other) => other is Object o ? this == o : (other == null && m_Destroyed);
		public override string ToString() => m_Name + " (" + GetType().FullName + ")";

		/// <summary>
		/// Only a destroyed object counts as null here, unlike Unity, where a MonoBehaviour made
		/// with new has no native object behind it and already compares equal to null.
		/// </summary>
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);

		// ---- destroy ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) { Engine.DelayedDestroy(obj, Time.time + t); return; }
			if (obj.m_DestroyPending) return;
			obj.m_DestroyPending = true;
			Engine.s_PendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
		/// <summary>
		/// allowDestroyingAssets is ignored and any object is destroyed at once, unlike Unity,
		/// which refuses to destroy an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
		internal virtual void OnDestroyInternal() { if (!m_Destroyed) { m_Destroyed = true; s_Dead++; } }
		internal void MarkDestroyed() => OnDestroyInternal();

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			go.transform.root.gameObject.m_Scene = SceneManagement.Scene.DontDestroyScene;
		}

		// ---- find ----
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
		public static Object FindObjectOfType(Type type) => FindObjectOfType(type, false);
		public static Object FindObjectOfType(Type type, bool includeInactive) => Find(type, includeInactive).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T), false).Cast<T>().ToArray();
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Find(typeof(T), includeInactive).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) => Find(type, false).ToArray();
		public static Object[] FindObjectsOfType(Type type, bool includeInactive) => Find(type, includeInactive).ToArray();
		static IEnumerable<Object> Find(Type type, bool includeInactive)
		{
			foreach (Object o in s_Live.ToArray())
			{
				if (o.m_Destroyed || !type.IsInstanceOfType(o)) continue;
				if (!includeInactive)
				{
					if (o is GameObject g && !g.activeInHierarchy) continue;
					if (o is Component c && (c.gameObject == null || !c.gameObject.activeInHierarchy)) continue;
				}
				yield return o;
			}
		}

		// ---- instantiate ----
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, position, rotation);
		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);
	}

	// Copies Unity-serialized state: public / [SerializeField] fields (not [NonSerialized]), deep for lists, arrays and
	// [Serializable] classes; Unity Object references inside the cloned hierarchy are remapped to their clones.
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var c = (ScriptableObject)Create(so.GetType());
				c.name = so.name + "(Clone)";
				CopyFields(so, c, new Dictionary<Object, Object>());
				c.Init();
				return c;
			}
			if (original is GameObject || original is Component)
			{
				GameObject src = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object>();
				GameObject clone = CloneTree(src, map);
				clone.name = src.name + "(Clone)";
				foreach (var kv in map) if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, kv.Value, map);
				Transform t = clone.transform, st = src.transform;
				if (parent != null)
				{
					t.SetParentRaw(parent);
					// With instantiateInWorldSpace only the world position and rotation are
					// copied, and the local scale stays the source's. Unity also adjusts the scale
					// so that the clone keeps its world scale under the new parent.
					if (worldSpace && !pos.HasValue) { t.position = st.position; t.rotation = st.rotation; }
				}
				if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
				clone.m_Scene = SceneManagement.SceneManager.GetActiveScene();
				Engine.ActivateTree(clone);
				return original is GameObject ? clone : map[original];
			}
			var o = Create(original.GetType());
			o.name = original.name + "(Clone)";
			CopyFields(original, o, new Dictionary<Object, Object>());
			return o;
		}

		internal static Object Create(Type t) => (Object)Activator.CreateInstance(t, true);

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, true);
			go.m_ActiveSelf = src.m_ActiveSelf; go.layer = src.layer; go.tag = src.tag;
			map[src] = go;
			Transform st = src.transform;
			if (st is RectTransform) go.ReplaceTransform(new RectTransform());
			Transform t = go.transform;
			map[st] = t;
			t.CopyLocal(st);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var nc = (Component)Create(c.GetType());
				nc.Attach(go);
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				map[c] = nc;
			}
			foreach (Transform ch in st.m_Children.ToArray())
			{
				if (ch.m_Destroyed) continue;
				GameObject cg = CloneTree(ch.gameObject, map);
				cg.transform.SetParentRaw(t);
			}
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		internal static FieldInfo[] SerializedFields(Type type)
		{
			lock (s_Fields)
			{
				if (s_Fields.TryGetValue(type, out var fs)) return fs;
				var list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// the stand-in's own built-in components/assets keep their state in plain fields: copy them all
						if (t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t)) { list.Add(f); continue; }
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.GetCustomAttributes(true).Any(a => a.GetType().Name == "OdinSerializeAttribute" || a.GetType().Name == "SerializeReference"))
							list.Add(f);
					}
				return s_Fields[type] = list.ToArray();
			}
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, Clone(f.GetValue(src), map, 0));
		}

		static bool IsSerializableType(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			for (; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				if (t.IsDefined(typeof(SerializableAttribute), false)) return t.Namespace == null || !t.Namespace.StartsWith("System");
			return false;
		}

		static object Clone(object v, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null here. When Unity's serializer copies an object, it fills a
			// null field of a [Serializable] class type with a new instance, unless the field is
			// marked [SerializeReference].
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
			if (t.IsValueType)
			{
				if (t.Namespace == "UnityEngine" || !IsSerializableType(t)) return v;
				object box = v;
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(box, Clone(f.GetValue(v), map, depth + 1));
				return box;
			}
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Clone(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var src = (IList)v; var nl = (IList)Activator.CreateInstance(t, src.Count);
				foreach (object e in src) nl.Add(Clone(e, map, depth + 1));
				return nl;
			}
			// Dictionary fields are deep-copied here. Unity's serializer does not store
			// dictionaries, so a clone made in Unity gets only what its own constructor and field
			// initializers give.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				var src = (IDictionary)v; var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in src) nd[Clone(e.Key, map, depth + 1)] = Clone(e.Value, map, depth + 1);
				return nd;
			}
			if (IsSerializableType(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object n = Activator.CreateInstance(t, true);
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(n, Clone(f.GetValue(v), map, depth + 1));
				return n;
			}
			// Anything else, such as an instance of a class without [Serializable], is copied by
			// reference, so source and clone share it. Unity does not serialize such a field and
			// leaves the clone's own initial value.
			return v;
		}
	}
}
