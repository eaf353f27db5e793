using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TG_Inventory_SpellDetailUI : MonoBehaviour
{
    public Text m_FlavorText;
    public Text m_ManaCostText;
    public Text m_RarityText;
    public Image m_SpellImage;

    public void AssignStats (TG_SO_SpellData spellData)
    {
        m_SpellImage.gameObject.SetActive(true);
        m_FlavorText.text = TG_Localizer.GetSpellDescription(spellData.CardID);
        m_ManaCostText.text = spellData.UsageCost.ToString();
        m_SpellImage.sprite = spellData.CardIcon;
        m_RarityText.text = TG_Localizer.GetRarityLocalization(spellData.CardTier);
    }
}
