// Stand-in for UnityEngine.Events (Unity): UnityAction delegates and UnityEvent lists of listeners, invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> m_Listeners = new List<Delegate>();

		public void RemoveAllListeners() { m_Listeners.Clear(); }

		protected void Add(Delegate call) { if (call != null) m_Listeners.Add(call); }

		protected void Remove(Delegate call)
		{
			int i = m_Listeners.LastIndexOf(call);
			if (i >= 0) m_Listeners.RemoveAt(i);
		}

		// a copy, so listeners may add or remove listeners while the event runs
		protected Delegate[] Snapshot() => m_Listeners.ToArray();
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => Add(call);
		public void RemoveListener(UnityAction call) => Remove(call);
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => Add(call);
		public void RemoveListener(UnityAction<T0> call) => Remove(call);
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}
}
