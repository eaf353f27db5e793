/*
 * Fills the utility card detail panel from the card's data: it shows the icon image, sets its
 * sprite, and writes the usage cost together with the localized description and rarity looked up
 * by the card's ID and tier.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static TG_SquadPartBlueprint;
using static UnityEngine.MeshSubsetCombineUtility;

public class TG_Inventory_UtilityDetailUI : MonoBehaviour
{
    public Text m_FlavorText;
    public Text m_ManaCostText;
    public Text m_RarityText;

    public Image m_UtilityImage;

    /// <summary>
    /// Assign the utility card's data to the UI
    /// </summary>
    /// <param name="utilityData"></param>
    public void AssignStats(TG_SO_UtilityCardData utilityData)
    {
        m_UtilityImage.gameObject.SetActive(true);

        m_FlavorText.text = TG_Localizer.GetUtilityDescription(utilityData.CardID);
        m_ManaCostText.text = utilityData.UsageCost.ToString();
        m_RarityText.text = TG_Localizer.GetRarityLocalization(utilityData.CardTier);
        m_UtilityImage.sprite = utilityData.CardIcon;

    }
}
