/*
 * Keeps the main orthographic camera pixel-perfect by sizing it from the screen height. `Update`
 * recomputes only when the height changes.
 */
using UnityEngine;

public class TG_CameraAdjuster : MonoBehaviour
{
    [SerializeField] private float m_PPUScale = 1f;
    [SerializeField] private float m_PPU = 32f;

    private float m_LastVerticalResolution;

    private void Awake()
    {
        m_LastVerticalResolution = Screen.height;
        Adjust();
    }

    private void Update()
    {
        if (m_LastVerticalResolution != Screen.height)
        {
            m_LastVerticalResolution = Screen.height;
            Adjust();
        }
    }

    [ContextMenu("Adjust")]
    private void Adjust()
    {
        // Orthographic size is half the view height in world units. With a height of 1080, PPU 32
        // and scale 1, the size is 1080 / 32 × 0.5 = 16.875, so each world unit spans 32 pixels.
        Camera.main.orthographicSize = (m_LastVerticalResolution / (m_PPUScale * m_PPU)) * 0.5f;
    }
}
