using System;
using InControl;
using TMPro;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Relic version of the inventory button: it holds one relic asset and turns each UI event into a
/// call on a delegate set by the owning screen, passing the slot index or this button with the
/// relic.
/// </summary>
public class TG_RelicInventoryButton : TG_ItemInventoryButton
{
	[ReadOnly]
	[SerializeField]
	private TG_SO_RelicData m_AssignedRelicData;

    public TG_SO_RelicData AssignedRelicData { get => m_AssignedRelicData; set => m_AssignedRelicData = value; }

    /// <summary>
    /// Click, hover and buy callbacks identify the slot by itemButtonIndex, while discard receives
    /// this button instance instead.
    /// </summary>
    public Action<int, TG_SO_RelicData> _mouseClickAction;
    public Action<int, TG_SO_RelicData> _mouseEnterAction;
    public Action _mouseExitAction;
    public Action<int, TG_SO_RelicData> _buyButtonClickAction;
    public Action<TG_RelicInventoryButton, TG_SO_RelicData> _equipButtonClickAction;
    public Action<TG_RelicInventoryButton, TG_SO_RelicData> _discardButtonClickAction;

    /**
     * Set relic data and initialize our button with it
     */
    public void Init(TG_SO_RelicData relicData, TG_InventoryMiscData invMiscData = null)
	{
		// Only stores the data; the icon, price and name change when UpdateButtonWithAssignedData
		// runs, and the name alone changes on the next OnEnable.
		AssignedRelicData = relicData;
		AssignedMiscData = invMiscData;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Unity's bool test on the asset is false when none is assigned, so the name lookup never
        // dereferences missing data.
        if (AssignedRelicData) //Don't try to update this on OnEnable when we scroll over the scroll view.
        {
            UpdateButtonNameAndDesc();
        }
    }

    public override void OnClickBuy()
    {
        // An unassigned delegate makes the click do nothing rather than throw.
        if (_buyButtonClickAction != null)
        {
            _buyButtonClickAction(itemButtonIndex, AssignedRelicData);
        }
    }

    public override void OnClickCard()
    {
        if (_mouseClickAction != null)
        {
            _mouseClickAction(itemButtonIndex, AssignedRelicData);
        }
    }

    public override void OnClickDiscard()
    {
        if (_discardButtonClickAction != null)
        {
            _discardButtonClickAction(this, AssignedRelicData);
        }
    }

    /// <summary>
    /// Only forwards the hover while the card button is interactable.
    /// </summary>
    public override void OnEnter()
    {
        if (ItemInventoryUI.cardButton.interactable && _mouseEnterAction != null)
        {
            _mouseEnterAction(itemButtonIndex, AssignedRelicData);
        }
    }

    public override void OnExit()
    {
        // Shares OnEnter's interactable gate, so a card that cannot be pressed raises neither
        // hover event.
        if (ItemInventoryUI.cardButton.interactable && _mouseExitAction != null)
        {
            _mouseExitAction();
        }
    }

    public override void UpdateButtonWithAssignedData()
    {
        ((Image)CardComponents.CardIcon).sprite = m_AssignedRelicData.RelicIcon;

        // Cost to buy relic with any modifications from Persistent Data / Enemy Stats.
        float relicModCostPercentage = PlayerStatsMod.Relic_ShopPriceMod + EnemyStatsMod.Relic_ShopPriceMod;
        // The two mods are summed fractions of the base: a cost of 100 with mods 0.1 and 0.15
        // gives 100 + 100 × 0.25 = 125.
        float relicCost = m_AssignedRelicData.RelicShopCost + (m_AssignedRelicData.RelicShopCost * relicModCostPercentage);

        // Printed unrounded, so a base of 90 with the same mods shows 112.5.
        ItemInventoryUI.buyPriceText.text = relicCost.ToString();
        this.gameObject.name = TG_Localizer.GetRelicName(m_AssignedRelicData.RelicID, "");           //Set the object name to the relic name:

        UpdateButtonNameAndDesc();
    }

    /// <summary>
    /// Both OnEnable and UpdateButtonWithAssignedData route through here, so they show the same
    /// name.
    /// </summary>
    public override void UpdateButtonNameAndDesc()
    {
        string relicName = TG_Localizer.GetRelicName(m_AssignedRelicData.RelicID, "");
        CardComponents.NameText.text = relicName;
    }
}
