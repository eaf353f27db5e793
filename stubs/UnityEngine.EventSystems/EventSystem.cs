// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the current selection, and what the pointer is over.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		// the last enabled one; made on first use when the scene has none, as the host's UI needs one
		public static EventSystem current
		{
			get
			{
				s_Systems.RemoveAll(s => s == null);
				if (s_Systems.Count == 0)
				{
					var go = new GameObject("EventSystem");
					DontDestroyOnLoad(go);
					EventSystem es = go.AddComponent<EventSystem>();
					if (!s_Systems.Contains(es)) s_Systems.Add(es);
				}
				return s_Systems[s_Systems.Count - 1];
			}
			set
			{
				if (value == null) return;
				s_Systems.Remove(value);
				s_Systems.Add(value);
			}
		}

		private GameObject m_CurrentSelected;
		private bool m_Selecting;
		private GameObject m_PointerOver;

		public GameObject currentSelectedGameObject => m_CurrentSelected;
		public bool alreadySelecting => m_Selecting;

		protected override void OnEnable() { current = this; }
		protected override void OnDisable() { s_Systems.Remove(this); }

		public void SetSelectedGameObject(GameObject selected) => SetSelectedGameObject(selected, new BaseEventData(this));

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
			if (selected == m_CurrentSelected) return;
			m_Selecting = true;
			try
			{
				GameObject old = m_CurrentSelected;
				m_CurrentSelected = selected;
				if (old != null) ExecuteEvents.Execute(old, pointer, ExecuteEvents.deselectHandler);
				if (selected != null) ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
			}
			finally { m_Selecting = false; }
		}

		// The object the host last sent a pointer-enter to (cleared by its pointer-exit), while it is active.
		public GameObject pointerOverGameObject
		{
			get => m_PointerOver != null && m_PointerOver.activeInHierarchy ? m_PointerOver : null;
			set => m_PointerOver = value;
		}

		public bool IsPointerOverGameObject() => pointerOverGameObject != null;

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			GameObject over = pointerOverGameObject;
			if (over != null) raycastResults.Add(new RaycastResult { gameObject = over });
		}
	}
}
