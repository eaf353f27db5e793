// Stand-in for Cinemachine's virtual camera: each frame it turns to look at its LookAt target, and the main camera takes
// its pose (as Cinemachine's brain on the main camera does). Without a target it does nothing.
using UnityEngine;

namespace Cinemachine
{
	public class CinemachineVirtualCamera : MonoBehaviour
	{
		public Transform LookAt;

		void LateUpdate()
		{
			if (LookAt == null || Camera.main == null) return;
			transform.LookAt(LookAt);
			Camera.main.transform.position = transform.position;
			Camera.main.transform.rotation = transform.rotation;
		}
	}
}
