/*
 * Shows or hides the whole in-battle HUD at once. SetVisibility slides the top info panel and the
 * bottom resources and signpost shortcut panels off screen over 0.6 seconds when hiding, and back
 * to anchored y 0 when showing. At the same time it toggles the camera buttons, footer, card area,
 * mulligan button and each child UI manager.
 */
using DG.Tweening;
using UnityEngine;

public class TG_BattlingUI : MonoBehaviour
{
    [SerializeField] private GameObject m_BattleInfoPanel = null;
    [SerializeField] private GameObject m_ResourcesPanel = null;
    [SerializeField] private GameObject m_SignpostShortcutsPanel = null;

    [SerializeField] private TG_CardAreaUI m_CardAreaUI = null;
    [SerializeField] private TG_MulliganButton m_MulliganButton = null;
    [SerializeField] private TG_PerkUIManager m_PerkUIManager = null;
    [SerializeField] private GameObject m_CinematicCamNotif = null;
    [SerializeField] private GameObject m_FooterPanel = null;

    [SerializeField] private TG_UnitUIManager m_UnitUIManager = null;
    [SerializeField] private TG_BuildingUIManager m_BuildingUIManager = null;
    [SerializeField] private TG_SignpostUIManager m_SignpostUIManager = null;
    [SerializeField] private GameObject m_GroupButtonCamera = null;

    public void SetVisibility(bool value, bool includeCinematicCamNotif = true)
    {
        if (value) {
            m_BattleInfoPanel.GetComponent<RectTransform>().DOAnchorPosY(0f, .6f);
            m_ResourcesPanel.GetComponent<RectTransform>().DOAnchorPosY(0f, .6f);
            m_SignpostShortcutsPanel.GetComponent<RectTransform>().DOAnchorPosY(0f, .6f);
            m_GroupButtonCamera.SetActive(value);
        } else {
            // When hiding, the info panel moves up by 200 and the two bottom panels move down by
            // 200, each relative to its anchor.
            m_BattleInfoPanel.GetComponent<RectTransform>().DOAnchorPosY(200f, .6f);
            m_ResourcesPanel.GetComponent<RectTransform>().DOAnchorPosY(-200f, .6f);
            m_SignpostShortcutsPanel.GetComponent<RectTransform>().DOAnchorPosY(-200f, .6f);
            m_GroupButtonCamera.SetActive(value);
        }

        // These items switch at once instead of sliding, so they change before the slides finish.
        m_CardAreaUI.SetVisibility(value);
        m_MulliganButton.gameObject.SetActive(value);
        m_PerkUIManager.SetVisibility(value);

        if (includeCinematicCamNotif)
        {
            // The cinematic camera notice is the inverse of the HUD: it shows when the HUD hides.
            // Pass false for includeCinematicCamNotif to leave it untouched.
            m_CinematicCamNotif.SetActive(!value);
        }

        m_FooterPanel.SetActive(value);
        m_UnitUIManager.SetVisibility(value);
        m_BuildingUIManager.SetVisibility(value);
        m_SignpostUIManager.SetVisibility(value);
    }
}
