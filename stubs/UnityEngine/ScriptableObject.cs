// Stand-in for UnityEngine.ScriptableObject (Unity engine core): data objects; CreateInstance runs Awake and OnEnable.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			// Unity makes the object even when the class only declares constructors with parameters (none of them runs).
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			ScriptableObject so;
			if (ctor != null) so = (ScriptableObject)ctor.Invoke(null);
			else { so = (ScriptableObject)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); so.Register(); }
			so.Init();
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			return null;
		}
		internal void Init() { Send("Awake"); Send("OnEnable"); }
		internal void Send(string message)
		{
			for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { m.Invoke(this, null); } catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				return;
			}
		}
	}
}
