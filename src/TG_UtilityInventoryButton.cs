/*
 * A button for a utility card in the inventory or shop: it shows the card's name, description,
 * icon, cost, shop price, rarity and level frame, and forwards mouse and button events to
 * callbacks set by its owner. Init only stores the data. The display changes in
 * UpdateButtonWithAssignedData, and OnEnable refreshes just the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using UnityEngine.EventSystems;
using TMPro;
using MoreMountains.TopDownEngine;

public class TG_UtilityInventoryButton : TG_ItemInventoryButton
{
    #region Variables
    [SerializeField, ReadOnly] TG_SO_UtilityCardData m_AssignedUtilityData = default;
    public TG_SO_UtilityCardData AssignedUtilityData { get { return m_AssignedUtilityData; } set { m_AssignedUtilityData = value; } }

    /// <summary>
    /// Set by the owner; each handler checks for null, so unset callbacks are skipped.
    /// </summary>
    public Action<int, TG_SO_UtilityCardData> _mouseClickAction;
    public Action<int, TG_SO_UtilityCardData> _mouseEnterAction;
    public Action _mouseExitAction;
    public Action<int, TG_SO_UtilityCardData> _buyButtonClickAction;
    public Action<TG_UtilityInventoryButton, TG_SO_UtilityCardData> _discardButtonClickAction;
    #endregion

    #region OnEnable
    protected override void OnEnable()
    {
        base.OnEnable();

        if (AssignedUtilityData)
        {
            UpdateButtonNameAndDesc();
        }
    }
    #endregion

    public void Init(TG_SO_UtilityCardData utilityData, TG_InventoryMiscData inventoryMiscData = null)
    {
        AssignedUtilityData = utilityData;
        AssignedMiscData = inventoryMiscData;
    }

    #region Updaters
    public override void UpdateButtonWithAssignedData()
    {
        ((Image)CardComponents.CardIcon).sprite = m_AssignedUtilityData.CardIcon;
        UpdateButtonNameAndDesc();
        CardComponents.CostText.text = m_AssignedUtilityData.UsageCost.ToString();

        // The price is the base cost plus the base cost times the summed player and enemy
        // modifiers: ShopCost 100 with modifiers 0.1 and -0.3 gives 100 + 100 × -0.2 = 80.
        float resultingShopPriceModifier = PlayerStatsMod.CardUtility_ShopPriceMod + EnemyStatsMod.CardUtility_ShopPriceMod;
        float shopCost = m_AssignedUtilityData.ShopCost + m_AssignedUtilityData.ShopCost * resultingShopPriceModifier;
        ItemInventoryUI.buyPriceText.text = shopCost.ToString();

        UpdateRarityIconImage(m_AssignedUtilityData.CardTier);
        // The level-up frame shows only above level 1.
        ToggleLevelupFrame(m_AssignedUtilityData.CardLevel > 1);
    }

    public override void UpdateButtonNameAndDesc()
    {
        CardComponents.NameText.text = TG_Localizer.GetUtilityName(m_AssignedUtilityData.CardID);

        var resultingUtilityDesc = TG_Localizer.GetUtilityDescription(m_AssignedUtilityData.CardID);
        CardComponents.DescText.text = resultingUtilityDesc;

        // The text is the localized description followed by the discard effect's name in <b> tags,
        // with ". " between them only when both are non-empty.
        string discardBehaviorDesc = "";
        if (m_AssignedUtilityData.DiscardBehavior != null)
        {
            discardBehaviorDesc = "<b>" + TG_Localizer.GetCardEffectTooltipName(m_AssignedUtilityData.DiscardBehavior.LocalizationID) + "</b>";
        }

        if (discardBehaviorDesc != "" && discardBehaviorDesc != null && resultingUtilityDesc != "" && resultingUtilityDesc != null)
        {
            CardComponents.DescText.text += ". ";
        }

        CardComponents.DescText.text += discardBehaviorDesc;
        // The GameObject is renamed to the localized card name.
        gameObject.name = CardComponents.NameText.text;
    }
    #endregion

    #region Mouse Actions
    /// <summary>
    /// Hover events are passed on only while the card button is interactable; OnExit also hands
    /// CardComponents to the tooltip manager when one exists.
    /// </summary>
    public override void OnEnter()
    {
        if (ItemInventoryUI.cardButton.interactable)
        {
            if (_mouseEnterAction != null)
                _mouseEnterAction(itemButtonIndex, m_AssignedUtilityData);
        }
    }

    public override void OnExit()
    {
        if (!ItemInventoryUI.cardButton.interactable)
            return;

        if (_mouseExitAction != null)
            _mouseExitAction();

        if (TG_TooltipManager.Instance != null)
            TG_TooltipManager.Instance.SetCardComponent(CardComponents);
    }

    public override void OnClickCard()
    {
        if (_mouseClickAction != null)
            _mouseClickAction(itemButtonIndex, m_AssignedUtilityData);
    }

    public override void OnClickBuy()
    {
        if (_buyButtonClickAction != null)
            _buyButtonClickAction(itemButtonIndex, m_AssignedUtilityData);

    }

    /// <summary>
    /// Unlike the other callbacks, discard passes the button itself rather than its index.
    /// </summary>
    public override void OnClickDiscard()
    {
        if (_discardButtonClickAction != null)
            _discardButtonClickAction(this, m_AssignedUtilityData);
    }
    #endregion
}
