/*
 * Turns the object every frame so that its forward axis points directly away from the main camera,
 * which keeps it facing the viewer as a billboard.
 */
using UnityEngine;

public class TG_FaceCamera : MonoBehaviour
{
    private Camera m_MainCamera;
    private Transform m_MyTransform;

    private void Awake()
    {
        m_MainCamera = Camera.main;
        m_MyTransform = transform;
    }

    private void Update()
    {
        LookAtCamera();
    }

    [ContextMenu("Look At Camera")]
    private void LookAtCamera()
    {
        // Refetched here because the context-menu command can run in edit mode before `Awake` has
        // set these.
        if (!m_MainCamera)
            m_MainCamera = Camera.main;
        if (!m_MyTransform)
            m_MyTransform = transform;

        m_MyTransform.LookAt(m_MainCamera.transform.position, Vector3.up);
        // Rotates about the local Y axis, flipping the `LookAt` result so forward points away from
        // the camera.
        m_MyTransform.Rotate(0, 180, 0);
    }
}
