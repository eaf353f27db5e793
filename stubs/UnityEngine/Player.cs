// Stand-in for the Unity player loop (Unity engine core): life-cycle dispatch, frame phases, destroy queue, and the host-facing StandInPlayer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandInPlayer
	{
		public static Action<string> SceneBuilder;
		public static bool QuitRequested => Application.s_QuitRequested;
		public static void LoadFirstScene(string name) { SceneManagement.SceneManager.LoadScene(name); Engine.ProcessPendingScene(); }
		public static void RunFrame() => Engine.RunFrame();
		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) Engine.RunFrame(); }
		public static void PressKey(KeyCode key) => Input.Press(key);
		public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
		public static void SetMousePosition(Vector3 position) => Input.s_MousePosition = position;
		public static void ClickMouse(int button) => Input.Click(button);
		public static IEnumerable<GameObject> AllGameObjects() => Engine.LiveGameObjects();
	}

	internal static class Engine
	{
		internal static readonly List<Object> s_PendingDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, float>> s_DelayedDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

		internal static IEnumerable<GameObject> LiveGameObjects() => Object.s_Live.OfType<GameObject>().Where(g => !g.m_Destroyed).ToList();

		// ---- messages ----
		internal enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, Count }
		static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
		static MethodInfo[] Messages(Type type)
		{
			if (s_Messages.TryGetValue(type, out var ms)) return ms;
			ms = new MethodInfo[(int)Msg.Count];
			for (int i = 0; i < ms.Length; i++)
			{
				string n = ((Msg)i).ToString();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && ms[i] == null; t = t.BaseType)
					ms[i] = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == n && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition);
			}
			return s_Messages[type] = ms;
		}
		internal static bool Has(MonoBehaviour mb, Msg msg) => Messages(mb.GetType())[(int)msg] != null;
		internal static void Call(MonoBehaviour mb, Msg msg)
		{
			MethodInfo m = Messages(mb.GetType())[(int)msg];
			if (m == null) return;
			try
			{
				object r = m.Invoke(mb, null);
				if (r is IEnumerator e && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		// ---- activation ----
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Awoken || mb.m_Destroyed) return;
			mb.m_Awoken = true;
			s_Behaviours.Add(mb);
			Call(mb, Msg.Awake);
			if (!mb.m_Destroyed && mb.m_Enabled && mb.gameObject.activeInHierarchy) CallEnable(mb);
		}
		internal static void CallEnable(MonoBehaviour mb)
		{
			if (mb.m_OnEnabled || mb.m_Destroyed) return;
			mb.m_OnEnabled = true;
			Call(mb, Msg.OnEnable);
		}
		internal static void CallDisable(MonoBehaviour mb)
		{
			if (!mb.m_OnEnabled) return;
			mb.m_OnEnabled = false;
			Call(mb, Msg.OnDisable);
		}
		internal static void ActivateTree(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
				if (!go.activeInHierarchy) return;
				if (!mb.m_Awoken) Wake(mb);
				else if (mb.m_Enabled) CallEnable(mb);
			}
			foreach (Transform ch in go.transform.m_Children.ToArray())
				if (ch.gameObject.m_ActiveSelf) ActivateTree(ch.gameObject);
		}
		internal static void DeactivateTree(GameObject go) => DeactivateRec(go, true);
		static void DeactivateRec(GameObject go, bool root)
		{
			if (!root && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) { CallDisable(mb); mb.StopAllCoroutines(); }
			foreach (Transform ch in go.transform.m_Children.ToArray()) DeactivateRec(ch.gameObject, false);
		}

		// ---- destroy ----
		internal static void DelayedDestroy(Object o, float at) => s_DelayedDestroy.Add(new KeyValuePair<Object, float>(o, at));
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			switch (obj)
			{
				case GameObject go:
					if (go.activeInHierarchy) DeactivateTree(go);
					DestroyTree(go);
					go.transform.m_Parent?.m_Children.Remove(go.transform);
					go.transform.m_Parent = null;
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				case Component c:
					DestroyComponent(c);
					c.gameObject.m_Components.Remove(c);
					break;
				case ScriptableObject so:
					so.Send("OnDisable"); so.Send("OnDestroy");
					obj.OnDestroyInternal();
					break;
				default:
					obj.OnDestroyInternal();
					break;
			}
		}
		static void DestroyTree(GameObject go)
		{
			if (go.m_Destroyed) return;
			go.m_Destroyed = true;
			foreach (Transform ch in go.transform.m_Children.ToArray()) DestroyTree(ch.gameObject);
			foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
			go.OnDestroyInternal();
		}
		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				CallDisable(mb);
				mb.StopAllCoroutines();
				if (mb.m_Awoken) Call(mb, Msg.OnDestroy);
				s_Behaviours.Remove(mb);
			}
			c.OnDestroyInternal();
		}

		// ---- scenes ----
		internal static string s_PendingScene;
		internal static void ProcessPendingScene()
		{
			while (s_PendingScene != null)
			{
				string name = s_PendingScene; s_PendingScene = null;
				foreach (GameObject g in LiveGameObjects())
					if (g.transform.m_Parent == null && !g.m_Destroyed && g.m_Scene.handle != SceneManagement.Scene.DontDestroyScene.handle) DestroyNow(g);
				foreach (Object o in s_PendingDestroy.ToArray()) if (o.m_Destroyed) s_PendingDestroy.Remove(o);
				SceneManagement.Scene scene = SceneManagement.SceneManager.BeginLoad(name);
				StandInPlayer.SceneBuilder?.Invoke(name);
				SceneManagement.SceneManager.EndLoad(scene);
			}
		}

		// ---- frame ----
		internal static bool s_InFrame;
		internal static void RunFrame()
		{
			s_InFrame = true;
			try { FramePhases(); } finally { s_InFrame = false; }
			Time.Advance();
			Input.EndFrame();
		}
		static void FramePhases()
		{
			ProcessPendingScene();
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed) { mb.m_Started = true; any = true; Call(mb, Msg.Start); }
			}
			if (Time.timeScale > 0f)
			{
				Time.s_InFixed = true;
				while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + Time.deltaTime + 1e-6)
				{
					Time.s_FixedTime += Time.fixedDeltaTime;
					Each(Msg.FixedUpdate);
					Rigidbody.StepAll(Time.fixedDeltaTime);
					Resume(Coroutine.Wait.FixedUpdate);
				}
				Time.s_InFixed = false;
			}
			Each(Msg.Update);
			// Animators tick before coroutines waiting on null or WaitForSeconds resume. Unity
			// resumes those coroutines after Update and before its internal animation update.
			Animator.TickAll();
			Resume(Coroutine.Wait.Frame);
			foreach (var kv in s_DelayedDestroy.ToArray())
				if (Time.time >= kv.Value - 1e-6f) { s_DelayedDestroy.Remove(kv); Object.Destroy(kv.Key); }
			Each(Msg.LateUpdate);
			Resume(Coroutine.Wait.EndOfFrame);
			while (s_PendingDestroy.Count > 0)
			{
				Object[] list = s_PendingDestroy.ToArray();
				s_PendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}
		static void Each(Msg msg)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_OnEnabled && !mb.m_Destroyed && Has(mb, msg)) Call(mb, msg);
		}
		static void Resume(Coroutine.Wait phase)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (c.Ready(phase)) c.Step();
		}
	}
}
