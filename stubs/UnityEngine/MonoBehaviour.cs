// Stand-in for UnityEngine.MonoBehaviour (Unity engine core): life-cycle messages found by reflection, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// StartCoroutine registers a Coroutine with its owner and Engine.s_Coroutines and steps it at
	/// once. Step runs the top enumerator of a stack until it yields a wait, pushing yielded
	/// enumerators so nested routines run inline. The yield sets what Ready waits for: null or an
	/// unknown value waits for a later frame, WaitForSeconds for a later frame and Time.time
	/// reaching the target, and a finished coroutine or completed AsyncOperation for nothing. A
	/// thrown exception is logged and ends the routine, and finishing steps each idle coroutine
	/// waiting on it.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnabled;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_Destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			m_Coroutines.Add(c);
			Engine.s_Coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal enum Wait { None, Frame, Seconds, Realtime, EndOfFrame, FixedUpdate, Routine, Async }
		internal Wait m_Wait;
		internal double m_Until;
		internal int m_Frame;
		internal Coroutine m_WaitingOn;
		internal AsyncOperation m_Async;
		internal bool m_Done, m_Running;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

		internal void Stop()
		{
			if (m_Done) return;
			m_Done = true; m_Stack.Clear();
			m_Owner.m_Coroutines.Remove(this);
			Engine.s_Coroutines.Remove(this);
		}

		internal bool Ready(Wait phase)
		{
			if (m_Done || m_Running) return false;
			switch (m_Wait)
			{
				case Wait.Frame: return phase == Wait.Frame && Time.frameCount > m_Frame;
				case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > m_Frame && Time.time >= m_Until - 1e-6;
				case Wait.Realtime: return phase == Wait.Frame && Time.frameCount > m_Frame && Time.unscaledTime >= m_Until - 1e-6;
				case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
				case Wait.FixedUpdate: return phase == Wait.FixedUpdate;
				case Wait.Routine: return m_WaitingOn == null || m_WaitingOn.m_Done;
				case Wait.Async: return phase == Wait.Frame && (m_Async == null || m_Async.isDone);
			}
			return false;
		}

		internal void Step()
		{
			if (m_Done) return;
			m_Running = true;
			m_Wait = Wait.None; m_WaitingOn = null; m_Async = null;
			try
			{
				while (m_Stack.Count > 0 && !m_Done)
				{
					IEnumerator top = m_Stack.Peek();
					bool more;
					try { more = top.MoveNext(); }
					catch (Exception e) { Debug.LogException(e); Finish(); return; }
					if (m_Done) return;
					if (!more) { m_Stack.Pop(); continue; }
					object cur = top.Current;
					m_Frame = Engine.s_InFrame ? Time.frameCount : Time.frameCount - 1;
					switch (cur)
					{
						case null: m_Wait = Wait.Frame; return;
						case WaitForSeconds w: m_Wait = Wait.Seconds; m_Until = Time.time + w.m_Seconds; return;
						case WaitForEndOfFrame _: m_Wait = Wait.EndOfFrame; return;
						case WaitForFixedUpdate _: m_Wait = Wait.FixedUpdate; return;
						case Coroutine c: if (c.m_Done || c == this) continue; m_Wait = Wait.Routine; m_WaitingOn = c; return;
						case AsyncOperation a: if (a.isDone) continue; m_Wait = Wait.Async; m_Async = a; return;
						case IEnumerator e: m_Stack.Push(e); continue;
						default: m_Wait = Wait.Frame; return;
					}
				}
				Finish();
			}
			finally { m_Running = false; }
		}

		void Finish()
		{
			Stop();
			foreach (Coroutine w in Engine.s_Coroutines.ToArray())
				if (w.m_Wait == Wait.Routine && w.m_WaitingOn == this && !w.m_Running) w.Step();
		}
	}

	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_Until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0f) m_Until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < m_Until - 1e-6f) return true;
				m_Until = -1f; return false;
			}
		}
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => !m_Predicate();
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => m_Predicate();
	}
}
