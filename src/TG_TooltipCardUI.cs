/*
 * Shows a tooltip holding a preview card. It has four slots: squad, spell, utility and relic. Each
 * `Assign` method activates exactly one slot and deactivates the other three, then initializes and
 * refreshes that card from the given data. Only squads also play a card animation and take a unit
 * model viewer. `Show` is called separately to scale and reveal the tooltip, so the content should
 * be assigned first.
 */
using UnityEngine;

public class TG_TooltipCardUI : TG_TooltipUI
{
    [SerializeField] private TG_SquadInventoryButton m_SquadPreviewCard;
    public TG_SquadInventoryButton SquadPreviewCard { get => m_SquadPreviewCard; set => m_SquadPreviewCard = value; }
    [SerializeField] private TG_SpellInventoryButton m_SpellPreviewCard;
    public TG_SpellInventoryButton SpellPreviewCard { get => m_SpellPreviewCard; set => m_SpellPreviewCard = value; }
    [SerializeField] private TG_UtilityInventoryButton m_UtilityPreviewCard;
    public TG_UtilityInventoryButton UtilityPreviewCard { get => m_UtilityPreviewCard; set => m_UtilityPreviewCard = value; }
    [SerializeField] private TG_RelicInventoryButton m_RelicPreviewCard;
    public TG_RelicInventoryButton RelicPreviewCard { get => m_RelicPreviewCard; set => m_RelicPreviewCard = value; }

    public void AssignSquad(TG_SO_SquadData squadData, TG_UnitModelViewer unitModelViewer, bool showManaCost = true)
    {
        SquadPreviewCard.gameObject.SetActive(true);
        SpellPreviewCard.gameObject.SetActive(false);
        UtilityPreviewCard.gameObject.SetActive(false);
        RelicPreviewCard.gameObject.SetActive(false);

        // The second argument is passed as null and the fourth as true.
        SquadPreviewCard.Init(squadData, null, unitModelViewer, true);
        SquadPreviewCard.UpdateButtonWithAssignedData();
        SquadPreviewCard.PlayCardAnimation();

        // The dash is written after `UpdateButtonWithAssignedData`, so it is the last value set on
        // the cost text. This hides the mana cost while leaving the rest of the card filled.
        if (!showManaCost)
        {
            SquadPreviewCard.CardComponents.CostText.text = "-";
        }
    }

    public void AssignSpell(TG_SO_SpellData spellData, bool showManaCost = true)
    {
        SquadPreviewCard.gameObject.SetActive(false);
        SpellPreviewCard.gameObject.SetActive(true);
        UtilityPreviewCard.gameObject.SetActive(false);
        RelicPreviewCard.gameObject.SetActive(false);

        SpellPreviewCard.Init(spellData, null);
        SpellPreviewCard.UpdateButtonWithAssignedData();

        if (!showManaCost)
        {
            SpellPreviewCard.CardComponents.CostText.text = "-";
        }
    }

    public void AssignUtility(TG_SO_UtilityCardData utilityCardData, bool showManaCost = true)
    {
        SquadPreviewCard.gameObject.SetActive(false);
        SpellPreviewCard.gameObject.SetActive(false);
        UtilityPreviewCard.gameObject.SetActive(true);
        RelicPreviewCard.gameObject.SetActive(false);

        UtilityPreviewCard.Init(utilityCardData, null);
        UtilityPreviewCard.UpdateButtonWithAssignedData();
        if (!showManaCost)
        {
            UtilityPreviewCard.CardComponents.CostText.text = "-";
        }
    }

    /// <summary>
    /// Relic cards take no cost flag and never replace their cost text.
    /// </summary>
    public void AssignRelic(TG_SO_RelicData relicData)
    {
        SquadPreviewCard.gameObject.SetActive(false);
        SpellPreviewCard.gameObject.SetActive(false);
        UtilityPreviewCard.gameObject.SetActive(false);
        RelicPreviewCard.gameObject.SetActive(true);

        RelicPreviewCard.Init(relicData, null);
        RelicPreviewCard.UpdateButtonWithAssignedData();
    }

    public void Show(float scale)
    {
        // Scales X and Y uniformly and keeps Z at 1. A scale of 1.5 shows the tooltip one and a
        // half times its size.
        transform.localScale = new Vector3(scale, scale, 1);
        gameObject.SetActive(true);
    }
}
