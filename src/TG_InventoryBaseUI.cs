/*
 * Provides the shared base for inventory screens: it keeps five lists of inventory buttons (squad,
 * spell, utility, relic, item) and helpers that show, hide, reindex and clear them. Init creates
 * the lists and hooks the slot panel's vertical scrollbar, so it must run before any list-based
 * method. Each scroll change runs ManageVisibleUnitModels, which gives a free unit model viewer to
 * active squad buttons that overlap the scroll view and takes the viewer away from those that
 * leave it. Hiding the screen deactivates every viewer still held by a squad button, and the
 * language methods refresh button names and descriptions for one card type at a time.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Abstract, so a concrete inventory screen derives from it and can override Init, the scroll
/// handler, the language methods and show/hide.
/// </summary>
public abstract class TG_InventoryBaseUI : MonoBehaviour
{
    public TG_SO_GameParameters gameParameters;
    [SerializeField] protected TG_SO_SquadDatabase squadDatabase;
    [SerializeField] protected TG_SO_SpellDatabase spellDatabase;
    [SerializeField] protected TG_SO_UtilityCardDatabase utilityDatabase;
    [SerializeField] protected TG_SO_RelicDatabase relicDatabase;
    /// <summary>
    /// The lists are created empty in Init and are not shown in the Inspector; the index-based
    /// Show/Hide methods address buttons by their position in these lists.
    /// </summary>
    [HideInInspector] protected List<TG_SquadInventoryButton> squadButtonList;
    [HideInInspector] protected List<TG_SpellInventoryButton> spellButtonList;
    [HideInInspector] protected List<TG_UtilityInventoryButton> utilityButtonList;
    [HideInInspector] protected List<TG_RelicInventoryButton> relicButtonList;
    [HideInInspector] protected List<TG_ItemInventoryButton> itemButtonList;
    [Header("Button Prefabs")] public GameObject squadButtonPrefab;
    public GameObject spellButtonPrefab;
    public GameObject utilityButtonPrefab;
    public GameObject relicButtonPrefab;
    public Button backButton;
    public Canvas canvasMain;
    [SerializeField] protected TG_InfoPanel infoPanel;
    [SerializeField] protected TG_SlotPanel slotPanel;

    /// <summary>
    /// Each call replaces all five lists and adds another scrollbar listener, so derived overrides
    /// should call this once before filling any list.
    /// </summary>
    public virtual void Init()
    {
        squadButtonList = new List<TG_SquadInventoryButton>();
        spellButtonList = new List<TG_SpellInventoryButton>();
        utilityButtonList = new List<TG_UtilityInventoryButton>();
        relicButtonList = new List<TG_RelicInventoryButton>();
        itemButtonList = new List<TG_ItemInventoryButton>();
        slotPanel.scrollRect.verticalScrollbar.onValueChanged.AddListener(OnScrollValueChanged);
    }

    /// <summary>
    /// The scroll value is ignored, because visibility is worked out again from the buttons'
    /// current positions.
    /// </summary>
    public virtual void OnScrollValueChanged(float value)
    {
        ManageVisibleUnitModels();
    }

    /// <summary>
    /// Inactive squad buttons are skipped entirely, so a hidden button keeps whatever viewer it
    /// already holds until HideUsedUnitModelViewers or CleanSquadButtonList runs.
    /// </summary>
    public void ManageVisibleUnitModels()
    {
        foreach (TG_SquadInventoryButton squadButton in squadButtonList)
        {
            if (squadButton.gameObject.activeSelf)
            {
                if (IsCardVisibleInScrollView(squadButton.CardComponents.MainPanel
                        .GetComponent<RectTransform>()) == true)
                {
                    // The null check stops a card that is already showing a model from taking a
                    // second viewer; the button is initialised again with its own stored data plus
                    // a fresh viewer.
                    if (squadButton.UnitModelViewer == null)
                        squadButton.Init(squadButton.AssignedSquadData, squadButton.AssignedMiscData,
                            TG_UnitModelViewerManager.Instance.GetFreeModelViewer(), true);
                }
                else
                {
                    // Deactivating the viewer and clearing the reference means the card will ask
                    // for a new viewer the next time it scrolls into view.
                    if (squadButton.UnitModelViewer != null)
                    {
                        squadButton.UnitModelViewer.gameObject.SetActive(false);
                        squadButton.UnitModelViewer = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removing all listeners first makes repeated calls replace the exit behaviour instead of
    /// stacking it. On click the sound plays first, then exitAction runs, and then the tooltips are
    /// hidden.
    /// </summary>
    public void DelegateOnQuitAction(Action exitAction)
    {
        backButton.onClick.RemoveAllListeners();
        backButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        backButton.onClick.AddListener(() =>
        {
            exitAction.Invoke();
            TG_TooltipManager.Instance.HideTooltips();
        });
    }

    /// <summary>
    /// Clears the click handlers and releases the viewers, but leaves the buttons active and in the
    /// list.
    /// </summary>
    public void CleanSquadButtonList()
    {
        foreach (TG_SquadInventoryButton squadButton in squadButtonList)
        {
            squadButton._mouseClickAction = null;
            if (squadButton.UnitModelViewer != null)
            {
                squadButton.UnitModelViewer.gameObject.SetActive(false);
                squadButton.UnitModelViewer = null;
            }
        }
    }

    /// <summary>
    /// Writes each button's list position into it; call this after buttons are added, removed or
    /// reordered so the stored indices match the list.
    /// </summary>
    public void RearrangeSquadButtonListIndex()
    {
        for (int i = 0; i < squadButtonList.Count; i++)
        {
            squadButtonList[i].SetIndex(i);
        }
    }

    public void ShowSquadButtonByIndex(int index)
    {
        // An index at or past Count is ignored rather than throwing.
        if (squadButtonList.Count > index) squadButtonList[index].gameObject.SetActive(true);
    }

    public void HideSquadButtonByIndex(int index)
    {
        if (squadButtonList.Count > index) squadButtonList[index].gameObject.SetActive(false);
    }

    /// <summary>
    /// Compares references against every entry; a button that is not in the list causes no change.
    /// </summary>
    public void HideSquadButtonByReference(TG_SquadInventoryButton button)
    {
        for (int i = 0; i < squadButtonList.Count; i++)
        {
            if (squadButtonList[i] == button) squadButtonList[i].gameObject.SetActive(false);
        }
    }

    public void HideAllSquadButton()
    {
        foreach (TG_SquadInventoryButton squadButton in squadButtonList)
        {
            squadButton.gameObject.SetActive(false);
        }
    }

    public void CleanSpellButtonList()
    {
        foreach (TG_SpellInventoryButton squadButton in spellButtonList)
        {
            squadButton._mouseClickAction = null;
        }
    }

    public void ShowSpellButtonByIndex(int index)
    {
        if (spellButtonList.Count > index) spellButtonList[index].gameObject.SetActive(true);
    }

    public void HideSpellButtonByIndex(int index)
    {
        if (spellButtonList.Count > index) spellButtonList[index].gameObject.SetActive(false);
    }

    public void HideSpellButtonByReference(TG_SpellInventoryButton button)
    {
        for (int i = 0; i < spellButtonList.Count; i++)
        {
            if (spellButtonList[i] == button) spellButtonList[i].gameObject.SetActive(false);
        }
    }

    public void HideAllSpellButton()
    {
        foreach (TG_SpellInventoryButton squadButton in spellButtonList)
        {
            squadButton.gameObject.SetActive(false);
        }
    }

    public void CleanUtilityButtonList()
    {
        foreach (TG_UtilityInventoryButton squadButton in utilityButtonList)
        {
            squadButton._mouseClickAction = null;
        }
    }

    public void ShowUtilityButtonByIndex(int index)
    {
        if (utilityButtonList.Count > index) utilityButtonList[index].gameObject.SetActive(true);
    }

    public void HideUtilityButtonByIndex(int index)
    {
        if (utilityButtonList.Count > index) utilityButtonList[index].gameObject.SetActive(false);
    }

    public void HideUtilityButtonByReference(TG_UtilityInventoryButton button)
    {
        for (int i = 0; i < utilityButtonList.Count; i++)
        {
            if (utilityButtonList[i] == button) utilityButtonList[i].gameObject.SetActive(false);
        }
    }

    public void HideAllUtilityButton()
    {
        foreach (TG_UtilityInventoryButton squadButton in utilityButtonList)
        {
            squadButton.gameObject.SetActive(false);
        }
    }

    public void CleanRelicButtonList()
    {
        foreach (TG_RelicInventoryButton relicButton in relicButtonList)
        {
            relicButton._mouseClickAction = null;
        }
    }

    public void RearrangeRelicButtonListIndex()
    {
        for (int i = 0; i < relicButtonList.Count; i++)
        {
            relicButtonList[i].SetIndex(i);
        }
    }

    public void ShowRelicButtonByIndex(int index)
    {
        if (relicButtonList.Count > index) relicButtonList[index].gameObject.SetActive(true);
    }

    public void HideRelicButtonByIndex(int index)
    {
        if (relicButtonList.Count > index) relicButtonList[index].gameObject.SetActive(false);
    }

    public void HideRelicButtonByReference(TG_RelicInventoryButton button)
    {
        for (int i = 0; i < relicButtonList.Count; i++)
        {
            if (relicButtonList[i] == button) relicButtonList[i].gameObject.SetActive(false);
        }
    }

    public void HideAllRelicButton()
    {
        foreach (TG_RelicInventoryButton relicButton in relicButtonList)
        {
            relicButton.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Treats localPosition.x as measured from the canvas centre, so the right edge is allowed up
    /// to half the canvas width. For example, with a canvas 1920 wide, a card 400 wide at x 700
    /// gives 1100 &gt; 960, which returns true.
    /// </summary>
    private bool CheckIfFloatingCardInfoPositionIsOutOfScreen(GameObject cardInfoObject)
    {
        float screenPanelWidth = this.canvasMain.GetComponent<RectTransform>().rect.width;
        float cardInfoWidth = cardInfoObject.GetComponent<RectTransform>().rect.width;
        float cardInfoPosX = cardInfoObject.GetComponent<RectTransform>().localPosition.x;

        // Check if it is too big for the screen
        if (cardInfoWidth + cardInfoPosX > screenPanelWidth / 2)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the list by exact type match, so a T other than the three listed types, including a
    /// subclass of them, updates nothing; relic buttons are refreshed separately by
    /// ChangeRelicLanguage.
    /// </summary>
    public virtual void ChangeCardLanguage<T>() where T : TG_SO_CardData
    {
        if (typeof(T) == typeof(TG_SO_SquadData))
        {
            foreach (var button in squadButtonList)
            {
                button.UpdateButtonNameAndDesc();
            }
        }
        else if (typeof(T) == typeof(TG_SO_SpellData))
        {
            foreach (var button in spellButtonList)
            {
                button.UpdateButtonNameAndDesc();
            }
        }
        else if (typeof(T) == typeof(TG_SO_UtilityCardData))
        {
            foreach (var button in utilityButtonList)
            {
                button.UpdateButtonNameAndDesc();
            }
        }
    }

    public virtual void ChangeRelicLanguage()
    {
        foreach (var button in relicButtonList)
        {
            button.UpdateButtonNameAndDesc();
        }
    }

    public virtual void ShowInventoryUI()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike CleanSquadButtonList, this only deactivates the viewers and leaves the references on
    /// the buttons, so ManageVisibleUnitModels will not hand those buttons a new viewer while the
    /// references remain.
    /// </summary>
    public virtual void HideInventoryUI()
    {
        gameObject.SetActive(false);
        HideUsedUnitModelViewers();
    }

    public void HideUsedUnitModelViewers()
    {
        foreach (TG_SquadInventoryButton squadButton in squadButtonList)
        {
            if (squadButton.UnitModelViewer != null)
            {
                squadButton.UnitModelViewer.gameObject.SetActive(false);
            }
        }
    }

    public bool IsInventroyUIActive()
    {
        // activeInHierarchy is false whenever a parent is inactive, even if this object's own
        // active flag is set.
        return gameObject.activeInHierarchy;
    }
    
    /// <summary>
    /// Both rects are built as position minus half the size, which assumes a centred pivot.
    /// Overlaps means partial overlap counts as visible. For example, a view at y 0 with height 600
    /// spans -300 to 300, and a card at y 350 with height 200 spans 250 to 450, so it counts as
    /// visible.
    /// </summary>
    public bool IsCardVisibleInScrollView(RectTransform cardRectTransfrom)
    {
        // Get the ScrollView's RectTransform
        RectTransform scrollViewTransform = slotPanel.scrollRect.GetComponent<RectTransform>();

        // Calculate the rect of the ScrollView
        Rect scrollViewRect = new Rect(
            scrollViewTransform.position.x - scrollViewTransform.rect.width / 2,
            scrollViewTransform.position.y - scrollViewTransform.rect.height / 2,
            scrollViewTransform.rect.width,
            scrollViewTransform.rect.height
        );

        // Calculate the rect of the object
        Rect objectRect = new Rect(
            cardRectTransfrom.position.x - cardRectTransfrom.rect.width / 2,
            cardRectTransfrom.position.y - cardRectTransfrom.rect.height / 2,
            cardRectTransfrom.rect.width,
            cardRectTransfrom.rect.height
        );

        // Check if the object's rect is within the ScrollView's rect
        bool isVisible = scrollViewRect.Overlaps(objectRect);
        return isVisible;
    }
}

/// <summary>
/// Marked Serializable so Unity can store and edit it as a plain data field.
/// </summary>
[Serializable]
public class TG_InventoryMiscData
{
    public int sortOrder;
    public string uniqueID;
}
