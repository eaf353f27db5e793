/*
 * Shows one perk as an icon with a timer fill and a tooltip. Init binds the perk data. The play
 * methods and UpdatePerkTimer are the targets that TG_PerkUIManager wires to the perk's
 * controller. Pointer enter builds a localized tooltip, and pointer exit hides it.
 */
using MyTools;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_PerkUI : MonoBehaviour, TG_ITooltipable, IPointerEnterHandler, IPointerExitHandler
{
    #region Fields
    [Header("Data")]
    [SerializeField, ReadOnly]
    private TG_SO_PerkData m_PerkData;

    [Header("UI Components")]
    [SerializeField]
    private Image m_PerkImage;
    [SerializeField]
    private Text m_CounterText;
    [SerializeField]
    private Image m_PerkTimerImage;
    [SerializeField]
    private TG_BattleIconNotif m_BattleIconNotif = default;
    #endregion

    #region Methods

    /// <summary>
    /// Renames the GameObject after the perk. The sprite and icon notification are set up only when
    /// the perk has an icon; the object is activated either way.
    /// </summary>
    public void Init(TG_SO_PerkData perkData, bool isInvoked)
    {
        m_PerkData = perkData;
        this.gameObject.name = perkData.PerkName;

        if (m_PerkData.PerkIcon)
        {
            m_PerkImage.sprite = m_PerkData.PerkIcon;
            m_BattleIconNotif.Init(m_PerkImage, isInvoked);
        }

        this.gameObject.SetActive(true);
    }

    public void PlayPerkActivationAnim()
    {
        m_BattleIconNotif.PlayAnim(m_PerkImage, true);
    }

    public void PlayPerkDeactivationAnim()
    {
        m_BattleIconNotif.PlayAnim(m_PerkImage, false);
    }

    public void UpdatePerkTimer(float currentUpdateTick, float maxUpdateTick)
    {
        // Fills by the fraction of the tick still remaining; 0.5 s left of a 2 s tick gives 0.25.
        this.m_PerkTimerImage.fillAmount = (currentUpdateTick / maxUpdateTick);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        TG_TooltipTextContent tooltipText = new TG_TooltipTextContent();

        string localizedPerkName = TG_Localizer.GetPerkName(m_PerkData.PerkID);
        // If no localization exists, the raw asset name is shown with a "[?]" marker, so gaps in
        // localization stay visible.
        if (localizedPerkName == null || localizedPerkName == string.Empty)
        {
            localizedPerkName = m_PerkData.PerkName + "[?]";
        }
        tooltipText.title = localizedPerkName;

        string localizedPerkDesc = TG_Localizer.GetPerkDescription(m_PerkData.PerkID);
        if (localizedPerkDesc == null || localizedPerkDesc == string.Empty)
        {
            localizedPerkDesc = m_PerkData.PerkDesc + "[?]";
        }
        tooltipText.desc = localizedPerkDesc;

        // Perk tooltips always have an empty flavor line.
        tooltipText.flavor = "";

        TG_TooltipManager.Instance.ShowTooltips(tooltipText);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        TG_TooltipManager.Instance.HideTooltips();
    }

    #endregion
}
