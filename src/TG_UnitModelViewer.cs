/*
 * Shows one unit built from separate head, body and arm sprites driven by an Animator, with a
 * camera that can render it. Awake records each part's starting local position. Init restores
 * those positions, assigns the unit's animator controller and sprites, and hides any part the unit
 * lacks. It then rebinds the animator and sets it to face front and not move. PlayAnimation and
 * PauseAnimation toggle the IsMoving parameter.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TG_UnitModelViewer : MonoBehaviour
{
    [SerializeField] private Camera m_Camera; public Camera Camera { get { return m_Camera; } set { m_Camera = value; } }

    [Header("Renderer")]
    [SerializeField] private Animator m_MyAnimator;
    [SerializeField] private SpriteRenderer m_HeadRenderer; private int m_HeadSortingOrder;
    [SerializeField] private SpriteRenderer m_BodyRenderer; private int m_BodySortingOrder;
    [SerializeField] private SpriteRenderer m_ArmLRenderer; private int m_ArmLSortingOrder;
    [SerializeField] private SpriteRenderer m_ArmRRenderer; private int m_ArmRSortingOrder;

    private Vector3 m_DefaultLArmPosition;
    private Vector3 m_DefaultRArmPosition;
    private Vector3 m_DefaultBodyPosition;
    private Vector3 m_DefaultHeadPosition;
    [SerializeField] private Transform m_RendererContainerTransform;

    public void Awake()
    {
        // Store default local positions to be used back on Init()
        m_DefaultLArmPosition = m_ArmLRenderer.gameObject.transform.localPosition;
        m_DefaultRArmPosition = m_ArmRRenderer.gameObject.transform.localPosition;
        m_DefaultBodyPosition = m_BodyRenderer.gameObject.transform.localPosition;
        m_DefaultHeadPosition = m_HeadRenderer.gameObject.transform.localPosition;
    }

    public void Init(TG_SO_UnitData unitData, bool activateCamera = true)
    {
        // Camera must be assigned. The flag turns its GameObject on or off, and squad formations
        // pass false to use no camera per unit.
        Camera.gameObject.SetActive(activateCamera);

        m_MyAnimator.runtimeAnimatorController = unitData.AnimController;
        // Positions are restored before Rebind, so a reused viewer starts from the layout recorded
        // in Awake rather than wherever the previous unit left the parts.
        m_ArmLRenderer.gameObject.transform.localPosition = m_DefaultLArmPosition;
        m_ArmRRenderer.gameObject.transform.localPosition = m_DefaultRArmPosition;
        m_BodyRenderer.gameObject.transform.localPosition = m_DefaultBodyPosition;
        m_HeadRenderer.gameObject.transform.localPosition = m_DefaultHeadPosition;
        
        // A missing sprite hides that part, so a reused viewer never shows a previous unit's
        // sprite for it.
        if(unitData.HeadSprite)
        {
            m_HeadRenderer.sprite = unitData.HeadSprite;
            m_HeadRenderer.gameObject.SetActive(true);
        }
        else
        {
            m_HeadRenderer.gameObject.SetActive(false);
        }
        
        if(unitData.BodySprite)
        {
            m_BodyRenderer.sprite = unitData.BodySprite;
            m_BodyRenderer.gameObject.SetActive(true);
        }
        else
        {
            m_BodyRenderer.gameObject.SetActive(false);
        }

        if(unitData.ArmLSprite)
        {
            m_ArmLRenderer.sprite = unitData.ArmLSprite;
            m_ArmLRenderer.gameObject.SetActive(true);
        }
        else
        {
            m_ArmLRenderer.gameObject.SetActive(false);
        }

        if(unitData.ArmRSprite)
        {
            m_ArmRRenderer.sprite = unitData.ArmRSprite;
            m_ArmRRenderer.gameObject.SetActive(true);
        }
        else
        {
            m_ArmRRenderer.gameObject.SetActive(false);
        }
        
        // Rebind resets the animator onto the newly assigned controller before its parameters are
        // set.
        m_MyAnimator.Rebind();
        m_MyAnimator.SetBool("IsFacingFront", true);
        m_MyAnimator.SetBool("IsMoving", false);
    }

    public void PlayAnimation()
    {
        // Nothing happens while the animator's own GameObject is inactive.
        if(m_MyAnimator.gameObject.activeSelf)
        {
            m_MyAnimator.SetBool("IsMoving", true);
            // Unscaled time keeps the preview animating even when Time.timeScale is 0. The mode
            // stays set after a pause.
            m_MyAnimator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    public void PauseAnimation()
    {
        if(m_MyAnimator.gameObject.activeSelf)
        {
            m_MyAnimator.SetBool("IsMoving", false);
        }
    }
}
