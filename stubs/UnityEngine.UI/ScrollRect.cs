// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): content/viewport references and a normalized scroll position mirrored on its scrollbar.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private RectTransform m_Content;
		[SerializeField] private RectTransform m_Viewport;
		[SerializeField] private Scrollbar m_VerticalScrollbar;
		[SerializeField] private float m_VerticalNormalizedPosition = 1f;

		public RectTransform content { get => m_Content; set => m_Content = value; }
		public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
		public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }

		// 1 is the top, 0 the bottom
		public float verticalNormalizedPosition
		{
			get => m_VerticalNormalizedPosition;
			set
			{
				m_VerticalNormalizedPosition = Mathf.Clamp01(value);
				if (m_VerticalScrollbar != null) m_VerticalScrollbar.value = m_VerticalNormalizedPosition;
			}
		}
	}
}
