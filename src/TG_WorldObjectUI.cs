/*
 * Places and scales a screen-space UI element over a world object. UpdatePosition projects the
 * object's position plus an offset through the main camera to screen coordinates. UpdateSize
 * interpolates the local scale between a minimum and a maximum by a zoom ratio. Hide and Show
 * toggle only the main panel, while ResetUI deactivates the whole object.
 */
using UnityEngine;

public abstract class TG_WorldObjectUI : MonoBehaviour
{
    private Camera m_MainCamera;

    [SerializeField] private Transform m_MyTransform = null;

    [HeaderAttribute("UI Settings")]
    [SerializeField] protected GameObject m_MainPanel = null;
    [SerializeField] protected Vector3 m_MinScale = Vector3.zero;
    [SerializeField] protected Vector3 m_MaxScale = Vector3.zero;
    [SerializeField] protected Vector3 m_Offset = Vector3.zero;

    protected void Awake()
    {
        m_MainCamera = Camera.main;
        m_MyTransform = transform;
    }
    public virtual void ResetUI()
    {
        gameObject.name = "UNUSED";
        gameObject.SetActive(false);
    }

    public virtual void Hide()
    {
        m_MainPanel.SetActive(false);
    }

    public virtual void Show()
    {
        m_MainPanel.SetActive(true);
    }

    #region NEW_ZOOM_CAM
    [ContextMenu("UpdatePosition")]
    public void UpdatePosition(Vector3 objectPos, float renderScale = 1)
    {
        // Camera.main is fetched again if it was not available when Awake ran.
        if (m_MainCamera == null)
        {
            m_MainCamera = Camera.main;
        }
        
        Vector3 uiPosition = objectPos + (m_Offset * renderScale);
        Vector3 objectScreenPoint = m_MainCamera.WorldToScreenPoint(uiPosition);
        // Depth is dropped so the element sits on the screen plane.
        objectScreenPoint.z = 0;
        
        m_MyTransform.position = objectScreenPoint;
    }

    public void UpdatePosition(Vector3 objectPos, float renderScale, TG_SO_UnitData.TG_UnitSizeGroup unitSizeGroup)
    {
        if (m_MainCamera == null)
        {
            m_MainCamera = Camera.main;
        }

        Vector3 modifiedOffset = m_Offset;
        // Only the vertical offset grows with unit size: SMALL keeps 1x, MEDIUM gets 1.5x, LARGE
        // 1.6x and VERY_LARGE 4.5x. With m_Offset.y = 2 that gives 2, 3, 3.2 and 9 before
        // renderScale is applied.
        switch (unitSizeGroup)
        {
            case TG_SO_UnitData.TG_UnitSizeGroup.SMALL:
                modifiedOffset.y = m_Offset.y;
                break;
            case TG_SO_UnitData.TG_UnitSizeGroup.MEDIUM:
                modifiedOffset.y = m_Offset.y + (m_Offset.y * 0.5f);
                break;
            case TG_SO_UnitData.TG_UnitSizeGroup.LARGE:
                modifiedOffset.y = m_Offset.y + (m_Offset.y * 0.60f);
                break;
            case TG_SO_UnitData.TG_UnitSizeGroup.VERY_LARGE:
                modifiedOffset.y = m_Offset.y + (m_Offset.y * 3.5f);
                break;
            default:
                break;
        }

        Vector3 uiPosition = objectPos + (modifiedOffset * renderScale);
        Vector3 objectScreenPoint = m_MainCamera.WorldToScreenPoint(uiPosition);
        objectScreenPoint.z = 0;

        m_MyTransform.position = objectScreenPoint;
    }

    public void UpdateSize(float zoomRatio)
    {
        // Because of Abs, the scale always grows upward from m_MinScale, and zoomRatio is not
        // clamped. Example: min x 0.5, max x 1.5 and ratio 0.5 give 1.0.
        float difMaximumSize = Mathf.Abs(m_MaxScale.x - m_MinScale.x);
        float difMaximumYSize = Mathf.Abs(m_MaxScale.y - m_MinScale.y);

        float finalXSize = m_MinScale.x + (zoomRatio * difMaximumSize);
        float finalYSize = m_MinScale.y + (zoomRatio * difMaximumYSize);

        m_MyTransform.localScale = new Vector3(finalXSize, finalYSize, 1);
    }
    #endregion NEW_ZOOM_CAM
}
