/*
 * Builds a row of preview buttons for one card plus every card it can spawn or generate, and shows
 * the matching detail panel when a button is clicked. AssignCardToPreview clears old buttons and
 * dispatches on the card's exact runtime type to one of the three Assign*ToPreview methods. Each
 * of these creates a button under previewButtonHolder, adds it to previewButtonList, wires
 * tooltips and a click handler, then calls itself for related cards. A click fills one detail
 * panel, shows only that panel, and calls SelectCard, which rescales the buttons and slides the
 * holder. Other methods bind the command and full-detail buttons and slide the whole panel by its
 * pivot side.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;

public class TG_ItemDetailInfoUI : MonoBehaviour
{
    [SerializeField] Transform previewButtonHolder;
    [SerializeField] GameObject m_SquadPreviewButtonPrefab;
    [SerializeField] GameObject m_SpellPreviewButtonPrefab;
    [SerializeField] GameObject m_UtilityPreviewButtonPrefab;
    [SerializeField] RawImage m_RawImageObject;
    [SerializeField] Image m_NormalImageObject;
    [SerializeField] TG_Inventory_SquadDetailUI m_SquadCardDetailUI;
    [SerializeField] TG_Inventory_SpellDetailUI m_SpellCardDetailUI;
    [SerializeField] TG_Inventory_UtilityDetailUI m_UtilityCardDetailUI;
    [SerializeField] TG_Inventory_RelicDetailUI m_RelicCardDetailUI;
    [SerializeField] UnityEngine.UI.Button commandButton;
    [SerializeField] Text commandButtonText;
    [SerializeField] UnityEngine.UI.Button fullDetailButton;
    [SerializeField] RectTransform choiceRectTransform;
    /// <summary>
    /// Local X targets for MoveOutsideScreen and MoveToCenter; the LEFT values apply when
    /// choiceRectTransform has pivot.x 0 and the RIGHT values when it has pivot.x 1.
    /// </summary>
    const float UNSELECTED_RIGHT_POSITION = 3000f;
    const float UNSELECTED_LEFT_POSITION = -600;
    const float CENTER_POSITION_LEFT = 704;
    const float CENTER_POSITION_RIGHT = 1215;
    /// <summary>
    /// Runs in SelectCard instead of reselecting when the already selected button is clicked again;
    /// it is set through AssignActionToHighlightedButtonClicked.
    /// </summary>
    [SerializeField] Action _onHighlightedButtonClickedAction;
    /// <summary>
    /// Last button passed to SelectCard, compared there to detect a repeat click; NullSelectedCard
    /// clears it so the next click reselects instead of running the highlighted action.
    /// </summary>
    TG_ItemInventoryButton selectedCardButton;

    /// <summary>
    /// Every button made by the Assign*ToPreview methods, in creation order; SelectCard uses a
    /// button's index here as its position in the row, which matches child order because
    /// Instantiate with a parent appends the new child last.
    /// </summary>
    List<TG_ItemInventoryButton> previewButtonList = new List<TG_ItemInventoryButton>();
    /// <summary>
    /// When true, the squad click handler passes the squad's first SquadUpgradeFrom entry to
    /// AssignStats as comparison data.
    /// </summary>
    [SerializeField] bool compareUpgrades;

    public TG_Inventory_SquadDetailUI SquadCardDetailUI
    {
        get { return m_SquadCardDetailUI; }
        set { m_SquadCardDetailUI = value; }
    }
    public TG_Inventory_SpellDetailUI SpellCardDetailUI
    {
        get { return m_SpellCardDetailUI; }
        set { m_SpellCardDetailUI = value; }
    }
    public TG_Inventory_RelicDetailUI RelicCardDetailUI
    {
        get { return m_RelicCardDetailUI; }
        set { m_RelicCardDetailUI = value; }
    }
    public TG_Inventory_UtilityDetailUI UtilityCardDetailUI
    {
        get { return m_UtilityCardDetailUI; }
        set { m_UtilityCardDetailUI = value; }
    }
    public RawImage RawImageObject
    {
        get { return m_RawImageObject; }
        set { m_RawImageObject = value; }
    }
    public Image NormalImageObject
    {
        get { return m_NormalImageObject; }
        set { m_NormalImageObject = value; }
    }
    /// <summary>
    /// Every click handler calls this before showing a detail panel, so neither image stays visible
    /// behind the panel.
    /// </summary>
    public void HideImages()
    {
        RawImageObject.gameObject.SetActive(false);
        NormalImageObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Click handlers call all four toggles with exactly one set to true, so only the clicked
    /// card's kind of panel is shown.
    /// </summary>
    public void ToggleSquadDetailInfo(bool visible)
    {
        SquadCardDetailUI.gameObject.SetActive(visible);
        SquadCardDetailUI.gameObject.SetActive(visible);
    }
    public void ToggleSpellDetailInfo(bool visible)
    {
        SpellCardDetailUI.gameObject.SetActive(visible);
        SpellCardDetailUI.gameObject.SetActive(visible);
    }
    public void ToggleUtilityDetailInfo(bool visible)
    {
        UtilityCardDetailUI.gameObject.SetActive(visible);
        UtilityCardDetailUI.gameObject.SetActive(visible);
    }
    public void ToggleRelicDetailInfo(bool visible)
    {
        RelicCardDetailUI.gameObject.SetActive(visible);
        RelicCardDetailUI.gameObject.SetActive(visible);
    }
    /// <summary>
    /// Resets the row, then builds the button for cardData followed by the buttons for its related
    /// cards, and calls OnClickCard on the root button. Dispatch compares exact types, so a
    /// subclass of any of the three data types matches no branch and leaves the row empty.
    /// </summary>
    public void AssignCardToPreview(TG_SO_CardData cardData, Action previewButtonClickAction = null)
    {
        // Model viewers have to be released while the old buttons are still reachable through
        // previewButtonList, because the list is cleared right after.
        DeactivateUnitPreviewButtonModel();
        //Reset stuff first
        foreach (TG_ItemInventoryButton button in previewButtonList)
        {
            Destroy(button.gameObject);
        }

        // Clearing the list right away lets new buttons start again at index 0, even though Unity
        // destroys the old objects only at the end of the frame.
        previewButtonList.Clear();
        if (cardData.GetType() == typeof(TG_SO_SquadData))
        {
            AssignSquadToPreview((TG_SO_SquadData)cardData, previewButtonClickAction).OnClickCard();
        }
        if (cardData.GetType() == typeof(TG_SO_SpellData))
        {
            AssignSpellToPreview((TG_SO_SpellData)cardData, previewButtonClickAction).OnClickCard();
        }
        if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            AssignUtilityToPreview((TG_SO_UtilityCardData)cardData, previewButtonClickAction).OnClickCard();
        }
    }
    public void SelectCard(TG_ItemInventoryButton selectedPreviewButton)
    {
        // A repeat click on the selected button only runs the highlighted action; without an
        // action set, it falls through and the same button is selected again.
        if (selectedPreviewButton == selectedCardButton && _onHighlightedButtonClickedAction != null)
        {
            _onHighlightedButtonClickedAction();
            return;
        }

        selectedCardButton = selectedPreviewButton;
        int selectedButtonPos = 0;

        for (int i = 0; i < previewButtonList.Count; i++)
        {
            TG_ItemInventoryButton button = previewButtonList[i];

            // Stops tweens running on the button's DOTweenAnimation so they do not fight the scale
            // tween started below.
            button.GetComponent<DOTweenAnimation>().DOKill();

            if (button == selectedPreviewButton)
            {
                button.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
                selectedButtonPos = i;
            }
            else
            {
                button.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.3f);
            }
        }
        // Forces canvas and layout updates before the button width is read below, so the offset is
        // taken from current layout values.
        Canvas.ForceUpdateCanvases();

        RectTransform previewButtonHolderTransform = previewButtonHolder.gameObject.GetComponent<RectTransform>();
        previewButtonHolderTransform.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = false;
        previewButtonHolderTransform.gameObject.GetComponent<HorizontalLayoutGroup>().enabled = true;

        // Step is half the selected button's width times its index, negated. Example: width 200 at
        // index 3 gives -(200 / 2 * 3) = -300; index 0 gives 0, so the first button leaves the
        // holder where it started.
        float moveToRight = -(selectedPreviewButton.gameObject.GetComponent<RectTransform>().rect.width / 2 * selectedButtonPos);

        // Killing the running slide first keeps quick clicks from stacking two moves on the
        // holder.
        previewButtonHolderTransform.DOKill();
        previewButtonHolderTransform.DOAnchorPos(new Vector2(moveToRight, previewButtonHolderTransform.anchoredPosition.y), 0.3f);
    }

    /// <summary>
    /// Returns the squad's own button; buttons for related cards are appended after it by the
    /// recursive calls at the end. Each squad button takes a free unit model viewer from
    /// TG_UnitModelViewerManager, which DeactivateUnitPreviewButtonModel later switches off.
    /// </summary>
    public TG_SquadInventoryButton AssignSquadToPreview(TG_SO_SquadData squadData, Action previewButtonClickAction = null)
    {
        TG_SquadInventoryButton newButton = Instantiate(m_SquadPreviewButtonPrefab, previewButtonHolder).GetComponent<TG_SquadInventoryButton>();
        previewButtonList.Add(newButton);

        TG_UnitModelViewer newUnitModelViewer = TG_UnitModelViewerManager.Instance.GetFreeModelViewer();
        newButton.Init(squadData, null, newUnitModelViewer);
        newButton.UpdateButtonWithAssignedData();
        newButton.PauseCardAnimation();

        // The lambda parameters are ignored; the handlers use the captured squadData, so each
        // button always shows the squad it was built for.
        newButton._mouseEnterAction =
            (int a, TG_SO_SquadData b) =>
            {
                TG_TooltipManager.Instance.ShowTooltipSquad(squadData, true);
            };
        newButton._mouseExitAction = () =>
        {
            TG_TooltipManager.Instance.HideTooltips();
        };
        newButton._mouseClickAction =
            (int a, TG_SO_SquadData b) =>
            {
                TG_SquadModelViewer squadModelViewer;

                // Reuses the squad model viewer the detail panel already holds, and asks
                // TG_SquadModelViewerManager for a free one only when the panel has none.
                if (SquadCardDetailUI.SquadModelViewer != null)
                {
                    squadModelViewer = SquadCardDetailUI.SquadModelViewer;
                }
                else
                {
                    squadModelViewer = TG_SquadModelViewerManager.Instance.GetFreeSquadModelViewer();
                }

                HideImages();

                TG_SO_SquadData compareData = null;
                // Only the first SquadUpgradeFrom entry is compared; with the flag off or the list
                // empty, compareData stays null.
                if (compareUpgrades)
                {
                    if (squadData.SquadUpgradeFrom.Count > 0)
                        compareData = squadData.SquadUpgradeFrom[0];
                }

                SquadCardDetailUI.AssignStats(squadData,compareData);
                SquadCardDetailUI.AssignSquadDetailModel(squadModelViewer, squadData);

                ToggleSquadDetailInfo(true);
                ToggleSpellDetailInfo(false);
                ToggleUtilityDetailInfo(false);
                ToggleRelicDetailInfo(false);

                // Selection runs after the panel is filled, and the caller's action runs last, so
                // it sees the panel and selection already updated.
                SelectCard(newButton);

                if (previewButtonClickAction != null)
                {
                    previewButtonClickAction();
                }
            };

        //Find all the cards that need to be previewed on the squad using this iteration:
        //Abilities - SpawnSquads
        List<TG_SO_Ability> abilities = new List<TG_SO_Ability>();
        // Card effects are gathered inside the member loop, so a squad with no members adds none
        // of its own card effects; Contains keeps the repeat passes from adding duplicates.
        List<TG_SO_CardEffect> cardEffects = new List<TG_SO_CardEffect>();

        //Get all the abilities to find spawnSquad abilities later
        foreach (TG_SquadMember squadMember in squadData.SquadMembers)
        {
            foreach (TG_SO_Ability ability in squadMember.m_UnitData.Abilities)
            {
                if (!abilities.Contains(ability))
                    abilities.Add(ability);
            }
            foreach (TG_SO_CardEffect cardEffect in squadData.CardEffects)
            {
                if (!cardEffects.Contains(cardEffect))
                    cardEffects.Add(cardEffect);
            }
        }
        List<TG_SO_CardData> cardsToPreview = new List<TG_SO_CardData>();
        //Find all the spawnSquad Abilities and assign it to the cardsToPreview
        foreach (TG_SO_Ability ability in abilities)
        {
            if (ability != null)
            {
                foreach (TG_SO_AbilityEffect abilityEffect in ability.EffectList)
                {
                    if (abilityEffect.GetType() == typeof(TG_SO_AbEf_SpawnSquad))
                    {
                        TG_SO_SquadData squadDataToPreview = ((TG_SO_AbEf_SpawnSquad)abilityEffect).GetSquadData();

                        // Skips the squad itself and cards already listed, so a squad that spawns
                        // its own kind does not get a second button at this level.
                        if (squadDataToPreview != squadData && !cardsToPreview.Contains(squadDataToPreview))
                            cardsToPreview.Add(squadDataToPreview);
                    }
                }
            }
        }
        
        //Find all the generateCards cardEffects and assign it to the cardsToPreview
        foreach (TG_SO_CardEffect cardEffect in cardEffects)
        {
            if (cardEffect != null)
            {
                if (cardEffect.GetType() == typeof(TG_SO_CE_GenerateCards))
                {
                    foreach (TG_SO_CardData cardDataToPreview in ((TG_SO_CE_GenerateCards)cardEffect).GetCardDataList())
                    {
                        if (cardDataToPreview != squadData && !cardsToPreview.Contains(cardDataToPreview))
                            cardsToPreview.Add(cardDataToPreview);
                    }
                }
            }
        }
        // Each related card is added by a recursive call with no click action, so clicking a
        // related button never runs previewButtonClickAction; these calls also add their own
        // related cards further along the row.
        foreach (TG_SO_CardData cardData in cardsToPreview)
        {
            if (cardData.GetType() == typeof(TG_SO_SquadData))
            {
                AssignSquadToPreview((TG_SO_SquadData)cardData);
            }
            if (cardData.GetType() == typeof(TG_SO_SpellData))
            {
                AssignSpellToPreview((TG_SO_SpellData)cardData);
            }
            if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                AssignUtilityToPreview((TG_SO_UtilityCardData)cardData);
            }
        }
        return newButton;
    }

    /// <summary>
    /// Follows the same pattern as the squad version, without a model viewer. Related cards come
    /// from SpawnSquads spell effects and GenerateCards card effects.
    /// </summary>
    public TG_SpellInventoryButton AssignSpellToPreview(TG_SO_SpellData spellData, Action previewButtonClickAction = null)
    {
        TG_SpellInventoryButton newButton = Instantiate(m_SpellPreviewButtonPrefab, previewButtonHolder).GetComponent<TG_SpellInventoryButton>();
        previewButtonList.Add(newButton);

        newButton.Init(spellData);
        newButton.UpdateButtonWithAssignedData();

        newButton._mouseEnterAction=
            (int a,TG_SO_SpellData b)=>{
                TG_TooltipManager.Instance.ShowTooltipSpell(spellData, true);
            };
        newButton._mouseExitAction=()=>{
            TG_TooltipManager.Instance.HideTooltips();
        };
        newButton._mouseClickAction=
            (int a, TG_SO_SpellData b)=>{
                HideImages();

                SpellCardDetailUI.AssignStats(spellData);

                ToggleSquadDetailInfo(false);
                ToggleSpellDetailInfo(true);
                ToggleUtilityDetailInfo(false);
                ToggleRelicDetailInfo(false);

                SelectCard(newButton);

                if (previewButtonClickAction != null)
                {
                    previewButtonClickAction();
                }
            };

        // Spawned squads go into the list first, so their buttons come before generated cards in
        // the row.
        List<TG_SO_CardData> cardsToPreview = new List<TG_SO_CardData>();

        foreach (TG_SO_SpellEffect spellEffect in spellData.SpellEffects)
        {
            if (spellEffect.GetType() == typeof(TG_SO_SE_SpawnSquads))
            {
                TG_SO_SquadData squadDataToPreview = ((TG_SO_SE_SpawnSquads)spellEffect).GetSquadData();
                if (!cardsToPreview.Contains(squadDataToPreview))
                    cardsToPreview.Add(squadDataToPreview);
            }
        }
        foreach (TG_SO_CardEffect cardEffect in spellData.CardEffects)
        {
            if (cardEffect != null)
            {
                if (cardEffect.GetType() == typeof(TG_SO_CE_GenerateCards))
                {
                    foreach (TG_SO_CardData cardDataToPreview in ((TG_SO_CE_GenerateCards)cardEffect).GetCardDataList())
                    {
                        // The spell itself is left out of generated cards, so a spell that
                        // generates copies of itself adds no second button here.
                        if (cardDataToPreview != spellData && !cardsToPreview.Contains(cardDataToPreview))
                            cardsToPreview.Add(cardDataToPreview);
                    }
                }
            }
        }
        foreach (TG_SO_CardData cardData in cardsToPreview)
        {
            if (cardData.GetType() == typeof(TG_SO_SquadData))
            {
                AssignSquadToPreview((TG_SO_SquadData)cardData);
            }
            if (cardData.GetType() == typeof(TG_SO_SpellData))
            {
                AssignSpellToPreview((TG_SO_SpellData)cardData);
            }
            if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                AssignUtilityToPreview((TG_SO_UtilityCardData)cardData);
            }
        }

        return newButton;
    }

    /// <summary>
    /// Utility cards have only one source of related cards: GenerateCards entries in their card
    /// effects, excluding the card itself and duplicates.
    /// </summary>
    public TG_UtilityInventoryButton AssignUtilityToPreview(TG_SO_UtilityCardData utilityCardData, Action previewButtonClickAction = null)
    {
        TG_UtilityInventoryButton utilityCard = Instantiate(m_UtilityPreviewButtonPrefab, previewButtonHolder).GetComponent<TG_UtilityInventoryButton>();
        previewButtonList.Add(utilityCard);

        utilityCard.Init(utilityCardData);
        utilityCard.UpdateButtonWithAssignedData();

        utilityCard._mouseEnterAction =
            (int a, TG_SO_UtilityCardData b) =>
            {
                TG_TooltipManager.Instance.ShowTooltipUtility(utilityCardData, true);
            };
        utilityCard._mouseExitAction = () =>
         {
             TG_TooltipManager.Instance.HideTooltips();
         };
        utilityCard._mouseClickAction =
            (int a, TG_SO_UtilityCardData b) =>
            {
                HideImages();

                UtilityCardDetailUI.AssignStats(utilityCardData);

                ToggleSquadDetailInfo(false);
                ToggleSpellDetailInfo(false);
                ToggleUtilityDetailInfo(true);
                ToggleRelicDetailInfo(false);

                SelectCard(utilityCard);

                if (previewButtonClickAction != null)
                {
                    previewButtonClickAction();
                }
            };

        List<TG_SO_CardData> cardsToPreview = new List<TG_SO_CardData>();

        foreach (TG_SO_CardEffect cardEffect in utilityCardData.CardEffects)
        {
            if (cardEffect != null)
            {
                if (cardEffect.GetType() == typeof(TG_SO_CE_GenerateCards))
                {
                    foreach (TG_SO_CardData cardDataToPreview in ((TG_SO_CE_GenerateCards)cardEffect).GetCardDataList())
                    {
                        if (cardDataToPreview != utilityCardData && !cardsToPreview.Contains(cardDataToPreview))
                            cardsToPreview.Add(cardDataToPreview);
                    }
                }
            }
        }

        foreach (TG_SO_CardData cardData in cardsToPreview)
        {
            if (cardData.GetType() == typeof(TG_SO_SquadData))
            {
                AssignSquadToPreview((TG_SO_SquadData)cardData);
            }
            if (cardData.GetType() == typeof(TG_SO_SpellData))
            {
                AssignSpellToPreview((TG_SO_SpellData)cardData);
            }
            if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                AssignUtilityToPreview((TG_SO_UtilityCardData)cardData);
            }
        }
        return utilityCard;
    }

    public void ChangeCommandButtonText(string commandTextString)
    {
        commandButtonText.text = commandTextString;
    }

    /// <summary>
    /// A null action hides the button; otherwise any listeners added from code before are removed
    /// and the action becomes the only code-added listener, so buttons bound again never fire old
    /// actions.
    /// </summary>
    public void AssignActionToCommandButton(Action commandButtonAction)
    {
        commandButton.onClick.RemoveAllListeners();
        if (commandButtonAction != null)
        {
            commandButton.gameObject.SetActive(true);
            commandButton.onClick.AddListener(() =>
            {
                commandButtonAction();
            });
        }
        else
        {
            commandButton.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same rule as the command button: null hides it, otherwise only the given action stays bound
    /// from code.
    /// </summary>
    public void AssignActionToFullDetailButton(Action fullDetailButtonAction)
    {
        fullDetailButton.onClick.RemoveAllListeners();
        if (fullDetailButtonAction != null)
        {
            fullDetailButton.gameObject.SetActive(true);
            fullDetailButton.onClick.AddListener(() =>
            {
                fullDetailButtonAction();
            });
        }
        else
        {
            fullDetailButton.gameObject.SetActive(false);
        }
    }

    public void AssignActionToHighlightedButtonClicked(Action onHighlightedButtonClickedAction)
    {
        _onHighlightedButtonClickedAction = onHighlightedButtonClickedAction;
    }

    /// <summary>
    /// Only exact TG_SquadInventoryButton instances hold a unit model viewer; each one is
    /// deactivated and its reference cleared so the button no longer points at it.
    /// </summary>
    public void DeactivateUnitPreviewButtonModel()
    {
        foreach (TG_ItemInventoryButton button in previewButtonList)
        {
            if (button.GetType() == typeof(TG_SquadInventoryButton))
            {
                TG_SquadInventoryButton squadButton = (TG_SquadInventoryButton)button;
                if (squadButton.UnitModelViewer != null)
                {
                    squadButton.UnitModelViewer.gameObject.SetActive(false);
                    squadButton.UnitModelViewer = null;
                }
            }
        }
    }
    /// <summary>
    /// Sets cardButton.interactable on every current preview button; buttons created later keep
    /// their own initial state.
    /// </summary>
    public void SetPreviewCardInteractables(bool interactable)
    {
        foreach (TG_ItemInventoryButton button in previewButtonList)
        {
            button.ItemInventoryUI.cardButton.interactable = interactable;
        }
    }
    public void NullSelectedCard()
    {
        selectedCardButton = null;
    }

    /// <summary>
    /// Both moves disable the panel buttons first and nothing here turns them back on, so callers
    /// must call SetInteractable afterwards. A pivot.x other than exactly 0 or 1 leaves the panel
    /// in place.
    /// </summary>
    public void MoveOutsideScreen()
    {
        SetInteractable(false);
        if (choiceRectTransform.pivot.x == 0)
        {
            choiceRectTransform.DOLocalMoveX(UNSELECTED_LEFT_POSITION, 1f).SetEase(Ease.InOutExpo);
        }
        else if (choiceRectTransform.pivot.x == 1)
        {
            choiceRectTransform.DOLocalMoveX(UNSELECTED_RIGHT_POSITION, 1f).SetEase(Ease.InOutExpo);
        }
    }
    /// <summary>
    /// Moves to the center slot for the same pivot side over one second, with DOTween's default
    /// ease instead of the InOutExpo used when moving out.
    /// </summary>
    public void MoveToCenter()
    {
        SetInteractable(false);
        if (choiceRectTransform.pivot.x == 0)
        {
            choiceRectTransform.DOLocalMoveX(CENTER_POSITION_LEFT, 1f);
        }
        else if (choiceRectTransform.pivot.x == 1)
        {
            choiceRectTransform.DOLocalMoveX(CENTER_POSITION_RIGHT, 1f);
        }
    }

    /// <summary>
    /// The flag is read only when a squad button is clicked, so a change shows on the next squad
    /// click, not on the panel already displayed.
    /// </summary>
    public void ToggleCompareUpgrades(bool compare)
    {
        Debug.Log(compare);
        compareUpgrades = compare;
    }

    /// <summary>
    /// Calling it with no argument enables both the full-detail and command buttons.
    /// </summary>
    public void SetInteractable(bool status = true)
    {
        fullDetailButton.interactable = status;
        commandButton.interactable = status;
    }
}
