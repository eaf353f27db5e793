// Stand-in for UnityEngine.UI.GraphicRaycaster (Unity UI): reports the object under the pointer (as the host set it) when it lies within this raycaster's canvas.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : UIBehaviour
	{
		public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
		{
			GameObject over = EventSystem.current.pointerOverGameObject;
			if (over == null) return;
			for (Transform t = over.transform; t != null; t = t.parent)
				if (t == transform)
				{
					resultAppendList.Add(new RaycastResult { gameObject = over });
					return;
				}
		}
	}
}
