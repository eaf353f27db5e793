// Stand-in for UnityEngine.UI.Selectable and Navigation (Unity UI): interactable state, selection through the EventSystem, explicit navigation links.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct Navigation
	{
		public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }

		public Mode mode { get; set; }
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
		public Selectable selectOnLeft { get; set; }
		public Selectable selectOnRight { get; set; }

		public static Navigation defaultNavigation => new Navigation { mode = Mode.Automatic };
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
	{
		[SerializeField] private bool m_Interactable = true;
		[SerializeField] private Navigation m_Navigation = Navigation.defaultNavigation;
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable
		{
			get => m_Interactable;
			set
			{
				m_Interactable = value;
				if (!value && IsSelected()) EventSystem.current.SetSelectedGameObject(null);
			}
		}

		public Navigation navigation { get => m_Navigation; set => m_Navigation = value; }

		// the graphic on the same object when none was given, as a freshly made control has
		public Image image
		{
			get { if (m_TargetGraphic == null && gameObject != null) m_TargetGraphic = GetComponent<Graphic>(); return m_TargetGraphic as Image; }
			set => m_TargetGraphic = value;
		}

		// a canvas group above that is not interactable (up to one that ignores its parents) blocks the control
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			return true;
		}

		protected bool IsSelected() => gameObject != null && EventSystem.current.currentSelectedGameObject == gameObject;

		public virtual void Select()
		{
			EventSystem es = EventSystem.current;
			if (es.alreadySelecting) return;
			es.SetSelectedGameObject(gameObject);
		}

		// a press selects the control (the look of hover/press states is the renderer's)
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
			if (IsActive() && IsInteractable() && navigation.mode != Navigation.Mode.None) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
		}
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}
}
