// Stand-in for UnityEngine.UI layout components (Unity UI): LayoutElement, Horizontal/VerticalLayoutGroup, ContentSizeFitter keep their settings; arranging is the renderer's.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour
	{
		[SerializeField] private bool m_IgnoreLayout;
		public bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] private RectOffset m_Padding = new RectOffset();
		public RectOffset padding { get => m_Padding; set => m_Padding = value; }
	}

	/// <summary>
	/// Unlike Unity's layout groups, which place their children, these keep padding and spacing
	/// only and move nothing.
	/// </summary>
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] private float m_Spacing;
		public float spacing { get => m_Spacing; set => m_Spacing = value; }
	}

	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	[RequireComponent(typeof(RectTransform))]
	public class ContentSizeFitter : UIBehaviour { }
}
