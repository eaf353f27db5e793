/*
 * Fills and clears the almanac's upgrade-choice strip for squad, spell and utility cards: one base
 * card plus a row of pooled choice buttons. Each Show*PossibleUpgrades call switches the panel on,
 * fills the base card, and fills buttons 0..n-1 through the matching Assign*ToButton. It then
 * hides any pooled buttons past n. Buttons are instantiated from the prefabs only when a pool is
 * too short, and are hidden rather than destroyed, so the three lists only grow. Squad buttons and
 * the base squad card take a model viewer from TG_UnitModelViewerManager, and the hide paths
 * release it by deactivating it and clearing the reference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using DG.Tweening;
public class TG_AlmanacUpgradeChoiceUI : MonoBehaviour
{
    /// <summary>
    /// Pool of choice buttons per card kind: slot i shows the i-th upgrade choice, and slots past
    /// the current choice count stay in the list but inactive.
    /// </summary>
    List<TG_SquadInventoryButton> possibleSquadUpgradeButtonList = new List<TG_SquadInventoryButton>();
    List<TG_SpellInventoryButton> possibleSpellUpgradeButtonList = new List<TG_SpellInventoryButton>();
    List<TG_UtilityInventoryButton> possibleUtilityUpgradeButtonList = new List<TG_UtilityInventoryButton>();

    [Header("Upgrade Info")]
    [SerializeField] GameObject upgradeChoiceObject;
    /// <summary>
    /// New choice buttons are instantiated under this transform, while upgradeChoiceObject is the
    /// whole panel root switched on and off.
    /// </summary>
    [SerializeField] Transform upgradeChoiceHolderTransform;
    [SerializeField] GameObject arrowImage;

    [Space(5)]
    [Header("Base Card Button Ref")]
    public TG_SquadInventoryButton baseSquadCard;
    /// <summary>
    /// Only one of the three base cards is active at a time: each ShowBase*Card switches its own
    /// card on and the other two off.
    /// </summary>
    public TG_SpellInventoryButton baseSpellCard;
    public TG_UtilityInventoryButton baseUtilityCard;

    [Space(5)]
    [Header("Upgrade Choices Button Prefabs")]
    public GameObject squadButtonPrefab;
    /// <summary>
    /// Each prefab must carry the matching inventory button component plus a DOTweenAnimation, a
    /// VerticalLayoutGroup and a RectTransform, since Assign*ToButton fetches all of them with
    /// GetComponent.
    /// </summary>
    public GameObject spellButtonPrefab;
    public GameObject utilityButtonPrefab;

    public void ShowUpgradeChoicesPanel()
    {
        // Only toggles the root; the cards inside keep whatever content and active state they had.
        upgradeChoiceObject.gameObject.SetActive(true);
    }

    public void HideUpgradeChoices()
    {
        upgradeChoiceObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Releases every model viewer held by the base squad card and the squad buttons, and
    /// deactivates all pooled buttons of the three kinds; the base cards and the panel root are
    /// left active.
    /// </summary>
    public void HideAllUpgradePanel()
    {
        //Base Squad Card
        if (baseSquadCard.UnitModelViewer != null)
        {
            // Deactivate first, then clear the reference, so the next ShowBaseSquadCard asks the
            // manager for a free viewer instead of reusing this one.
            baseSquadCard.UnitModelViewer.gameObject.SetActive(false);
            baseSquadCard.UnitModelViewer = null;
        }

        foreach (TG_SquadInventoryButton button in possibleSquadUpgradeButtonList)
        {
            if (button.UnitModelViewer != null)
            {
                button.UnitModelViewer.gameObject.SetActive(false);
                button.UnitModelViewer = null;
            }
            // The button is deactivated whether or not it held a viewer.
            button.gameObject.SetActive(false);
        }

        // Spell and utility buttons hold no viewer, so hiding them by index is enough.
        for (int i = 0; i < possibleSpellUpgradeButtonList.Count; i++)
        {
            HideSpellButtonByIndex(i);
        }

        for (int i = 0; i < possibleUtilityUpgradeButtonList.Count; i++)
        {
            HideUtilityButtonByIndex(i);
        }
    }

    /// <summary>
    /// Switches to the squad base card and fills it, reusing the viewer the card already holds so
    /// repeated calls never make it claim a second one.
    /// </summary>
    public void ShowBaseSquadCard(TG_SO_SquadData squadData, System.Action<TG_SO_SquadData> onButtonClickAction = null)
    {
        baseSquadCard.gameObject.SetActive(true);
        baseSpellCard.gameObject.SetActive(false);
        baseUtilityCard.gameObject.SetActive(false);

        if (baseSquadCard.UnitModelViewer == null)
        {
            baseSquadCard.Init(squadData, null, MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer(), true);
        }
        else
        {
            baseSquadCard.Init(squadData, null, baseSquadCard.UnitModelViewer, true);
        }

        baseSquadCard.UpdateButtonWithAssignedData();
        // The handlers ignore their int and data arguments and use the captured squadData. A click
        // runs the caller's action first and then reads the card's viewer, after that action may
        // already have refilled the card.
        baseSquadCard._mouseClickAction = (int a, TG_SO_SquadData b) => { if (onButtonClickAction != null) { onButtonClickAction.Invoke(squadData); } baseSquadCard.UnitModelViewer.PlayAnimation(); };
        // Hovering shows the squad tooltip for the captured data, and leaving hides all tooltips.
        baseSquadCard._mouseEnterAction = (int a, TG_SO_SquadData b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData, true, false, true); };
        baseSquadCard._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
    }

    /// <summary>
    /// Picks the family to show. If the card has its own choices it is the base. Otherwise, if it
    /// lists a SquadUpgradeFrom, that list's first entry becomes the base and the base's choices
    /// are listed. If both lists are empty, only the panel root is switched on.
    /// </summary>
    public void ShowSquadPossibleUpgrades(TG_SO_SquadData squadData, System.Action<TG_SO_SquadData> onButtonClickAction = null)
    {
        ShowUpgradeChoicesPanel();

        if (squadData.SquadUpgradeChoiceData.Count > 0)
        {
            ShowBaseSquadCard(squadData, onButtonClickAction);

            for (int i = 0; i < squadData.SquadUpgradeChoiceData.Count; i++)
            {
                AssignSquadToButton(i, squadData.SquadUpgradeChoiceData[i], onButtonClickAction);
            }

            // Example: 2 choices with 4 pooled buttons fills slots 0 and 1, then hides slots 2 and
            // 3 and releases their viewers. With 5 choices and 4 buttons, AssignSquadToButton
            // instantiates the fifth and nothing is hidden.
            for (int i = squadData.SquadUpgradeChoiceData.Count; i < possibleSquadUpgradeButtonList.Count; i++)
            {
                HideSquadButtonByIndex(i);
            }
        }
        else if (squadData.SquadUpgradeFrom.Count > 0)
        {
            // Only the first base is used when a card lists several.
            TG_SO_SquadData squadBaseData = squadData.SquadUpgradeFrom[0];

            ShowBaseSquadCard(squadBaseData, onButtonClickAction);

            for (int i = 0; i < squadBaseData.SquadUpgradeChoiceData.Count; i++)
            {
                AssignSquadToButton(i, squadBaseData.SquadUpgradeChoiceData[i], onButtonClickAction);
            }

            for (int i = squadBaseData.SquadUpgradeChoiceData.Count; i < possibleSquadUpgradeButtonList.Count; i++)
            {
                HideSquadButtonByIndex(i);
            }
        }
    }

    /// <summary>
    /// Fills slot buttonIndex with squadData and returns the button. Callers go upward from 0, so a
    /// short pool is exactly buttonIndex long and Add places the new button at buttonIndex. This
    /// ordering is a precondition of the indexing done below.
    /// </summary>
    public TG_ItemInventoryButton AssignSquadToButton(int buttonIndex, TG_SO_SquadData squadData, System.Action<TG_SO_SquadData> onButtonClickAction = null)
    {
        TG_SquadInventoryButton squadButton = null;

        //Check if there's enough button to spawn the pair, spawn new button if not
        if (possibleSquadUpgradeButtonList.Count <= buttonIndex)
        {
            // A fresh button does not pass through ShowSquadButtonByIndex, so it starts with the
            // prefab's own active state.
            TG_SquadInventoryButton tempButton = Instantiate(squadButtonPrefab, upgradeChoiceHolderTransform).GetComponent<TG_SquadInventoryButton>();

            possibleSquadUpgradeButtonList.Add(tempButton);

            squadButton = tempButton;
        }
        else
        {
            // Reactivates a pooled button that an earlier hide may have switched off.
            ShowSquadButtonByIndex(buttonIndex);

            squadButton = possibleSquadUpgradeButtonList[buttonIndex];
        }

        //if button has unitviewer, use the same modelviewer
        TG_UnitModelViewer modelViewer = null;

        // Keeps the viewer a slot already holds so a button never holds two; only an empty slot
        // claims a free one from the manager.
        if (squadButton.UnitModelViewer == null)
        {
            modelViewer = MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer();
        }
        else
        {
            modelViewer = possibleSquadUpgradeButtonList[buttonIndex].UnitModelViewer;
        }

        squadButton.Init(squadData, null, modelViewer, true);
        squadButton.UpdateButtonWithAssignedData();
        // The click looks up the viewer through the list by the captured buttonIndex at click
        // time, so it plays whichever viewer that slot holds then.
        squadButton._mouseClickAction = (int a, TG_SO_SquadData b) => { if (onButtonClickAction != null) { onButtonClickAction.Invoke(squadData); } possibleSquadUpgradeButtonList[buttonIndex].UnitModelViewer.PlayAnimation(); };
        squadButton._mouseEnterAction = (int a, TG_SO_SquadData b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData, true, false, true); };
        squadButton._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

        // DOKill stops tweens targeting the button's DOTweenAnimation before padding is zeroed and
        // scale set to 0.8. This stops a running tween from overwriting these values, and it
        // treats new and reused buttons alike.
        squadButton.GetComponent<DOTweenAnimation>().DOKill();
        squadButton.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(0, 0, 0, 0);
        squadButton.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);

        return squadButton;
    }

    public void ShowSquadButtonByIndex(int index)
    {
        // Indexes outside the pool are ignored, so callers may pass slots not yet created.
        if (possibleSquadUpgradeButtonList.Count > index)
        {
            possibleSquadUpgradeButtonList[index].gameObject.SetActive(true);
        }
    }

    public void HideSquadButtonByIndex(int index)
    {
        if (possibleSquadUpgradeButtonList.Count > index)
        {
            possibleSquadUpgradeButtonList[index].gameObject.SetActive(false);

            // Unlike the spell and utility hides, this also releases the slot's viewer, so the
            // next AssignSquadToButton on this slot requests one again.
            if (possibleSquadUpgradeButtonList[index].UnitModelViewer != null)
            {
                possibleSquadUpgradeButtonList[index].UnitModelViewer.gameObject.SetActive(false);
                possibleSquadUpgradeButtonList[index].UnitModelViewer = null;
            }
        }
    }

    /// <summary>
    /// Same switching as ShowBaseSquadCard but with no model viewer; a click only runs the caller's
    /// action with the captured spellData.
    /// </summary>
    public void ShowBaseSpellCard(TG_SO_SpellData spellData, System.Action<TG_SO_SpellData> onButtonClickAction = null)
    {
        baseSquadCard.gameObject.SetActive(false);
        baseSpellCard.gameObject.SetActive(true);
        baseUtilityCard.gameObject.SetActive(false);

        baseSpellCard.Init(spellData, null);
        baseSpellCard.UpdateButtonWithAssignedData();
        baseSpellCard._mouseClickAction = (int a, TG_SO_SpellData b) => { if (onButtonClickAction != null) { onButtonClickAction.Invoke(spellData); } };
        baseSpellCard._mouseEnterAction = (int a, TG_SO_SpellData b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData, true, false, true); };
        baseSpellCard._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
    }

    /// <summary>
    /// Same base-or-first-origin selection as ShowSquadPossibleUpgrades, using
    /// SpellUpgradeChoiceData and SpellUpgradeFrom.
    /// </summary>
    public void ShowSpellPossibleUpgrades(TG_SO_SpellData spellData, System.Action<TG_SO_SpellData> onButtonClickAction = null)
    {
        ShowUpgradeChoicesPanel();

        if (spellData.SpellUpgradeChoiceData.Count > 0)
        {
            ShowBaseSpellCard(spellData, onButtonClickAction);

            for (int i = 0; i < spellData.SpellUpgradeChoiceData.Count; i++)
            {
                AssignSpellToButton(i, spellData.SpellUpgradeChoiceData[i], onButtonClickAction);
            }

            // Surplus spell buttons are only deactivated, since they hold no viewer.
            for (int i = spellData.SpellUpgradeChoiceData.Count; i < possibleSpellUpgradeButtonList.Count; i++)
            {
                HideSpellButtonByIndex(i);
            }
        }
        else if (spellData.SpellUpgradeFrom.Count > 0)
        {
            TG_SO_SpellData spellBaseData = spellData.SpellUpgradeFrom[0];
            ShowBaseSpellCard(spellBaseData, onButtonClickAction);

            for (int i = 0; i < spellBaseData.SpellUpgradeChoiceData.Count; i++)
            {
                AssignSpellToButton(i, spellBaseData.SpellUpgradeChoiceData[i], onButtonClickAction);
            }

            for (int i = spellBaseData.SpellUpgradeChoiceData.Count; i < possibleSpellUpgradeButtonList.Count; i++)
            {
                HideSpellButtonByIndex(i);
            }
        }
    }

    /// <summary>
    /// Spell counterpart of AssignSquadToButton: same pool growth rule and layout reset, without
    /// any model viewer.
    /// </summary>
    public TG_ItemInventoryButton AssignSpellToButton(int buttonIndex, TG_SO_SpellData spellData, System.Action<TG_SO_SpellData> onButtonClickAction = null)
    {
        TG_SpellInventoryButton spellButton = null;

        //Check if there's enough button to spawn the pair, spawn new button if not
        if (possibleSpellUpgradeButtonList.Count <= buttonIndex)
        {
            TG_SpellInventoryButton tempButton = Instantiate(spellButtonPrefab, upgradeChoiceHolderTransform).GetComponent<TG_SpellInventoryButton>();

            possibleSpellUpgradeButtonList.Add(tempButton);

            spellButton = tempButton;
        }
        else
        {
            ShowSpellButtonByIndex(buttonIndex);

            spellButton = possibleSpellUpgradeButtonList[buttonIndex];
        }

        spellButton.Init(spellData, null);
        spellButton.UpdateButtonWithAssignedData();
        spellButton._mouseClickAction = (int a, TG_SO_SpellData b) => { if (onButtonClickAction != null) { onButtonClickAction.Invoke(spellData); } };
        spellButton._mouseEnterAction = (int a, TG_SO_SpellData b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData, true, false, true); };
        spellButton._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

        spellButton.GetComponent<DOTweenAnimation>().DOKill();
        spellButton.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(0, 0, 0, 0);
        spellButton.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);

        return spellButton;
    }

    public void ShowSpellButtonByIndex(int index)
    {
        if (possibleSpellUpgradeButtonList.Count > index)
        {
            possibleSpellUpgradeButtonList[index].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivates only; nothing else is held by spell buttons.
    /// </summary>
    public void HideSpellButtonByIndex(int index)
    {
        if (possibleSpellUpgradeButtonList.Count > index)
        {
            possibleSpellUpgradeButtonList[index].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Utility counterpart of ShowBaseSpellCard, showing the utility tooltip on hover.
    /// </summary>
    public void ShowBaseUtilityCard(TG_SO_UtilityCardData utilityCardData, System.Action<TG_SO_UtilityCardData> onButtonClickAction = null)
    {
        baseSquadCard.gameObject.SetActive(false);
        baseSpellCard.gameObject.SetActive(false);
        baseUtilityCard.gameObject.SetActive(true);

        baseUtilityCard.Init(utilityCardData, null);
        baseUtilityCard.UpdateButtonWithAssignedData();
        baseUtilityCard._mouseClickAction = (int a, TG_SO_UtilityCardData b) => { if (onButtonClickAction != null) { onButtonClickAction.Invoke(utilityCardData); } };
        baseUtilityCard._mouseEnterAction = (int a, TG_SO_UtilityCardData b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipUtility(utilityCardData, true, false, true); };
        baseUtilityCard._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
    }

    /// <summary>
    /// Same selection rule again, using UtilityUpgradeChoiceData and UtilityUpgradeFrom.
    /// </summary>
    public void ShowUtilityPossibleUpgrades(TG_SO_UtilityCardData utilityCardData, System.Action<TG_SO_UtilityCardData> onButtonClickAction = null)
    {
        ShowUpgradeChoicesPanel();

        if (utilityCardData.UtilityUpgradeChoiceData.Count > 0)
        {
            ShowBaseUtilityCard(utilityCardData, onButtonClickAction);

            for (int i = 0; i < utilityCardData.UtilityUpgradeChoiceData.Count; i++)
            {
                AssignUtilityToButton(i, utilityCardData.UtilityUpgradeChoiceData[i], onButtonClickAction);
            }

            for (int i = utilityCardData.UtilityUpgradeChoiceData.Count; i < possibleUtilityUpgradeButtonList.Count; i++)
            {
                HideUtilityButtonByIndex(i);
            }
        }
        else if (utilityCardData.UtilityUpgradeFrom.Count > 0)
        {
            TG_SO_UtilityCardData utilityBaseData = utilityCardData.UtilityUpgradeFrom[0];
            ShowBaseUtilityCard(utilityBaseData, onButtonClickAction);

            for (int i = 0; i < utilityBaseData.UtilityUpgradeChoiceData.Count; i++)
            {
                AssignUtilityToButton(i, utilityBaseData.UtilityUpgradeChoiceData[i], onButtonClickAction);
            }

            for (int i = utilityBaseData.UtilityUpgradeChoiceData.Count; i < possibleUtilityUpgradeButtonList.Count; i++)
            {
                HideUtilityButtonByIndex(i);
            }
        }
    }

    /// <summary>
    /// Utility counterpart of AssignSpellToButton, with the same pool growth rule and layout reset.
    /// </summary>
    public TG_ItemInventoryButton AssignUtilityToButton(int buttonIndex, TG_SO_UtilityCardData utilityCardData, System.Action<TG_SO_UtilityCardData> onButtonClickAction = null)
    {
        TG_UtilityInventoryButton utilityButton = null;

        //Check if there's enough button to spawn the pair, spawn new button if not
        if (possibleUtilityUpgradeButtonList.Count <= buttonIndex)
        {
            TG_UtilityInventoryButton tempButton = Instantiate(utilityButtonPrefab, upgradeChoiceHolderTransform).GetComponent<TG_UtilityInventoryButton>();

            possibleUtilityUpgradeButtonList.Add(tempButton);

            utilityButton = tempButton;
        }
        else
        {
            ShowUtilityButtonByIndex(buttonIndex);

            utilityButton = possibleUtilityUpgradeButtonList[buttonIndex];
        }

        utilityButton.Init(utilityCardData, null);
        utilityButton.UpdateButtonWithAssignedData();
        utilityButton._mouseClickAction = (int a, TG_SO_UtilityCardData b) => { if (onButtonClickAction != null) { onButtonClickAction.Invoke(utilityCardData); } };
        utilityButton._mouseEnterAction = (int a, TG_SO_UtilityCardData b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipUtility(utilityCardData, true, false, true); };
        utilityButton._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

        utilityButton.GetComponent<DOTweenAnimation>().DOKill();
        utilityButton.GetComponent<VerticalLayoutGroup>().padding = new RectOffset(0, 0, 0, 0);
        utilityButton.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1f);

        return utilityButton;
    }

    public void ShowUtilityButtonByIndex(int index)
    {
        if (possibleUtilityUpgradeButtonList.Count > index)
        {
            possibleUtilityUpgradeButtonList[index].gameObject.SetActive(true);
        }
    }

    public void HideUtilityButtonByIndex(int index)
    {
        if (possibleUtilityUpgradeButtonList.Count > index)
        {
            possibleUtilityUpgradeButtonList[index].gameObject.SetActive(false);
        }
    }
}
