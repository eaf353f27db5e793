/*
 * Spell card button that fills its card UI from an assigned spell data asset and passes pointer
 * and button events on to whatever callbacks a manager has subscribed. Init stores the spell and
 * misc data, and UpdateButtonWithAssignedData then writes the icon, localized text, shop price,
 * rarity icon and level frame. OnEnable rewrites only the localized text, and only when a spell is
 * already assigned. Hover and click handlers pass either the button index or the button itself,
 * along with the spell data, and each fires only if its callback is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

/// <summary>
/// Joined with a card during overall gameplay
/// </summary>
public class TG_SpellInventoryButton : TG_ItemInventoryButton
{
    #region FIELDS AND PROPERTIES

    // General Information Section
    [Header("General Information Section")]
    [SerializeField] [ReadOnly] private TG_SO_SpellData m_AssignedSpellData; public TG_SO_SpellData AssignedSpellData { get { return m_AssignedSpellData; } set { m_AssignedSpellData = value; } }
    /// <summary>
    /// Managers subscribe to these. Every handler below checks its callback for null first, so an
    /// unset callback turns that event into a no-op.
    /// </summary>
    public System.Action<int, TG_SO_SpellData> _mouseClickAction;
    public System.Action<int, TG_SO_SpellData> _mouseEnterAction;
    public System.Action _mouseExitAction;
    public System.Action<int, TG_SO_SpellData> _buyButtonClickAction;
    public System.Action<TG_SpellInventoryButton, TG_SO_SpellData> _equipButtonClickAction;
    public System.Action<TG_SpellInventoryButton, TG_SO_SpellData> _discardButtonClickAction;

    #endregion

    #region UNITYFUNCTIONS
    protected override void OnEnable()
    {
        base.OnEnable();
        // The name and description are read from the localizer again on each enable. This is
        // skipped while no spell is assigned, because the lookups need its CardID.
        if (AssignedSpellData) UpdateButtonNameAndDesc();
    }
    #endregion

    #region GENERAL FUNCTIONS

    /// <summary>
    /// Initialize card with the given spell data and player current misc data
    /// </summary>
    /// <param name="spellData">Key data for the card</param>
    /// <param name="inventoryMiscData">Player current misc data</param>
    public void Init(TG_SO_SpellData spellData, TG_InventoryMiscData inventoryMiscData = null)
    {
        // This only stores the data. UpdateButtonWithAssignedData must be called afterwards to
        // show it, and it needs AssignedSpellData to be non-null.
        AssignedSpellData = spellData;
        AssignedMiscData = inventoryMiscData;
    }

    public override void UpdateButtonWithAssignedData()
    {
        ((Image)CardComponents.CardIcon).sprite = m_AssignedSpellData.CardIcon;
        UpdateButtonNameAndDesc();

        // Player and enemy modifiers are summed and applied as a fraction of the base cost. For
        // example, ShopCost 100 with mods 0.1 and -0.3 gives 100 + 100 * -0.2 = 80.
        float totalPriceModifier = PlayerStatsMod.CardSpell_ShopPriceMod + EnemyStatsMod.CardSpell_ShopPriceMod;
        float totalPrice = m_AssignedSpellData.ShopCost + (m_AssignedSpellData.ShopCost * totalPriceModifier);
        // The price is a float's ToString, so a fractional result such as 80.5 is shown with its
        // decimals.
        ItemInventoryUI.buyPriceText.text = totalPrice.ToString();

        UpdateRarityIconImage(m_AssignedSpellData.CardTier);
        // The level-up frame is shown only for cards above level 1, so a level 1 card has it
        // switched off.
        ToggleLevelupFrame(m_AssignedSpellData.CardLevel > 1);
    }

    /// <summary>
    /// Assigning the AssignedSpellData name and desc to UI
    /// </summary>
    public override void UpdateButtonNameAndDesc()
    {
        string spellName = TG_Localizer.GetSpellName(m_AssignedSpellData.CardID);
        CardComponents.NameText.text = spellName;

        string spellDesc = TG_Localizer.GetSpellDescription(m_AssignedSpellData.CardID);
        CardComponents.DescText.text = spellDesc;

        // The discard effect name is wrapped in bold rich-text tags and appended after the
        // description. The ". " separator is added only when both parts are non-empty, so a spell
        // with no description shows just the effect name.
        string discardPostEffectName = "";
        if(m_AssignedSpellData.DiscardBehavior != null)
        {
            discardPostEffectName = "<b>" + TG_Localizer.GetCardEffectTooltipName(m_AssignedSpellData.DiscardBehavior.LocalizationID)+ "</b>"; // Add StatusEffects at last
        }
        if(discardPostEffectName != "" && discardPostEffectName != null && spellDesc != "" && spellDesc != null) CardComponents.DescText.text += ". ";
        CardComponents.DescText.text += discardPostEffectName;

        CardComponents.CostText.text = m_AssignedSpellData.UsageCost.ToString();

        // The GameObject is renamed to the localized spell name, which makes each card
        // identifiable in the hierarchy.
        gameObject.name = spellName;
    }

    public override void OnEnter()
    {
        if (ItemInventoryUI.cardButton.interactable)                        // Only show the tooltip manager when button is interactable
        {
            // The enter callback receives this button's index and spell. The tooltip manager is
            // given this card's components only if its singleton exists.
            if (_mouseEnterAction != null) _mouseEnterAction(itemButtonIndex, m_AssignedSpellData);
            if (MyTools_GenericSingleton<TG_TooltipManager>.Instance != null)
            {
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.SetCardComponent(CardComponents);
            }
        }
    }

    public override void OnExit()
    {
        // The exit callback is gated on interactability too. If the button becomes
        // non-interactable while hovered, the exit callback does not fire on leaving.
        if (ItemInventoryUI.cardButton.interactable)                        // Only show the tooltip manager when button is interactable
        {
            if (_mouseExitAction != null) _mouseExitAction();
        }
    }

    public override void OnClickCard()
    {
        // Card click and buy report the slot index, while discard below passes the button instance
        // itself so the receiver can act on that exact card.
        if (_mouseClickAction != null) _mouseClickAction(itemButtonIndex, AssignedSpellData);
    }

    public override void OnClickBuy()
    {
        if (_buyButtonClickAction != null) _buyButtonClickAction(itemButtonIndex, AssignedSpellData);
    }

    /// <summary>
    /// Called when discard button is pressed
    /// </summary>
    public override void OnClickDiscard()
    {
        if (_discardButtonClickAction != null) _discardButtonClickAction(this, AssignedSpellData);
    }
    #endregion
}
