/*
 * Drives the player's inventory screen: two tab toggles switch between the card deck and the
 * relics, four type-filter toggles rebuild the card grid from the save-data singleton, and a
 * select mode (browse, discard, upgrade, almanac) decides what clicking a card does. Card and
 * relic buttons are pooled per type in lists inherited from TG_InventoryBaseUI. AssignDeck and
 * AssignRelic reuse or instantiate buttons, hide the surplus and rebuild a five-column controller
 * navigation grid. Click actions are bound from selectState when a button is assigned, so changing
 * the mode alone does not rewire buttons already shown. Discards pass through a confirmation
 * dialog before the world map is told, upgrades open the upgrade panel with two seeded choices,
 * and one-shot callbacks run when an upgrade or discard session closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Script that will handle showing stuffs that player holds.
/// For like Showing Squad, spell, utility, and Relic buttons that the player holds.
/// This script will also have logic for upgrading, discarding and Replacing squad.
/// </summary>
public class TG_PlayerInventoryUI : TG_InventoryBaseUI
{
    #region VARIABLES >>>>>>>>>

    //Enumerator for browse state, it used to be for replacing, discarding and standard browsing. 
    //Now it's not used (with exception for upgrading)
    public enum SelectState
    {
        BROWSE, REPLACE, DISCARD, UPGRADE, ALMANAC
    }

    //Enumerator for tab state
    //This applies in all of the state.
    public enum State
    {
        DECK, RELIC
    }

    //Game Objects holding UI references.
    [Header("Other UI Ref")]
    [SerializeField] private TG_UpgradePanel upgradePanel;

    //Some state for the panel.
    [Header("State")]
    [SerializeField, ReadOnly] public State state;
    /// <summary>
    /// Read when buttons are assigned, by the info panels and by HideInventoryUI; REPLACE has no
    /// case in ChangeSelectState, so setting it only changes this field.
    /// </summary>
    [SerializeField, ReadOnly] public SelectState selectState;

    //Tab buttons UI.
    [Header("Tab Buttons")]
    public Toggle m_DeckTabButton;
    public Toggle m_RelicTabButton;

    /// <summary>
    /// Shown for the deck tab and in browse and almanac modes, hidden for the relic tab and during
    /// upgrades. The four toggles below are read by isOn checks in a fixed order (All, Squad,
    /// Spell, Utility), and the first one that is on decides the filter.
    /// </summary>
    [Header("Cards")] [SerializeField] private GameObject m_TypeFilterGroup;
    [SerializeField] private Toggle m_AllCardFilter;
    [SerializeField] private Toggle m_SquadCardFilter;
    [SerializeField] private Toggle m_SpellCardFilter;
    [SerializeField] private Toggle m_UtilityCardFilter;
    /// <summary>
    /// The three "no card" notices are all switched off before each rebuild. At most one is
    /// switched back on, and only when its own type filter is on and no button matched.
    /// </summary>
    [SerializeField] private GameObject m_NoSquadCardNotif;
    [SerializeField] private GameObject m_NoSpellCardNotif;
    [SerializeField] private GameObject m_NoUtilityCardNotif;
    
    [Header("Card Rarity Filter")]
    public GameObject m_RarityFilterGroup;
    
    //Text that contains how much card, from inventory.
    [Header("Inventory Size")]
    public Text inventoryAmountText;
    
    [Header("Relics")]
    [SerializeField] private GameObject m_NoRelicNotif;
    
    //Currently selected card uniqueID, useful for when we use discard, upgrade, etc.
    protected string currentSelectedCardUniqueID;

    //True while previewing the deck or the almanac, filtering then only toggles the existing buttons.
    private bool isPreview;

    //Just an action which will be executed after forced upgrading needed due to power gain.
    public Action AfterUpgradingAction;
    
    //Another action like "AfterUpgradingAction", this one is for forced discarding
    public Action AfterDiscardingAction;

    [Header("Others")]
    [SerializeField] private Scrollbar m_InventoryScrollbar;
    /// <summary>
    /// Refreshed every frame while a joystick is the active controller, from the EventSystem's
    /// current selection; it may be null or an object outside the inventory list.
    /// </summary>
    [SerializeField] public GameObject selectedGameObject;
    /// <summary>
    /// The scroll view that ScrollerAdjuster moves so the controller-selected button stays inside
    /// its viewport.
    /// </summary>
    [SerializeField] public ScrollRect scrollRectInventory;
    #endregion <<<<<<<<<

    #region SET-UPS >>>>>>>>>

    /// <summary>
    /// Setup function will assign button actions to UI.
    /// </summary>
    private void Start()
    {
        //Button click sounds.
        m_DeckTabButton.onValueChanged.AddListener(a =>
        {
            // Each toggle gets its sound listener before its action listener. A UnityEvent invokes
            // listeners in the order they were added, so the click sound plays before the state
            // change or list rebuild.
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        });
        m_RelicTabButton.onValueChanged.AddListener(a =>
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        });
        m_AllCardFilter.onValueChanged.AddListener(a =>
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        });        
        m_SquadCardFilter.onValueChanged.AddListener(a =>
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        });        
        m_SpellCardFilter.onValueChanged.AddListener(a =>
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        });        
        m_UtilityCardFilter.onValueChanged.AddListener(a =>
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton();
        });
        
        //Actual button's actions start here.
        m_DeckTabButton.onValueChanged.AddListener(a =>
        {
            // The bool argument is ignored, so this runs whenever the toggle changes, whether it
            // was switched on or off. When both tab toggles change together, the listener that
            // fires last decides the final state.
            ChangeState(State.DECK);
        });
        m_RelicTabButton.onValueChanged.AddListener(a =>
        {
            ChangeState(State.RELIC);
        });
        
        // All four filters share one handler that rereads every toggle's isOn itself. A toggle
        // switching off also triggers a rebuild, which then uses whichever filter is on at that
        // moment.
        m_AllCardFilter.onValueChanged.AddListener(a =>
        {
            ShowDeckBasedOnCardTypeFilter();
        });
        m_SquadCardFilter.onValueChanged.AddListener(a =>
        {
            ShowDeckBasedOnCardTypeFilter();
        });
        m_SpellCardFilter.onValueChanged.AddListener(a =>
        {
            ShowDeckBasedOnCardTypeFilter();
        });
        m_UtilityCardFilter.onValueChanged.AddListener(a =>
        {
            ShowDeckBasedOnCardTypeFilter();
        });
    }
    

    #endregion <<<<<<<<<<

    #region BASE FUNCTION >>>>>>>>

    /// <summary>
    /// This will show/hide the unit models depending on the scroll worth.
    /// Mostly for optimization. Since when you are having like 50+ cards with 3D model for each card
    /// it will be like 40+ Runtime soldier models (WHich is bad). So this will disable far away model and activate the nearest model.
    /// </summary>
    /// <param name="value"></param>
    public override void OnScrollValueChanged(float value)
    {
        // Only the squad buttons are given a unit model viewer when they are assigned, so the
        // Spell and Utility filters have no models to manage.
        if (m_AllCardFilter.isOn || m_SquadCardFilter.isOn)
        {
            ManageVisibleUnitModels();
        }
    }

    /// <summary>
    /// Handles the input and keeps the selected button visible while using a controller.
    /// </summary>
    public void Update()
    {
        // Keyboard Escape is checked every frame no matter which controller type is active. The
        // scroll follow below runs only while a joystick is the current controller.
        InputControls();

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance &&
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // ScrollerAdjuster moves the scroll position only 40% of the way toward its target per
            // call, so calling it every frame gives a smooth follow.
            selectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            ScrollerAdjuster(scrollRectInventory, selectedGameObject);
        }
    }

    
    
    public void InputControls()
    {
        // Escape does nothing while the back button is hidden, which covers forced discards and
        // upgrades, or while a confirmation dialog is open.
        if (Input.GetKeyDown(KeyCode.Escape) && backButton.gameObject.activeSelf && !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive())
        {
            bool _isUpgradePanelActive = false;
            bool _isInfoPanelActive = false;
            
            // Escape is left alone while the upgrade panel or the info panel is open, so it does
            // not close the whole inventory from under them.
            if (upgradePanel != null && upgradePanel.gameObject.activeSelf)
            {
                _isUpgradePanelActive = true;
            }
            
            if (infoPanel != null && infoPanel.gameObject.activeSelf)
            {
                _isInfoPanelActive = true;
            }

            // Invoking the button's onClick runs the same listeners as a real click, so Escape and
            // the on-screen back button behave alike.
            if (!_isUpgradePanelActive && !_isInfoPanelActive)
            {
                backButton.onClick.Invoke();                
            }
        }
    }

    /// <summary>
    /// As the name states, it will Init stuffs on this script. (:
    /// </summary>
    public override void Init()
    {
        base.Init();
    }


    /// <summary>
    /// super-override function from TG_InventoryBaseUI.cs
    /// </summary>
    public override void ShowInventoryUI()
    {
        base.ShowInventoryUI();

        // Runs after the base class has shown the panel, so the list always opens at the value-1
        // end of the scrollbar.
        m_InventoryScrollbar.value = 1f;
    }


    /// <summary>
    /// super-override function from TG_InventoryBaseUI.cs
    /// </summary>
    public override void HideInventoryUI()
    {
        base.HideInventoryUI();

        // The upgrade timer is stopped only if the panel is closed while still in UPGRADE mode.
        // FinishUpgrading switches to BROWSE before hiding, and it stops the timer itself.
        if (selectState == SelectState.UPGRADE &&
            MyTools_GenericSingleton<TG_TimerManager>.Instance)
        {
            MyTools_GenericSingleton<TG_TimerManager>.Instance.StopUpgradeSessionTimeRecording();
        }
    }


    /// <summary>
    /// Overwrites any pending action rather than chaining it, so only the last assigned callback
    /// runs.
    /// </summary>
    public void AssignAfterUpgradingAction(Action action)
    {
        AfterUpgradingAction = action;
    }


    public void ExecuteAfterUpgradingAction()
    {
        // One-shot: the action runs at most once per assignment and is then cleared. An action
        // that assigns a new callback from inside itself is wiped by the null set right after it
        // returns.
        if (AfterUpgradingAction != null)
        {
            AfterUpgradingAction();
            // Cleared after the call rather than before, so a second FinishUpgrading reached
            // during the callback would run it again.
            AfterUpgradingAction = null;
        }
    }

    
    /// <summary>
    /// Same one-shot pattern as the upgrade callback; EndDiscarding runs it once and clears it.
    /// </summary>
    public void AssignAfterDiscardingAction(Action action)
    {
        AfterDiscardingAction = action;
    }


    public void ExecuteAfterDiscardingAction()
    {
        if (AfterDiscardingAction != null)
        {
            AfterDiscardingAction();
            AfterDiscardingAction = null;
        }
    }

    #endregion <<<<<<<<<<

    #region SCROLL RECT STUFFS >>>>>>>>>

    /// <summary>
    /// Nudges a vertical ScrollRect so the selected button stays inside the viewport. Positions are
    /// turned into normalized scroll values, where 1 means the content's top edge and 0 its bottom
    /// edge, the same scale as verticalNormalizedPosition.
    /// </summary>
    public void ScrollerAdjuster(ScrollRect scrollRect, GameObject selectedButton)
    {
        // A null selection, for example when nothing is focused, leaves the scroll position
        // untouched.
        if (scrollRect && selectedButton != null)
        {
            // The cast assumes the selected object sits under a UI canvas; a non-RectTransform
            // selection would give null here.
            RectTransform currentSelectedRT = selectedButton.transform as RectTransform;
            float selectedButtonPosYMax = currentSelectedRT.TransformPoint(0f, currentSelectedRT.rect.yMax, 0f).y;
            float selectedButtonPosYMin = currentSelectedRT.TransformPoint(0f, currentSelectedRT.rect.yMin, 0f).y;
            // The viewport and content borders are pulled in by 10 units on each side, so a button
            // counts as out of view slightly before it actually leaves the viewport.
            float selectedButtonListBorderUp = scrollRect.viewport.TransformPoint(0f, scrollRect.viewport.rect.yMax - 10f, 0f).y;
            float selectedButtonListBorderDown = scrollRect.viewport.TransformPoint(0f, scrollRect.viewport.rect.yMin + 10f, 0f).y;
            // The content's top and bottom in world space set the range that InverseLerp maps to
            // 0..1 below.
            float contentBorderYMax = scrollRect.content.TransformPoint(0f, scrollRect.content.rect.yMax - 10f, 0f).y;
            float contentBorderYMin = scrollRect.content.TransformPoint(0f, scrollRect.content.rect.yMin + 10f, 0f).y;
            
            // Stays 0 when the button already fits between the viewport borders, so the scroll
            // target equals the current position and nothing moves.
            float offsetWorth = 0f;

            float valueDest = scrollRect.verticalNormalizedPosition;

            // The button's pivot is projected with a null camera, which matches a screen-space
            // overlay canvas. Buttons whose pivot lies outside the content rect, such as those in
            // other panels, are ignored.
            if (RectTransformUtility.RectangleContainsScreenPoint(scrollRect.content, RectTransformUtility.WorldToScreenPoint(null, currentSelectedRT.position)))
            {
                // Button bottom below the lower viewport border: the difference of the two
                // normalized values is negative, so the target scrolls down.
                if(selectedButtonPosYMin < selectedButtonListBorderDown)
                {
                    offsetWorth = (1 - Mathf.InverseLerp(contentBorderYMax, contentBorderYMin, selectedButtonPosYMin)) -
                                  (1 - Mathf.InverseLerp(contentBorderYMax, contentBorderYMin, selectedButtonListBorderDown));
                }
                // Checked after the lower case and overwrites it, so a button taller than the
                // viewport is aligned by its top edge.
                if(selectedButtonPosYMax > selectedButtonListBorderUp)
                {
                    offsetWorth = (1 - Mathf.InverseLerp(contentBorderYMax, contentBorderYMin, selectedButtonPosYMax)) -
                                  (1 - Mathf.InverseLerp(contentBorderYMax, contentBorderYMin, selectedButtonListBorderUp));
                   
                }

                // The share of the content that can scroll past the viewport. Example: content
                // span 980 and viewport span 380 give 1 - 380/980 ≈ 0.612.
                float visibilityWorth = 1 - (((selectedButtonListBorderUp) - (selectedButtonListBorderDown))/(contentBorderYMax - contentBorderYMin));
                
                // Dividing turns a fraction of the content height into a change in scroll
                // position. With the spans above, a button 49 units below the border gives offset
                // -49/980 = -0.05 and a target change of -0.05/0.612 ≈ -0.082.
                valueDest += (offsetWorth/visibilityWorth);

                // Moves 40% of the remaining gap per call; from the example the first frame moves
                // about 0.033, and the rest is covered over the following frames.
                scrollRect.verticalNormalizedPosition +=
                    (valueDest - scrollRect.verticalNormalizedPosition) * 0.4f;
            }
        }
    }

    #endregion <<<<<<<<<<<

    #region FILTERING >>>>>>>>>>

    /// <summary>
    /// Show Tab Buttons
    /// </summary>
    public void ShowTabButtons()
    {
        m_DeckTabButton.gameObject.SetActive(true);
        m_RelicTabButton.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Hide Tab Buttons
    /// </summary>
    public void HideTabButtons()
    {
        m_DeckTabButton.gameObject.SetActive(false);
        m_RelicTabButton.gameObject.SetActive(false);
    }


    public void SetFilterButtonVisibility(bool value)
    {
        // Toggles the whole type-filter group at once; the individual toggles keep their isOn
        // values while hidden.
        m_TypeFilterGroup.SetActive(value); 
    }
    
    
    /// <summary>
    /// Function used to Show only needed Cards
    /// </summary>
    public void ShowDeckBasedOnCardTypeFilter()
    {
        // Runs before the preview/normal split, so both paths start the list from the same end.
        m_InventoryScrollbar.value = 1f;

        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        List<TG_InventoryMiscData> invMiscDataList = new List<TG_InventoryMiscData>();

        // In preview (almanac or deck preview) the button set is not rebuilt; every current button
        // is hidden and the coroutine re-enables the matching ones after a short delay.
        if (isPreview)
        {
            foreach (var button in itemButtonList)
            {
                button.gameObject.SetActive(false);
            }

            // The coroutine reads the filter toggles when it resumes, not when it starts, so the
            // last filter selected within the 0.1 s wait wins.
            StartCoroutine(WaitToAssignButtons());
        }
        else
        {
            // Builds two parallel lists from the save data: card definitions looked up by CardID,
            // and the per-copy misc data at the same index. AssignDeck pairs them by index.
            if (m_AllCardFilter.isOn)
            {
                // The All filter concatenates squads, then spells, then utilities, and that order
                // becomes the on-screen order through the sibling indices set in AssignDeck.
                foreach (TG_SquadSaveData squadSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                .gameData.SquadSaveData)
                {
                    // The database lookup receives each saved copy's CardID, so two copies of one
                    // card give the same definition twice but different misc data.
                    TG_SO_SquadData squadDataFromDatabase = squadDatabase.GetCardDataById<TG_SO_SquadData>
                    (squadSaveDatum.CardID);
                    
                    cardDataList.Add(squadDataFromDatabase);
                    invMiscDataList.Add(squadSaveDatum.inventoryMiscData);
                }
                
                foreach (TG_SpellSaveData spellSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.SpellSaveData)
                {
                    TG_SO_SpellData spellDataFromDatabase = spellDatabase.GetCardDataById<TG_SO_SpellData>
                        (spellSaveDatum.CardID);
                    
                    cardDataList.Add(spellDataFromDatabase);
                    invMiscDataList.Add(spellSaveDatum.inventoryMiscData);
                }
                
                foreach (TG_UtilitySaveData utilitySaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.UtilitySaveData)
                {
                    TG_SO_UtilityCardData utilityDataFromDatabase = utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>
                        (utilitySaveDatum.CardID);
                    
                    cardDataList.Add(utilityDataFromDatabase);
                    invMiscDataList.Add(utilitySaveDatum.inventoryMiscData);
                }
            }
            else if (m_SquadCardFilter.isOn)
            {
                foreach (TG_SquadSaveData squadSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.SquadSaveData)
                {
                    TG_SO_SquadData squadDataFromDatabase = squadDatabase.GetCardDataById<TG_SO_SquadData>
                        (squadSaveDatum.CardID);
                    
                    cardDataList.Add(squadDataFromDatabase);
                    invMiscDataList.Add(squadSaveDatum.inventoryMiscData);
                }
            }
            else if (m_SpellCardFilter.isOn)
            {
                foreach (TG_SpellSaveData spellSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.SpellSaveData)
                {
                    TG_SO_SpellData spellDataFromDatabase = spellDatabase.GetCardDataById<TG_SO_SpellData>
                        (spellSaveDatum.CardID);
                    
                    cardDataList.Add(spellDataFromDatabase);
                    invMiscDataList.Add(spellSaveDatum.inventoryMiscData);
                }
            }
            else if (m_UtilityCardFilter.isOn)
            {
                foreach (TG_UtilitySaveData utilitySaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.UtilitySaveData)
                {
                    TG_SO_UtilityCardData utilityDataFromDatabase = utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>
                        (utilitySaveDatum.CardID);
                    
                    cardDataList.Add(utilityDataFromDatabase);
                    invMiscDataList.Add(utilitySaveDatum.inventoryMiscData);
                }
            }

            // Runs even when no filter is on; the lists are then empty, so every pooled card
            // button is hidden.
            AssignDeck(cardDataList, invMiscDataList);
        }
    }

    
    /// <summary>
    /// Override function, this is a slight different version for like the older update,
    /// But it's not used anymore and lacks of a lot UI Component hence I make it a new function.
    /// </summary>
    public void ShowDeckBasedOnCardTypeFilter(TG_CardType m_CardType)
    {
        // Same as the toggle-driven overload, but the filter comes from the argument. In preview
        // mode the coroutine still filters by the toggles, not by the argument.
        m_InventoryScrollbar.value = 1f;

        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        List<TG_InventoryMiscData> invMiscDataList = new List<TG_InventoryMiscData>();

        if (isPreview)
        {
            foreach (var button in itemButtonList)
            {
                button.gameObject.SetActive(false);
            }

            StartCoroutine(WaitToAssignButtons());
        }
        else
        {
            // A card type with no branch here leaves both lists empty, which hides every card
            // button.
            if (m_CardType == TG_CardType.ALL)
            {
                foreach (TG_SquadSaveData squadSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                .gameData.SquadSaveData)
                {
                    TG_SO_SquadData squadDataFromDatabase = squadDatabase.GetCardDataById<TG_SO_SquadData>
                    (squadSaveDatum.CardID);
                    
                    cardDataList.Add(squadDataFromDatabase);
                    invMiscDataList.Add(squadSaveDatum.inventoryMiscData);
                }
                
                foreach (TG_SpellSaveData spellSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.SpellSaveData)
                {
                    TG_SO_SpellData spellDataFromDatabase = spellDatabase.GetCardDataById<TG_SO_SpellData>
                        (spellSaveDatum.CardID);
                    
                    cardDataList.Add(spellDataFromDatabase);
                    invMiscDataList.Add(spellSaveDatum.inventoryMiscData);
                }
                
                foreach (TG_UtilitySaveData utilitySaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.UtilitySaveData)
                {
                    TG_SO_UtilityCardData utilityDataFromDatabase = utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>
                        (utilitySaveDatum.CardID);
                    
                    cardDataList.Add(utilityDataFromDatabase);
                    invMiscDataList.Add(utilitySaveDatum.inventoryMiscData);
                }
            }
            else if (m_CardType == TG_CardType.SQUAD)
            {
                foreach (TG_SquadSaveData squadSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.SquadSaveData)
                {
                    TG_SO_SquadData squadDataFromDatabase = squadDatabase.GetCardDataById<TG_SO_SquadData>
                        (squadSaveDatum.CardID);
                    
                    cardDataList.Add(squadDataFromDatabase);
                    invMiscDataList.Add(squadSaveDatum.inventoryMiscData);
                }
            }
            else if (m_CardType == TG_CardType.SPELL)
            {
                foreach (TG_SpellSaveData spellSaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.SpellSaveData)
                {
                    TG_SO_SpellData spellDataFromDatabase = spellDatabase.GetCardDataById<TG_SO_SpellData>
                        (spellSaveDatum.CardID);
                    
                    cardDataList.Add(spellDataFromDatabase);
                    invMiscDataList.Add(spellSaveDatum.inventoryMiscData);
                }
            }
            else if (m_CardType == TG_CardType.UTILITY)
            {
                foreach (TG_UtilitySaveData utilitySaveDatum in MyTools_GenericSingleton<TG_SaveDataContainer>.Instance
                             .gameData.UtilitySaveData)
                {
                    TG_SO_UtilityCardData utilityDataFromDatabase = utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>
                        (utilitySaveDatum.CardID);
                    
                    cardDataList.Add(utilityDataFromDatabase);
                    invMiscDataList.Add(utilitySaveDatum.inventoryMiscData);
                }
            }

            AssignDeck(cardDataList, invMiscDataList);
        }
    }

    
    /// <summary>
    /// This is used mainly for the card filtering in Almanac
    /// </summary>
    public IEnumerator WaitToAssignButtons()
    {
        // Realtime wait, so the delay still passes when Time.timeScale is 0, for example while the
        // game is paused.
        yield return new WaitForSecondsRealtime(0.1f);
        
        // Each flag becomes true once a button of its type is shown under its own filter; a flag
        // left false means that filter has nothing to show.
        bool shouldRefreshSquads = false;
        bool shouldRefreshSpells = false;
        bool shouldRefreshUtility = false;
        foreach (var button in itemButtonList)
        {
            // The All branch sets no flags, and the notice checks below also require a specific
            // filter, so no notice appears under All.
            if (m_AllCardFilter.isOn)
            {
                // Exact runtime type comparison: a button of a subclass of these types would not
                // match and would stay hidden.
                if (button.GetType() == typeof(TG_SquadInventoryButton))
                {
                    button.gameObject.SetActive(true);
                }
                if (button.GetType() == typeof(TG_SpellInventoryButton))
                {
                    button.gameObject.SetActive(true);
                }
                if (button.GetType() == typeof(TG_UtilityInventoryButton))
                {
                    button.gameObject.SetActive(true);
                }
            }
            else if (m_SquadCardFilter.isOn)
            {
                if (button.GetType() == typeof(TG_SquadInventoryButton))
                {
                    button.gameObject.SetActive(true);
                    shouldRefreshSquads = true;
                }
            }
            else if (m_SpellCardFilter.isOn)
            {
                if (button.GetType() == typeof(TG_SpellInventoryButton))
                {
                    button.gameObject.SetActive(true);
                    shouldRefreshSpells = true;
                }
            }
            else if (m_UtilityCardFilter.isOn)
            {
                if (button.GetType() == typeof(TG_UtilityInventoryButton))
                {
                    button.gameObject.SetActive(true);
                    shouldRefreshUtility = true;
                }
            }
        }

        // Every notice is switched off first, so a notice left from an earlier filter never
        // lingers.
        m_NoSquadCardNotif.SetActive(false);
        m_NoSpellCardNotif.SetActive(false);
        m_NoUtilityCardNotif.SetActive(false);

        // Example: Spell filter on and no spell buttons in the list leaves shouldRefreshSpells
        // false, so only the spell notice is shown.
        if (!shouldRefreshSquads && m_SquadCardFilter.isOn)
        {
            m_NoSquadCardNotif.SetActive(true);
        }
        if (!shouldRefreshSpells && m_SpellCardFilter.isOn)
        {
            m_NoSpellCardNotif.SetActive(true);
        }
        if (!shouldRefreshUtility && m_UtilityCardFilter.isOn)
        {
            m_NoUtilityCardNotif.SetActive(true);
        }
    } 
    
    #endregion <<<<<<<<<<

    #region TAB STATE FUNCTIONS (DECK-RELIC) >>>>>>>>>>>

    /// <summary>
    /// Function for switching tab from State.DECK to State.RELIC
    /// </summary>
    /// <param name="newState"></param>
    public void ChangeState(State newState)
    {
        // Called from the tab toggle listeners. It switches which slot group is visible and then
        // moves controller focus.
        state = newState;
        switch (state)
        {
            case State.DECK :
                SetFilterButtonVisibility(true);
                slotPanel.deckGroup.gameObject.SetActive(true);
                slotPanel.relicGroup.gameObject.SetActive(false);
                // Forcing the All filter on fires its listener when the value changes, which
                // rebuilds the deck. If All was already on, no rebuild happens and the current
                // buttons stay.
                m_AllCardFilter.isOn = true;
                break;

            // The relic tab hides the type filters because they only apply to cards; the relic
            // list is not rebuilt here.
            case State.RELIC:
                SetFilterButtonVisibility(false);
                slotPanel.deckGroup.gameObject.SetActive(false);
                slotPanel.relicGroup.gameObject.SetActive(true);
                break;
        }

        // Run after the groups are switched so the first button of the now-visible list receives
        // focus.
        CheckControllerState();

        // Reset after the group switch, so the scrollbar reflects the newly shown list.
        m_InventoryScrollbar.value = 1f;

    }


    public void CheckControllerState()
    {
        //if controller enabled
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance &&
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState ==
            TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            // Only the first button of the current tab is selected; an empty list leaves the
            // selection unchanged.
            switch (state)
            {
                case State.DECK:
                    if (itemButtonList.Count > 0)
                    {
                        // Card buttons are focused through their SelectableComp, while relic
                        // buttons below use the same path on their own components.
                        itemButtonList[0].CardComponents.SelectableComp.Select();
                    }
                    break;
                    
                case State.RELIC:
                    if (relicButtonList.Count > 0)
                    {
                        relicButtonList[0].CardComponents.SelectableComp.Select();
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Function for switching current selected state with these enumerator :
    /// State.BROWSE, State.REPLACE, State.DISCARD, State.UPGRADE,
    /// Many of those enumerations are currently unused.
    /// </summary>
    /// <param name="newSelectState"></param>
    public void ChangeSelectState(SelectState newSelectState)
    {
        // Only the tab and back-button visibility change here. Card buttons are rewired on their
        // next assignment, so callers that need new click actions must rebuild the deck
        // afterwards.
        selectState = newSelectState;
        switch (selectState)
        {
            // Browse and almanac always bring the back button back, even after a forced discard or
            // upgrade hid it.
            case SelectState.BROWSE:
                ShowTabButtons();
                backButton.gameObject.SetActive(true);
                break;
            
            // Discard and upgrade leave the back button as their Start method set it from the
            // forced flag, and hide the tabs so the player cannot switch lists mid-session.
            case SelectState.DISCARD:
                HideTabButtons();
                break;
            
            case SelectState.UPGRADE:
                HideTabButtons();
                break;
            
            case SelectState.ALMANAC:
                ShowTabButtons();
                backButton.gameObject.SetActive(true);
                break;
        }
    }
    #endregion <<<<<<<<<

    #region INVENTORY STATE >>>>>>>>>>>>>

    /// <summary>
    /// This will assign inventory's UI to browse state.
    /// </summary>
    public void StartBrowsing(State browseState)
    {
        // Setting the tab toggle fires its listener only when its value changes; the slot groups
        // are set directly as well so they are correct even when no event fires.
        switch (browseState)
        {
            case State.DECK :
                m_DeckTabButton.isOn = true;
                slotPanel.deckGroup.gameObject.SetActive(true);
                slotPanel.relicGroup.gameObject.SetActive(false);
                break;

            case State.RELIC :
                m_RelicTabButton.isOn = true;
                slotPanel.deckGroup.gameObject.SetActive(false);
                slotPanel.relicGroup.gameObject.SetActive(true);
                break;
        }

        // Browsing always shows the filters, including on the relic tab, unlike ChangeState, which
        // hides them for relics.
        SetFilterButtonVisibility(true);

        // Cleared before the mode change so later filter changes rebuild the grid from save data
        // instead of only toggling existing buttons.
        isPreview = false;
        ChangeSelectState((SelectState.BROWSE));
    }


    /// <summary>
    /// Unused, but still works, it's just for viewing the inventory, in normal state.
    /// </summary>
    public void StartPreviewDeck()
    {
        // Unlike StartAlmanac, the type filters are not shown again here, so they keep whatever
        // visibility an earlier mode left.
        ChangeSelectState((SelectState.BROWSE));
        m_DeckTabButton.isOn = true;
        m_AllCardFilter.isOn = true;
        slotPanel.deckGroup.gameObject.SetActive(true);
        slotPanel.relicGroup.gameObject.SetActive(false);
        // Set after the toggles have fired, so any rebuild they triggered still used the previous
        // preview flag.
        isPreview = true;

        // The controller manager is optional: without one, the inventory still opens and only the
        // controller state switch is skipped.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                (TG_ControllerInputManager.State.INVENTORY_MAIN_MENU);
        }
        
        CheckControllerState();
    }


    /// <summary>
    /// Make the inventory UI into almanac state.
    /// </summary>
    public void StartAlmanac() 
    {
        // Shown first so the filters are visible before the toggle events run.
        SetFilterButtonVisibility(true);
        
        ChangeSelectState((SelectState.ALMANAC));
        m_DeckTabButton.isOn = true;
        m_AllCardFilter.isOn = true;
        slotPanel.deckGroup.gameObject.SetActive(true);
        slotPanel.relicGroup.gameObject.SetActive(false);
        // From now on, changing the filter only hides and re-enables the existing buttons through
        // WaitToAssignButtons.
        isPreview = true;
        m_InventoryScrollbar.value = 1f;
        
        // Switches the controller manager into its almanac state so controller input is routed to
        // this screen.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                (TG_ControllerInputManager.State.ALMANAC);
        }
        
        CheckControllerState();
    }


    /// <summary>
    /// Start discarding function, depending whether it's optional or forced.
    /// If optional then normal back button will still be showed
    /// But if forced then the back button will be closed so player cannot escape from it.
    /// </summary>
    public void StartDiscarding(State discardState, bool forced)
    {
        // The tab is chosen by the caller, so the same entry point serves card and relic discards.
        switch (discardState)
        {
            case State.DECK :
                m_DeckTabButton.isOn = true;
                slotPanel.deckGroup.gameObject.SetActive(true);
                slotPanel.relicGroup.gameObject.SetActive(false);
                break;

            case State.RELIC :
                m_RelicTabButton.isOn = true;
                slotPanel.deckGroup.gameObject.SetActive(false);
                slotPanel.relicGroup.gameObject.SetActive(true);
                break;
        }

        // A forced discard hides the back button, which also disables the Escape shortcut in
        // InputControls, so the player has to pick a card.
        backButton.gameObject.SetActive(!forced);

        // Set last; buttons assigned by the tab change above were wired with the earlier mode.
        ChangeSelectState((SelectState.DISCARD));
    }
    

    /// <summary>
    /// Start upgrading function, depending whether it's optional or forced.
    /// If optional then normal back button will still be showed
    /// But if forced then the back button will be closed so player cannot escape from it.
    /// </summary>
    public void StartUpgrading(State upgradeState, bool forced)
    {
        switch (upgradeState)
        {
            case State.DECK :
                m_DeckTabButton.isOn = true;
                slotPanel.deckGroup.gameObject.SetActive(true);
                slotPanel.relicGroup.gameObject.SetActive(false);
                break;

            case State.RELIC :
                m_RelicTabButton.isOn = true;
                slotPanel.deckGroup.gameObject.SetActive(false);
                slotPanel.relicGroup.gameObject.SetActive(true);
                break;
        }

        // Same forced rule as discarding: no back button and no Escape until an upgrade is chosen.
        backButton.gameObject.SetActive(!forced);

        // The analytics reset is nested under the timer check, so without a timer manager neither
        // the timer nor the analytics session starts.
        if (MyTools_GenericSingleton<TG_TimerManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_TimerManager>.Instance.StartUpgradeSessionTimeRecording();
            
            if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
            {
                MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.ResetUpgradeSessionAnalytics();
            }
        }

        // Upgrade mode hides the type filters.
        SetFilterButtonVisibility(false);

        // HideInventoryUI later stops the timer only while this state is still UPGRADE.
        ChangeSelectState((SelectState.UPGRADE));
    }


    /// <summary>
    /// This will trigger whenever finishing upgrade or at escaping.
    /// </summary>
    public void FinishUpgrading()
    {
        // The callback runs first, before the mode switch, the panel closing and analytics.
        ExecuteAfterUpgradingAction();

        // Switching to BROWSE before HideInventoryUI keeps that method from stopping the timer a
        // second time.
        ChangeSelectState(SelectState.BROWSE);
        infoPanel.HideUpgradeInfoPanel();
        infoPanel.HideAllInfoPanel();
        
        // The recorded session time is copied into the analytics payload right after the timer
        // stops, then the payload is sent.
        if (MyTools_GenericSingleton<TG_TimerManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_TimerManager>.Instance.StopUpgradeSessionTimeRecording();
            
            if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
            {
                MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.upgradeSessionAnalytics.upgradeTime
                    = MyTools_GenericSingleton<TG_TimerManager>.Instance.upgradeSessionTime;
                
                MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.SendUpgradeSessionAnalytics();
            }
        }
        
        // Closing comes last, after the analytics were sent.
        HideInventoryUI();
    }

    
    /// <summary>
    /// Finish discarding function.
    /// </summary>
    public void EndDiscarding()
    {
        // Mirrors FinishUpgrading without timer or analytics: run the one-shot callback, return to
        // browse, close the info panels, hide.
        ExecuteAfterDiscardingAction();
        
        ChangeSelectState(SelectState.BROWSE);
        infoPanel.HideUpgradeInfoPanel();
        infoPanel.HideAllInfoPanel();
        
        // The mode is already BROWSE here, so HideInventoryUI does not touch the upgrade timer.
        HideInventoryUI();
    }
    #endregion  <<<<<<<<<<<

    #region DISCARD/REPLACE/UPGRADE SPECIFIC FUNCTION >>>>>>>>>>>

    /// <summary>
    /// Replace the squad by its id. Read more about replacing system in worldmap documentation.
    /// </summary>
    public void ReplaceSquad(TG_SquadInventoryButton squadInventoryButton, TG_SO_SquadData squadData)
    {
        // Looked up by the card's CardID, not by a per-copy unique ID, so which copy is replaced
        // is decided inside ReplaceSquadByID.
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.ReplaceSquadByID(
            squadInventoryButton.AssignedSquadData.CardID, squadData);

        // The world map is told that drafting finished right after the save data changes.
        MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDrafting();
    }


    /// <summary>
    /// Discard the squad by its unique id. Read more about replacing system in worldmap documentation.
    /// Important fact that squad's uniqueID is a unique id for every squad you have in your inventory, regardless of the data.
    /// If any 2 squads have the same id, then it'd be not unique :p
    /// </summary>
    public void DiscardSquad(string uniqueID)
    {
        // Nothing is discarded yet; the removal happens only inside the delegate passed to the
        // confirmation dialog.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext",""));
        // The delegate captures uniqueID, so it removes the copy chosen when the dialog opened,
        // even if the selection changes afterwards.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(
            delegate
            {
                // The save data is updated before the world map is notified, so FinishDiscarding
                // sees the deck without this squad.
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DiscardSquadByUniqueId(uniqueID);
                MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDiscarding();
            }, true, null
        );
    }


    /// <summary>
    /// Discard the spell by its unique id. Read more about replacing system in worldmap documentation.
    /// Important fact that spell's uniqueID is a unique id for every spell you have in your inventory, regardless of the data.
    /// If any 2 spells have the same id, then it'd be not unique :p
    /// </summary>
    public void DiscardSpell(string uniqueID, TG_SpellInventoryButton spellInventoryButton)
    {
        // Same confirm-then-discard flow as DiscardSquad, but removes a spell copy by its unique
        // ID.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext",""));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(
            delegate
            {
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DiscardSpellByUniqueId(uniqueID);
                MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDiscarding();
            }, true, null
        );
    }


    /// <summary>
    /// Discard the utility by its unique id. Read more about replacing system in worldmap documentation.
    /// Important fact that utility's uniqueID is a unique id for every utility you have in your inventory, regardless of the data.
    /// If any 2 utilities have the same id, then it'd be not unique :p
    /// </summary>
    public void DiscardUtility(string uniqueID, TG_UtilityInventoryButton utilityInventoryButton)
    {
        // Same confirm-then-discard flow, for a utility copy.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext",""));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(
            delegate
            {
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DiscardUtilityByUniqueId(uniqueID);
                MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDiscarding();
            }, true, null
        );
    }
    

    /// <summary>
    /// Discard the relic by its unique id. Read more about replacing system in worldmap documentation.
    /// Important fact that relic's uniqueID is a unique id for every relic you have in your inventory, regardless of the data.
    /// If any 2 relics have the same id, then it'd be not unique :p
    /// </summary>
    public void DiscardRelic(string uniqueID, TG_RelicInventoryButton relicInventoryButton)
    {
        // Same flow for relics; the removal goes through DiscardRelicById with the relic's unique
        // ID.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext",""));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(
            delegate
            {
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DiscardRelicById(uniqueID);
                MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDiscarding();
            }, true, null
        );
    }

    #endregion <<<<<<<<<<<< 

    #region ASSIGNING DATA TO INVENTORY >>>>>>>>>>>>

    /// <summary>
    /// Function to assign/add relic into inventory.
    /// </summary>
    public void AssignRelic(List<TG_SO_RelicData> relicDataList, List<TG_InventoryMiscData> invMiscDataList = null)
    {
        //first set all relic buttons's image and array so it won't conflict with the previous value
        CleanRelicButtonList();

        // Declared outside the loop, but its value is not used after the loop; the hiding loop
        // below starts from relicDataList.Count.
        int count;
        for (count = 0; count < relicDataList.Count; count++)
        {
            TG_InventoryMiscData invMiscData;

            // The misc list is optional and may be shorter than the data list; entries past its
            // end are assigned null misc data.
            if (invMiscDataList != null && invMiscDataList.Count > count)
            {
                invMiscData = invMiscDataList[count];
            }
            else
            {
                invMiscData = null;
            }

            // The sibling index makes the display order follow relicDataList even when pooled
            // buttons were created in another order.
            AssignRelicToButton(count, relicDataList[count], invMiscData).transform.SetSiblingIndex(count);
        }

        // Pooled buttons beyond the new count are hidden rather than destroyed, so a later, larger
        // list can reuse them.
        for (int x = relicDataList.Count; x < relicButtonList.Count; x++)
        {
            HideRelicButtonByIndex(x);
        }

        if (relicButtonList.Count == 0)
        {
            m_NoRelicNotif.SetActive(true);
        }
        else
        {
            m_NoRelicNotif.SetActive(false);
        }

        // Navigation is rebuilt over every pooled relic button, including ones just hidden.
        SetRelicNavigation();      
    }


    /// <summary>
    /// Set button's navigation for UI component, this is to support controller/keyboard navigation.
    /// </summary>
    public void SetRelicNavigation()
    {
        // Five buttons per row. Example with 12 relics: index 7 links up to 2, has no down link
        // because 12 is not below the count, and links left to 6 and right to 8.
        int m_ORIGINAL_ROW_WORTH = 5;
        
        int buttonListCount = relicButtonList.Count;
        
        // Explicit mode means only the links set below are used; an edge left unset has no
        // navigation target.
        for (int x = 0; x < buttonListCount; x++)
        {
            Navigation newNav = new Navigation();
            newNav.mode = Navigation.Mode.Explicit;
            
            //------------- The Number Up-Down------------
            int m_UpTargetIndex = x - m_ORIGINAL_ROW_WORTH;
            // Down is linked only when that index exists, so the last partial row has no down
            // links.
            int m_DownTargetIndex = x + m_ORIGINAL_ROW_WORTH;
            
            //-------------- The Number Right-Left -------------
            int m_LeftTargetIndex = x - 1;
            // Left and right follow the flat index, so from index 5 left goes to 4, the last
            // button of the previous row, and right from 4 goes to 5.
            int m_RightTargetIndex = x + 1;
            
            
            //---------------------------
            if (m_UpTargetIndex >= 0)
            {
                // Relic navigation targets the item UI's cardButton, while card navigation in
                // SetInventoryNavigation targets SelectableComp.
                newNav.selectOnUp = relicButtonList[m_UpTargetIndex].ItemInventoryUI.cardButton;
            }
            if (m_DownTargetIndex < buttonListCount)
            {
                newNav.selectOnDown = relicButtonList[m_DownTargetIndex].ItemInventoryUI.cardButton;
            }
            if (m_LeftTargetIndex >= 0)
            {
                newNav.selectOnLeft = relicButtonList[m_LeftTargetIndex].ItemInventoryUI.cardButton;
            }
            if (m_RightTargetIndex < buttonListCount)
            {
                newNav.selectOnRight = relicButtonList[m_RightTargetIndex].ItemInventoryUI.cardButton;
            }

            // A new Navigation struct is assigned each time, so links from an earlier layout do
            // not carry over.
            relicButtonList[x].ItemInventoryUI.cardButton.navigation = newNav;
        }
    }

    
    /// <summary>
    /// Function to display/assing deck
    /// </summary>
    public void AssignDeck(List<TG_SO_CardData> cardDataList, List<TG_InventoryMiscData> invMiscDataList = null)
    {
        //first set all squad buttons's image and array so it won't conflict with the previous value
        CleanSquadButtonList();
        CleanSpellButtonList();
        CleanUtilityButtonList();
        
        // One running index per pool: the n-th squad in the list uses squad button n, independent
        // of how many spells or utilities came before it.
        int squadIndex = 0;
        int spellIndex = 0;
        int utilityIndex = 0;
        // Declared outside the loop, so it still holds the last assigned button when an entry
        // matches none of the three types.
        TG_ItemInventoryButton inventoryButton = null;

        // Buttons from the previous assignment are deactivated and dropped from itemButtonList,
        // which is rebuilt below in display order.
        for (int i = 0; i < itemButtonList.Count; i++)
        {
            itemButtonList[i].gameObject.SetActive(false);
        }
        itemButtonList.Clear();

        TG_InventoryMiscData invMiscData;
        
        // Stays true only if no card in the list has any upgrade choice left; an empty list keeps
        // it true as well.
        bool shouldRefreshOrderMission = true;
        
        for (int i = 0; i < cardDataList.Count; i++)        
        {
            // Misc data is paired by index, as in AssignRelic; a shorter or null list gives null
            // misc data and an empty unique ID on the button.
            if (invMiscDataList != null && invMiscDataList.Count > i)
            {
                invMiscData = invMiscDataList[i];
            }
            else
            {
                invMiscData = null;
            }

            // Dispatch uses the exact runtime type of each card definition.
            if (cardDataList[i].GetType() == typeof(TG_SO_SquadData))
            {
                // Any card with upgrade choices shows that something can still be upgraded, so the
                // "all upgraded" prompt is skipped.
                if (((TG_SO_SquadData)cardDataList[i]).SquadUpgradeChoiceData.Count > 0)
                {
                    shouldRefreshOrderMission = false;
                }
                
                inventoryButton = AssignSquadToButton(squadIndex, (TG_SO_SquadData)cardDataList[i], invMiscData);
                // The sibling index is the position in cardDataList, which keeps the mixed-type
                // order of the All filter on screen.
                inventoryButton.transform.SetSiblingIndex(i);
                squadIndex++;
            }
            if (cardDataList[i].GetType() == typeof(TG_SO_SpellData))
            {
                if (((TG_SO_SpellData)cardDataList[i]).SpellUpgradeChoiceData.Count > 0)
                {
                    shouldRefreshOrderMission = false;
                }
                
                inventoryButton = AssignSpellToButton(spellIndex, (TG_SO_SpellData)cardDataList[i], invMiscData);
                inventoryButton.transform.SetSiblingIndex(i);
                spellIndex++;
            }
            if (cardDataList[i].GetType() == typeof(TG_SO_UtilityCardData))
            {
                if (((TG_SO_UtilityCardData)cardDataList[i]).UtilityUpgradeChoiceData.Count > 0)
                {
                    shouldRefreshOrderMission = false;
                }
                
                inventoryButton = AssignUtilityToButton(utilityIndex, (TG_SO_UtilityCardData)cardDataList[i], invMiscData);
                inventoryButton.transform.SetSiblingIndex(i);
                utilityIndex++;
            }
            
            // itemButtonList ends up in display order, and both the navigation grid and the
            // controller's first selection depend on that order.
            if (inventoryButton != null)
            {
                itemButtonList.Add(inventoryButton);
            }
        }
        
        // Squad, spell and utility pools are trimmed separately, each from its own running index.
        for (int i = squadIndex; i < squadButtonList.Count; i++)
        {
            HideSquadButtonByIndex(i);
        }
        for (int i = spellIndex; i < spellButtonList.Count; i++)
        {
            HideSpellButtonByIndex(i);
        }
        for (int i = utilityIndex; i < utilityButtonList.Count; i++)
        {
            HideUtilityButtonByIndex(i);
        }

        // All three notices are cleared first; one is shown only when nothing was added under a
        // specific type filter.
        m_NoSquadCardNotif.SetActive(false);
        m_NoSpellCardNotif.SetActive(false);
        m_NoUtilityCardNotif.SetActive(false);
        // Under the All filter an empty deck shows no notice.
        if (itemButtonList.Count == 0)
        {
            if (m_SquadCardFilter.isOn)
            {
                m_NoSquadCardNotif.SetActive(true);
            }
            else if (m_SpellCardFilter.isOn)
            {
                m_NoSpellCardNotif.SetActive(true);
            }
            else if (m_UtilityCardFilter.isOn)
            {
                m_NoUtilityCardNotif.SetActive(true);
            }
        }

        m_InventoryScrollbar.value = 1f;

        // The "all upgraded" prompt needs a world map, a flow state other than REST and upgrade
        // mode; outside the world map scene it never appears.
        if (MyTools_GenericSingleton<TG_WorldMap>.Instance &&
            MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNormalState != TG_WorldMap.NormalFlowState.REST &&
            selectState == SelectState.UPGRADE)
        {
            // Example: upgrade mode on the map with every listed card at zero upgrade choices. The
            // prompt opens, and confirming calls FinishUpgrade on the world map.
            if (shouldRefreshOrderMission)
            {
                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/AllUpgraded",""));
                MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(
                    delegate
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishUpgrade();
                    }, false, null
                );
            }
        }
        
        // Navigation is rebuilt last, once itemButtonList holds exactly the visible buttons.
        SetInventoryNavigation();
    }

    
    /// <summary>
    /// Set button's navigation for UI component, this is to support controller/keyboard navigation.
    /// </summary>
    public void SetInventoryNavigation()
    {
        // Same five-column grid as SetRelicNavigation, built over itemButtonList, which holds only
        // the visible card buttons in display order.
        int m_ORIGINAL_ROW_WORTH = 5;
        
        int buttonListCount = itemButtonList.Count;
        
        for (int x = 0; x < buttonListCount; x++)
        {
            Navigation newNav = new Navigation();
            newNav.mode = Navigation.Mode.Explicit;
            
            //------------- The Number Up-Down------------
            int m_UpTargetIndex = x - m_ORIGINAL_ROW_WORTH;
            int m_DownTargetIndex = x + m_ORIGINAL_ROW_WORTH;
            
            //-------------- The Number Right-Left -------------
            int m_LeftTargetIndex = x - 1;
            int m_RightTargetIndex = x + 1;
            
            
            //---------------------------
            if (m_UpTargetIndex >= 0)
            {
                // Links point at each card's SelectableComp, while the navigation itself is stored
                // on cardButton below.
                newNav.selectOnUp = itemButtonList[m_UpTargetIndex].CardComponents.SelectableComp;
            }
            if (m_DownTargetIndex < buttonListCount)
            {
                newNav.selectOnDown = itemButtonList[m_DownTargetIndex].CardComponents.SelectableComp;
            }
            if (m_LeftTargetIndex >= 0)
            {
                newNav.selectOnLeft = itemButtonList[m_LeftTargetIndex].CardComponents.SelectableComp;
            }
            if (m_RightTargetIndex < buttonListCount)
            {
                newNav.selectOnRight = itemButtonList[m_RightTargetIndex].CardComponents.SelectableComp;
            }

            // Writing onto cardButton means only cardButton carries these links.
            itemButtonList[x].ItemInventoryUI.cardButton.navigation = newNav;
        }
    }
    
    
    /// <summary>
    /// Open infopanel for squad
    /// </summary>
    public void OpenSquadInfoPanel(string uniqueID, TG_SO_SquadData squadData)
    {
        // Stored for every mode, including browse, before the mode decides which panel variant
        // opens.
        currentSelectedCardUniqueID = uniqueID;

        // The info panel's command button runs the mode's action: discard in DISCARD, open the
        // upgrade panel in UPGRADE.
        switch (selectState)
        {
            case SelectState.BROWSE:
                infoPanel.ShowBaseSquadInfo(squadData);
                break;
            case SelectState.DISCARD:
                // The discard command only opens the confirmation dialog; nothing is removed until
                // the player confirms.
                infoPanel.ShowBaseSquadInfo(squadData, false, true, () => { DiscardSquad(uniqueID); });
                infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/discard",""));
                break;
            case SelectState.UPGRADE:
                // A card with no upgrade choices opens the plain info view, so it offers no
                // upgrade command.
                if(squadData.SquadUpgradeChoiceData.Count > 0)
                {
                    infoPanel.ShowBaseSquadInfo(squadData, false, true, () => { ShowUpgradePanel(uniqueID); });
                    infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/upgrade",""));
                }
                else
                {
                    infoPanel.ShowBaseSquadInfo(squadData);
                }
                break;
            // Almanac opens the info panel with a different pair of flags than browse, and no
            // command action is given.
            case SelectState.ALMANAC:
                infoPanel.ShowBaseSquadInfo(squadData, true, false);
                break;
        }
    }


    /// <summary>
    /// Open infopanel for spell
    /// </summary>
    public void OpenSpellInfoPanel(string uniqueID, TG_SO_SpellData spellData, TG_SpellInventoryButton selectedSpellInventoryButton)
    {
        currentSelectedCardUniqueID = uniqueID;

        switch (selectState)
        {
            case SelectState.BROWSE:
                // Unlike squads, spells open no info panel in the battle scene while browsing.
                if (SceneManager.GetActiveScene().name != TG_SceneNames.BATTLESCENE)
                {
                    infoPanel.ShowBaseSpellInfo(spellData);
                }
                else
                {
                    // Returning skips the rest of the method; in this mode nothing follows the
                    // switch anyway.
                    return;
                }
                break;
            case SelectState.DISCARD:
                infoPanel.ShowBaseSpellInfo(spellData, false, true, () => { DiscardSpell(uniqueID, selectedSpellInventoryButton); });
                infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/discard",""));
                break;
            case SelectState.UPGRADE:
                if (spellData.SpellUpgradeChoiceData.Count > 0)
                {
                    infoPanel.ShowBaseSpellInfo(spellData, false, true, () => { ShowUpgradePanel(uniqueID); });
                    infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/upgrade",""));
                }
                else
                {
                    infoPanel.ShowBaseSpellInfo(spellData);
                }
                break;
            case SelectState.ALMANAC:
                infoPanel.ShowBaseSpellInfo(spellData, true, false);
                break;
        }
    }


    /// <summary>
    /// Open infopanel for utility
    /// </summary>
    public void OpenUtilityInfoPanel(string uniqueID, TG_SO_UtilityCardData utilityCardData, TG_UtilityInventoryButton selectedUtilityInventoryButton)
    {
        currentSelectedCardUniqueID = uniqueID;

        switch (selectState)
        {            
            case SelectState.BROWSE:
                // Same battle-scene rule as spells: browsing a utility card there does nothing.
                if (SceneManager.GetActiveScene().name != TG_SceneNames.BATTLESCENE)
                {
                    infoPanel.ShowBaseUtilityInfo(utilityCardData);
                }
                else
                {
                    return;
                }
                break;
            case SelectState.DISCARD:
                infoPanel.ShowBaseUtilityInfo(utilityCardData, false, true, () => { DiscardUtility(uniqueID, selectedUtilityInventoryButton); });
                infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/discard",""));
                break;
            case SelectState.UPGRADE:
                if (utilityCardData.UtilityUpgradeChoiceData.Count > 0)
                {
                    infoPanel.ShowBaseUtilityInfo(utilityCardData, false, true, () => { ShowUpgradePanel(uniqueID); });
                    infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/upgrade",""));
                }
                else
                {
                    infoPanel.ShowBaseUtilityInfo(utilityCardData);
                }
                break;
            case SelectState.ALMANAC:
                infoPanel.ShowBaseUtilityInfo(utilityCardData, true, false);
                break;
        }
    }


    /// <summary>
    /// Show upgrade panel
    /// </summary>
    public void ShowUpgradePanel(string uniqueID)
    {
        // The unique ID identifies one saved copy; its runtime save type picks the branch, and a
        // type matching none of them shows nothing.
        TG_DeckCardSaveData deckCardSaveData = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetSaveDataByUniqueID(uniqueID);
        if (deckCardSaveData.GetType() == typeof(TG_SquadSaveData))
        {
            TG_SquadSaveData squadSaveData = (TG_SquadSaveData)deckCardSaveData;
            TG_SO_SquadData squadData = squadDatabase.GetCardDataById<TG_SO_SquadData>(squadSaveData.CardID);
            
            // Copied into a new list so the RemoveAt below never changes the list returned by the
            // card data.
            List<TG_SO_SquadData> squadUpgradeChoices = new List<TG_SO_SquadData>(squadData.GetUpgradeChoices());

            if (squadUpgradeChoices != null)
            {
                // The global Unity random state is saved and restored around the draws, so other
                // code using UnityEngine.Random continues its own sequence.
                UnityEngine.Random.State oldState = UnityEngine.Random.state;
                // Seeding with the copy's stored RandomSeed makes the same card offer the same two
                // choices every time the panel opens.
                UnityEngine.Random.InitState(squadSaveData.RandomSeed);

                // Range with int arguments excludes the maximum, so the draw is a valid index into
                // the list.
                int randomInt = UnityEngine.Random.Range(0, squadUpgradeChoices.Count);
                TG_SO_SquadData upgradeChoiceData1 = squadUpgradeChoices[randomInt];
                // Removing the first pick keeps the second draw from returning the same upgrade.
                // The two draws assume at least two choices are available.
                squadUpgradeChoices.RemoveAt(randomInt);

                // Example: choices [A, B, C] with a first draw of 1 gives B; the list becomes [A,
                // C], and a second draw of 0 gives A.
                randomInt = UnityEngine.Random.Range(0, squadUpgradeChoices.Count);
                TG_SO_SquadData upgradeChoiceData2 = squadUpgradeChoices[randomInt];

                // Restored before any UI call, so code run by the upgrade panel does not use the
                // seeded sequence.
                UnityEngine.Random.state = oldState;

                // The panel is opened first, then filled. FinishUpgrade on the world map is passed
                // as the callback for when a choice is made.
                upgradePanel.ShowUpgradePanel();
                upgradePanel.ShowUpgradeChoices(deckCardSaveData.inventoryMiscData.uniqueID, squadData, upgradeChoiceData1, upgradeChoiceData2, MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishUpgrade);
            }
        }
        else if (deckCardSaveData.GetType() == typeof(TG_SpellSaveData))
        {
            // Same seeded two-choice draw as squads, using the spell copy's own seed and the spell
            // database.
            TG_SpellSaveData spellSaveData = (TG_SpellSaveData)deckCardSaveData;
            TG_SO_SpellData spellData = spellDatabase.GetCardDataById<TG_SO_SpellData>(spellSaveData.CardID);
            
            List<TG_SO_SpellData> spellUpgradeChoices = new List<TG_SO_SpellData>(spellData.GetUpgradeChoices());

            if (spellUpgradeChoices != null)
            {
                UnityEngine.Random.State oldState = UnityEngine.Random.state;
                UnityEngine.Random.InitState(spellSaveData.RandomSeed);
                int randomInt = UnityEngine.Random.Range(0, spellUpgradeChoices.Count);
                TG_SO_SpellData upgradeChoiceData1 = spellUpgradeChoices[randomInt];
                spellUpgradeChoices.RemoveAt(randomInt);

                randomInt = UnityEngine.Random.Range(0, spellUpgradeChoices.Count);
                TG_SO_SpellData upgradeChoiceData2 = spellUpgradeChoices[randomInt];

                UnityEngine.Random.state = oldState;

                upgradePanel.ShowUpgradePanel();
                upgradePanel.ShowUpgradeChoices(deckCardSaveData.inventoryMiscData.uniqueID, spellData, upgradeChoiceData1, upgradeChoiceData2, MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishUpgrade);
            }
        }
        else if (deckCardSaveData.GetType() == typeof(TG_UtilitySaveData))
        {
            // Same seeded two-choice draw again, for utility cards.
            TG_UtilitySaveData utilitySaveData = (TG_UtilitySaveData)deckCardSaveData;
            TG_SO_UtilityCardData utilityData = utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>(utilitySaveData.CardID);
            
            List<TG_SO_UtilityCardData> utilityUpgradeChoices = new List<TG_SO_UtilityCardData>(utilityData.GetUpgradeChoices());

            if (utilityUpgradeChoices != null)
            {
                UnityEngine.Random.State oldState = UnityEngine.Random.state;
                UnityEngine.Random.InitState(utilitySaveData.RandomSeed);
                int randomInt = UnityEngine.Random.Range(0, utilityUpgradeChoices.Count);
                TG_SO_UtilityCardData upgradeChoiceData1 = utilityUpgradeChoices[randomInt];
                utilityUpgradeChoices.RemoveAt(randomInt);

                randomInt = UnityEngine.Random.Range(0, utilityUpgradeChoices.Count);
                TG_SO_UtilityCardData upgradeChoiceData2 = utilityUpgradeChoices[randomInt];
                UnityEngine.Random.state = oldState;

                upgradePanel.ShowUpgradePanel();
                upgradePanel.ShowUpgradeChoices(deckCardSaveData.inventoryMiscData.uniqueID, utilityData, upgradeChoiceData1, upgradeChoiceData2, MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishUpgrade);
            }
        }
    }


    /// <summary>
    /// Function to assign squad data into squad button.
    /// A button will still be duplicated on runtime if the currently available button count is less than ordered
    /// Every 'dupeInventoryIndex', the button will be repainted by their new data.
    /// </summary>
    public TG_ItemInventoryButton AssignSquadToButton(int buttonIndex, TG_SO_SquadData squadData, TG_InventoryMiscData invMiscData)
    {
        // Buttons are pooled per type. An index equal to the pool size adds one new button, so
        // indices must arrive in order from 0 as AssignDeck passes them.
        TG_UnitModelViewer unitModelViewer;

        // A fresh instance is parented under the deck group; an existing pooled button is made
        // visible again.
        if (squadButtonList.Count <= buttonIndex)
        {
            TG_SquadInventoryButton inventoryButton = Instantiate(squadButtonPrefab, slotPanel.deckGroup).GetComponent<TG_SquadInventoryButton>();
            squadButtonList.Add(inventoryButton);
        }
        else
        {
            ShowSquadButtonByIndex(buttonIndex);
        }

        // A free model viewer is requested for every assignment, and only squad buttons receive
        // one, which is why scroll-based model culling only applies to squads.
        unitModelViewer = MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer();
        squadButtonList[buttonIndex].gameObject.SetActive(true);
        // Init and the repaint run before the actions are bound, so the button shows its new data
        // even in modes that bind no click action.
        squadButtonList[buttonIndex].Init(squadData, invMiscData, unitModelViewer, true);
        squadButtonList[buttonIndex].UpdateButtonWithAssignedData();


        // Without misc data the unique ID stays empty, so discard or upgrade actions would be
        // given an empty ID.
        string uniqueID = "";
        if (invMiscData != null)
        {
            uniqueID = invMiscData.uniqueID;
        }

        // In the battle scene no click action is assigned here, so a reused button keeps whatever
        // click action it had before.
        if (SceneManager.GetActiveScene().name != TG_SceneNames.BATTLESCENE)
        {
            switch (selectState)
            {
                case SelectState.UPGRADE:
                    if (squadData.SquadUpgradeChoiceData.Count > 0)
                    {
                        // The lambda captures this call's uniqueID, so each pooled button opens
                        // the upgrade panel for its own copy.
                        squadButtonList[buttonIndex]._mouseClickAction = ((a, b) => { ShowUpgradePanel(uniqueID); });
                        squadButtonList[buttonIndex].HideDisabledImage();
                    }
                    else
                    {
                        // In upgrade mode a fully upgraded card gets the max-upgraded image and no
                        // new click action.
                        squadButtonList[buttonIndex].ShowMaxUpgradedImage();
                    }
                    break;
            
                case SelectState.DISCARD:
                
                    // In discard mode a click goes straight to the confirmation dialog; the info
                    // button below still opens the info panel.
                    squadButtonList[buttonIndex]._mouseClickAction = ((a, b) => { DiscardSquad(uniqueID); });
                    squadButtonList[buttonIndex].HideDisabledImage();
                    break;
                
                default:
                
                    //Standard Button Click
                    squadButtonList[buttonIndex]._mouseClickAction = ((a, b) => { OpenSquadInfoPanel(uniqueID, squadData); });
                    squadButtonList[buttonIndex].HideDisabledImage();
                    break;
            }
        }

        // Hover handlers are set in every mode and scene, replacing the ones a reused button had.
        squadButtonList[buttonIndex]._mouseEnterAction = ((a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData, true, false, true); });
        squadButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

        // The info button is offered only in upgrade and discard, where a click on the card itself
        // does something other than show info.
        switch (selectState)
        {
            case SelectState.BROWSE:
            case SelectState.ALMANAC:
                squadButtonList[buttonIndex].HideInfoButton();
                break;
            
            case SelectState.UPGRADE:
            case SelectState.DISCARD:
                squadButtonList[buttonIndex].ShowInfoButton(() => { OpenSquadInfoPanel(uniqueID, squadData); });
                break;
        }

        return squadButtonList[buttonIndex];
    }


    /// <summary>
    /// Function to assign squad data into spell button.
    /// A button will still be duplicated on runtime if the currently available button count is less than ordered
    /// Every 'dupeInventoryIndex', the button will be repainted by their new data.
    /// </summary>
    public TG_ItemInventoryButton AssignSpellToButton(int buttonIndex, TG_SO_SpellData spellData, TG_InventoryMiscData invMiscData)
    {
        // Same pooling rule as squads: sequential indices, one new instance when the index reaches
        // the pool size.
        if (spellButtonList.Count <= buttonIndex)
        {
            TG_SpellInventoryButton inventoryButton = Instantiate(spellButtonPrefab, slotPanel.deckGroup).GetComponent<TG_SpellInventoryButton>();
            spellButtonList.Add(inventoryButton);
        }
        else
        {
            ShowSpellButtonByIndex(buttonIndex);
        }

        // Spell buttons get no model viewer, unlike squad buttons.
        spellButtonList[buttonIndex].Init(spellData, invMiscData);
        spellButtonList[buttonIndex].UpdateButtonWithAssignedData();

        string uniqueID = "";
        if(invMiscData != null)
        {
            uniqueID = invMiscData.uniqueID;
        }

        if (SceneManager.GetActiveScene().name != TG_SceneNames.BATTLESCENE)
        {
            switch (selectState)
            {
                case SelectState.UPGRADE:
                    if (spellData.SpellUpgradeChoiceData.Count > 0)
                    {
                        spellButtonList[buttonIndex]._mouseClickAction = ((a, b) => { ShowUpgradePanel(uniqueID); });
                        spellButtonList[buttonIndex].HideDisabledImage();
                    }
                    else
                    {
                        spellButtonList[buttonIndex].ShowMaxUpgradedImage();
                    }
                    break;
                case SelectState.DISCARD:
                    // This lambda reads spellButtonList[buttonIndex] when clicked, so it passes
                    // whichever button sits at that pool index at that moment.
                    spellButtonList[buttonIndex]._mouseClickAction = ((a, b) => { DiscardSpell(uniqueID,spellButtonList[buttonIndex]); });
                    spellButtonList[buttonIndex].HideDisabledImage();
                    break;
                default:
                    // Outside upgrade and discard, including almanac, a click opens the spell info
                    // panel, which does nothing while browsing in the battle scene.
                    spellButtonList[buttonIndex]._mouseClickAction = ((a, b) => { OpenSpellInfoPanel(uniqueID, spellData, spellButtonList[buttonIndex]); });
                    spellButtonList[buttonIndex].HideDisabledImage();
                    break;
            }
        }

        spellButtonList[buttonIndex]._mouseEnterAction = ((a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData, true, false, true); });
        spellButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

        // The buy action is cleared and its button hidden, so a pooled button never shows a
        // purchase option inside the inventory.
        spellButtonList[buttonIndex]._buyButtonClickAction = null;
        spellButtonList[buttonIndex].ItemInventoryUI.buyButton.gameObject.SetActive(false);

        // Same info-button rule as squads: hidden for browse and almanac, shown for upgrade and
        // discard.
        switch (selectState)
        {
            case SelectState.BROWSE:
            case SelectState.ALMANAC:
                spellButtonList[buttonIndex].HideInfoButton();
                break;
            case SelectState.UPGRADE:
            case SelectState.DISCARD:
                spellButtonList[buttonIndex].ShowInfoButton(() => { OpenSpellInfoPanel(uniqueID, spellData, spellButtonList[buttonIndex]); });
                break;
        }


        return spellButtonList[buttonIndex];
    }


    /// <summary>
    /// Function to assign squad data into utility button.
    /// A button will still be duplicated on runtime if the currently available button count is less than ordered
    /// Every 'dupeInventoryIndex', the button will be repainted by their new data.
    /// </summary>
    public TG_ItemInventoryButton AssignUtilityToButton(int buttonIndex, TG_SO_UtilityCardData utilityCardData, TG_InventoryMiscData invMiscData)
    {
        // Pooling and ordering follow the same rules as for squads and spells.
        if (utilityButtonList.Count <= buttonIndex)
        {
            TG_UtilityInventoryButton inventoryButton = Instantiate(utilityButtonPrefab, slotPanel.deckGroup).GetComponent<TG_UtilityInventoryButton>();
            utilityButtonList.Add(inventoryButton);
        }
        else
        {
            ShowUtilityButtonByIndex(buttonIndex);
        }

        // Like spells, utility buttons have no model viewer.
        utilityButtonList[buttonIndex].Init(utilityCardData, invMiscData);
        utilityButtonList[buttonIndex].UpdateButtonWithAssignedData();

        string uniqueID = "";
        if(invMiscData != null)
        {
            uniqueID = invMiscData.uniqueID;
        }

        if (SceneManager.GetActiveScene().name != TG_SceneNames.BATTLESCENE)
        {
            switch (selectState)
            {
                case SelectState.UPGRADE:
                    if (utilityCardData.UtilityUpgradeChoiceData.Count > 0)
                    {
                        utilityButtonList[buttonIndex]._mouseClickAction = ((a, b) => { ShowUpgradePanel(uniqueID); });
                        utilityButtonList[buttonIndex].HideDisabledImage();
                    }
                    else
                    {
                        utilityButtonList[buttonIndex].ShowMaxUpgradedImage();
                    }
                    break;
                case SelectState.DISCARD:
                    utilityButtonList[buttonIndex]._mouseClickAction = ((a, b) => { DiscardUtility(uniqueID,utilityButtonList[buttonIndex]); });
                    utilityButtonList[buttonIndex].HideDisabledImage();
                    break;
                default:
                    // Default covers browse and almanac; the click opens the utility info panel
                    // for this copy.
                    utilityButtonList[buttonIndex]._mouseClickAction = ((a, b) => { OpenUtilityInfoPanel(uniqueID, utilityCardData, utilityButtonList[buttonIndex]); });
                    utilityButtonList[buttonIndex].HideDisabledImage();
                    break;
            }
        }

        utilityButtonList[buttonIndex]._mouseEnterAction = ((a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipUtility(utilityCardData, true, false, true); });
        utilityButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
        
        // The buy option is cleared and hidden, as for spells.
        utilityButtonList[buttonIndex]._buyButtonClickAction = null;
        utilityButtonList[buttonIndex].ItemInventoryUI.buyButton.gameObject.SetActive(false);

        switch (selectState)
        {
            case SelectState.BROWSE:
            case SelectState.ALMANAC:
                utilityButtonList[buttonIndex].HideInfoButton();
                break;
            case SelectState.UPGRADE:
            case SelectState.DISCARD:
                utilityButtonList[buttonIndex].ShowInfoButton(() => { OpenUtilityInfoPanel(uniqueID, utilityCardData, utilityButtonList[buttonIndex]); });
                break;
        }


        return utilityButtonList[buttonIndex];
    }


    /// <summary>
    /// Assign the relic into relic button
    /// </summary>
    public TG_ItemInventoryButton AssignRelicToButton(int buttonIndex, TG_SO_RelicData relicData, TG_InventoryMiscData invMiscData)
    {
        // Relics are pooled like cards, but their buttons live under the relic group.
        if (relicButtonList.Count <= buttonIndex)
        {
            TG_RelicInventoryButton inventoryButton = Instantiate(relicButtonPrefab, slotPanel.relicGroup).GetComponent<TG_RelicInventoryButton>();
            relicButtonList.Add(inventoryButton);
        }
        else
        {
            ShowRelicButtonByIndex(buttonIndex);
        }


        // Relic buttons get data and hover tooltips only; no click action is set here.
        relicButtonList[buttonIndex].Init(relicData, invMiscData);
        relicButtonList[buttonIndex].UpdateButtonWithAssignedData();
        
        // The tooltip lambda captures this call's relicData, so a reused button shows its current
        // relic.
        relicButtonList[buttonIndex]._mouseEnterAction = ((a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipRelic(relicData, false); });
        relicButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

        // The returned button is what AssignRelic reorders with SetSiblingIndex.
        return relicButtonList[buttonIndex];
    }
    #endregion <<<<<<<<<<<<
}
