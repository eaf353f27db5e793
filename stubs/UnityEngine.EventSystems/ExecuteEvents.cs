// Stand-in for UnityEngine.EventSystems.ExecuteEvents (Unity UI): sends an event to the enabled handlers on a GameObject; the host's way to click, hover and select.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(d as PointerEventData);
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(d as PointerEventData);
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(d as PointerEventData);
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(d as PointerEventData);
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(d as PointerEventData);
		public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(d as PointerEventData);
		public static EventFunction<ISelectHandler> selectHandler { get; } = (h, d) => h.OnSelect(d);
		public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, d) => h.OnDeselect(d);
		public static EventFunction<ISubmitHandler> submitHandler { get; } = (h, d) => h.OnSubmit(d);

		private static bool ShouldReceive(Component c) => !(c is Behaviour b) || b.isActiveAndEnabled;

		/// Calls functor on every active and enabled component of target implementing T; true when one did.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null || functor == null) return false;
			TrackPointer(target, functor);
			var handlers = new List<T>();
			foreach (Component c in target.GetComponents<Component>())
				if (c is T h && ShouldReceive(c)) handlers.Add(h);
			foreach (T h in handlers)
			{
				if (h is Component c && (c == null || !ShouldReceive(c))) continue;
				try { functor(h, eventData); }
				catch (System.Exception e) { Debug.LogException(e); }
			}
			return handlers.Count > 0;
		}

		/// The nearest object from root upwards that has an enabled T handler.
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				foreach (Component c in t.gameObject.GetComponents<Component>())
					if (c is T && ShouldReceive(c)) return t.gameObject;
			return null;
		}

		/// Sends the event to the nearest object from root upwards that handles it (a click on a button's label reaches the button).
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			GameObject handler = GetEventHandler<T>(root);
			if (handler == null) return null;
			Execute(handler, eventData, functor);
			return handler;
		}

		private static void TrackPointer<T>(GameObject target, EventFunction<T> functor)
		{
			if ((object)functor == pointerEnterHandler) EventSystem.current.pointerOverGameObject = target;
			else if ((object)functor == pointerExitHandler && EventSystem.current.pointerOverGameObject == target) EventSystem.current.pointerOverGameObject = null;
		}
	}
}
