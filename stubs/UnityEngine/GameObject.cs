// Stand-in for UnityEngine.GameObject (Unity engine core): component list, activation with activeSelf/activeInHierarchy, scene, tags, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal SceneManagement.Scene m_Scene;
		Transform m_Transform;
		/// <summary>
		/// Unity's layer is a property that rejects values outside 0 to 31; this field takes any
		/// int.
		/// </summary>
		public int layer;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { m_Scene = SceneManagement.SceneManager.GetActiveScene(); }
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool raw)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.Attach(this);
		}

		internal void ReplaceTransform(Transform nt)
		{
			Transform old = m_Transform;
			nt.m_GameObject = this;
			nt.CopyLocal(old);
			nt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = nt;
			foreach (Transform c in old.m_Children) { c.m_Parent = nt; nt.m_Children.Add(c); }
			old.m_Children.Clear();
			m_Components[0] = nt;
			m_Transform = nt;
			old.MarkDestroyed();
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		/// <summary>
		/// Unity rejects a tag that is not defined in the project with a UnityException; here any
		/// string is stored, and CompareTag is plain string equality.
		/// </summary>
		public string tag { get => m_Tag; set => m_Tag = value; }
		public bool CompareTag(string tag) => m_Tag == tag;
		public SceneManagement.Scene scene => m_Transform.root.gameObject.m_Scene;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.ActivateTree(this);
			else if (was && !now) Engine.DeactivateTree(this);
		}

		// Calls the named method (no arguments) on every MonoBehaviour of this object that has it.
		public void SendMessage(string methodName)
		{
			// Unity's SendMessage reports an error when no component has the method; here a
			// missing method is passed over silently.
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				mb.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(mb, null);
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(RectTransform))
			{
				if (!(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
				return m_Transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			// No check is made for a DisallowMultipleComponent attribute, which Unity honours by
			// refusing a second copy.
			var c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			if (c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() => Comps(typeof(T)).Cast<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Comps(typeof(T)).Cast<T>()); }
		public Component[] GetComponents(Type type) => Comps(type).ToArray();
		internal IEnumerable<Component> Comps(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToList();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => InChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(InChildren(typeof(T), includeInactive).Cast<T>()); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();
		internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			var res = new List<Component>();
			Walk(this, type, includeInactive, res);
			return res;
		}
		static void Walk(GameObject g, Type type, bool includeInactive, List<Component> res)
		{
			if (g.m_Destroyed || (!includeInactive && !g.activeInHierarchy)) return;
			res.AddRange(g.Comps(type));
			foreach (Transform c in g.m_Transform.m_Children.ToArray()) Walk(c.m_GameObject, type, includeInactive, res);
		}

		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
		public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);
		public Component GetComponentInParent(Type type, bool includeInactive) => InParent(type, includeInactive).FirstOrDefault();
		internal IEnumerable<Component> InParent(Type type, bool includeInactive)
		{
			var res = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
				if (includeInactive || t.m_GameObject.activeInHierarchy) res.AddRange(t.m_GameObject.Comps(type));
			return res;
		}

		// ---- find ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string n = name.TrimStart('/');
				string first = n.Split('/')[0];
				foreach (GameObject g in Engine.LiveGameObjects())
					if (g.transform.m_Parent == null && g.name == first && g.activeInHierarchy)
					{
						if (first == n) return g;
						Transform t = g.transform.Find(n.Substring(first.Length + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return Engine.LiveGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}
}
