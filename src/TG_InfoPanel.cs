/*
 * Runs the card detail panel. Each Show*Info method opens it in DETAIL state, fills the base
 * TG_ItemDetailInfoUI for one card kind and places it at the left or center x position. For
 * squads, spells and utilities it also fills the almanac upgrade strip, and a click in that strip
 * calls back into the same Show*Info method, refilling the panel in place. The back button and
 * Escape share one path: in DETAIL it closes everything, and in UPGRADECHOICES it returns to
 * DETAIL and hides only the upgrade detail view.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_InfoPanel : MonoBehaviour
{
    /// <summary>
    /// Tells _Back what to close: DETAIL closes the whole panel, UPGRADECHOICES closes only the
    /// upgrade detail view.
    /// </summary>
    public enum State
    {
        DETAIL,
        UPGRADECHOICES,
    }

    public State state;

    [SerializeField] Button backButton;

    /// <summary>
    /// HideUpgradeInfoPanel hides this upgrade view, and HideAllImages hides its images too.
    /// </summary>
    public TG_ItemDetailInfoUI baseDetailInfoUI;
    public TG_ItemDetailInfoUI upgradeDetailInfoUI;

    [Header("Base Detail Info Positions")]
    public float leftXPos;
    /// <summary>
    /// Anchored x positions for baseDetailInfoUI; the Show*Info methods replace only x and keep the
    /// current y.
    /// </summary>
    public float centerXPos;

    [Header("Almanac Possible Upgrade Panel")]
    public TG_AlmanacUpgradeChoiceUI almanacUpgradeChoiceUI;

    public void Awake()
    {
        // The sound listener is added before _Back, so it plays first on each click, including the
        // Escape path that invokes onClick.
        backButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        backButton.onClick.AddListener(_Back);
    }

    public void Update()
    {
        InputControls();
    }

    public void InputControls()
    {
        // Escape invokes onClick rather than _Back so the click sound plays too. It is ignored
        // while TG_ConfirmationUI reports an active confirmation, and it is not read while this
        // object is inactive, because Update does not run then.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive() == false)
            {
                backButton.onClick.Invoke();
            }
        }
    }

    public void ShowInfoPanel()
    {
        gameObject.SetActive(true);

        // Every open resets to DETAIL, so unless the state is changed afterward the first Back
        // closes the whole panel.
        ChangeState(State.DETAIL);
    }

    public void ChangeState(State targetState)
    {
        state = targetState;
    }

    public void _Back()
    {
        if (state == State.DETAIL)
        {
            HideAllInfoPanel();
        }
        else if (state == State.UPGRADECHOICES)
        {
            ChangeState(State.DETAIL);
            HideUpgradeInfoPanel();
        }

        // Tooltips are hidden on both Back paths.
        MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
    }

    /// <summary>
    /// Clears the upgrade view, the squad model viewers, the almanac strip's viewers and buttons,
    /// and both views' preview models and selected cards. Only after all that does it deactivate
    /// this object.
    /// </summary>
    public void HideAllInfoPanel()
    {
        HideUpgradeInfoPanel();
        MyTools_GenericSingleton<TG_SquadModelViewerManager>.Instance.HideAllSquadModelViewer();

        almanacUpgradeChoiceUI.HideAllUpgradePanel();
        baseDetailInfoUI.DeactivateUnitPreviewButtonModel();
        baseDetailInfoUI.NullSelectedCard();

        upgradeDetailInfoUI.DeactivateUnitPreviewButtonModel();
        upgradeDetailInfoUI.NullSelectedCard();

        gameObject.SetActive(false);
    }

    public void HideUpgradeInfoPanel()
    {
        upgradeDetailInfoUI.gameObject.SetActive(false);

        //Deactivate unit preview animation
        if (upgradeDetailInfoUI.SquadCardDetailUI.SquadModelViewer != null)
        {
            upgradeDetailInfoUI.SquadCardDetailUI.SquadModelViewer.PauseAnimation();
            upgradeDetailInfoUI.SquadCardDetailUI.SquadModelViewer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// showUpgradeChoices false hides the strip, isCenter picks centerXPos over leftXPos, and
    /// commandButtonAction is handed on to the detail UI.
    /// </summary>
    public void ShowBaseSquadInfo(TG_SO_SquadData squadData, bool showUpgradeChoices = true, bool isCenter = false, System.Action commandButtonAction = null)
    {
        ShowInfoPanel();

        baseDetailInfoUI.ToggleSquadDetailInfo(true);
        baseDetailInfoUI.ToggleSpellDetailInfo(false);
        baseDetailInfoUI.ToggleUtilityDetailInfo(false);
        baseDetailInfoUI.ToggleRelicDetailInfo(false);

        HideAllImages();

        baseDetailInfoUI.ToggleCompareUpgrades(false);
        // Only the squad path claims a model viewer here, and it claims one on every call;
        // HideAllInfoPanel hides them all through the manager.
        baseDetailInfoUI.SquadCardDetailUI.AssignSquadDetailModel(MyTools_GenericSingleton<TG_SquadModelViewerManager>.Instance.GetFreeSquadModelViewer(), squadData);
        baseDetailInfoUI.AssignCardToPreview(squadData, null);
        baseDetailInfoUI.AssignActionToCommandButton(commandButtonAction);

        if (isCenter)
        {
            // Example: with centerXPos 0 and a current anchored position of (-300, 40), the view
            // moves to (0, 40).
            baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(centerXPos, baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(leftXPos, baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition.y);
        }

        //Upgrade Panel
        if (showUpgradeChoices)
        {
            // The strip is shown when the card has choices or comes from a base. Its callback
            // reopens this panel for the clicked card with the strip on, left-aligned and with no
            // command action.
            if (squadData.SquadUpgradeChoiceData.Count > 0 || squadData.SquadUpgradeFrom.Count > 0)
            {
                almanacUpgradeChoiceUI.ShowSquadPossibleUpgrades(squadData, ShowBaseSquadInfoFromPossibleUpgrades);
            }
            else
            {
                almanacUpgradeChoiceUI.HideUpgradeChoices();
            }
        }
        else
        {
            almanacUpgradeChoiceUI.HideUpgradeChoices();
        }
    }

    /// <summary>
    /// Adapts ShowBaseSquadInfo to the Action&lt;TG_SO_SquadData&gt; the strip expects; it always
    /// uses left placement and no command action.
    /// </summary>
    void ShowBaseSquadInfoFromPossibleUpgrades(TG_SO_SquadData squadData)
    {
        ShowBaseSquadInfo(squadData, true, false);
    }

    /// <summary>
    /// Same steps as ShowBaseSquadInfo, without a model viewer.
    /// </summary>
    public void ShowBaseSpellInfo(TG_SO_SpellData spellData, bool showUpgradeChoices = true, bool isCenter = false, System.Action commandButtonAction = null)
    {
        ShowInfoPanel();

        baseDetailInfoUI.ToggleSquadDetailInfo(false);
        baseDetailInfoUI.ToggleSpellDetailInfo(true);
        baseDetailInfoUI.ToggleUtilityDetailInfo(false);
        baseDetailInfoUI.ToggleRelicDetailInfo(false);

        HideAllImages();

        baseDetailInfoUI.ToggleCompareUpgrades(false);
        baseDetailInfoUI.AssignActionToCommandButton(commandButtonAction);
        baseDetailInfoUI.AssignCardToPreview(spellData, null);

        if (isCenter)
        {
            baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(centerXPos, baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(leftXPos, baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition.y);
        }

        //Upgrade Panel
        if (showUpgradeChoices)
        {
            if (spellData.SpellUpgradeChoiceData.Count > 0 || spellData.SpellUpgradeFrom.Count > 0)
            {
                almanacUpgradeChoiceUI.ShowSpellPossibleUpgrades(spellData, ShowBaseSpellInfoFromPossibleUpgrades);
            }
            else
            {
                almanacUpgradeChoiceUI.HideUpgradeChoices();
            }
        }
        else
        {
            almanacUpgradeChoiceUI.HideUpgradeChoices();
        }
    }

    void ShowBaseSpellInfoFromPossibleUpgrades(TG_SO_SpellData spellData)
    {
        ShowBaseSpellInfo(spellData, true, false);
    }

    /// <summary>
    /// Same steps as ShowBaseSpellInfo for utility cards and their UtilityUpgrade lists.
    /// </summary>
    public void ShowBaseUtilityInfo(TG_SO_UtilityCardData utilityCardData, bool showUpgradeChoices = true, bool isCenter = false, System.Action commandButtonAction = null)
    {
        ShowInfoPanel();

        baseDetailInfoUI.ToggleSquadDetailInfo(false);
        baseDetailInfoUI.ToggleSpellDetailInfo(false);
        baseDetailInfoUI.ToggleUtilityDetailInfo(true);
        baseDetailInfoUI.ToggleRelicDetailInfo(false);

        HideAllImages();

        baseDetailInfoUI.ToggleCompareUpgrades(false);
        baseDetailInfoUI.AssignActionToCommandButton(commandButtonAction);
        baseDetailInfoUI.AssignCardToPreview(utilityCardData, null);

        if (isCenter)
        {
            baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(centerXPos, baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition.y);
        }
        else
        {
            baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(leftXPos, baseDetailInfoUI.GetComponent<RectTransform>().anchoredPosition.y);
        }

        //Upgrade Panel
        if (showUpgradeChoices)
        {
            if (utilityCardData.UtilityUpgradeChoiceData.Count > 0 || utilityCardData.UtilityUpgradeFrom.Count > 0)
            {
                almanacUpgradeChoiceUI.ShowUtilityPossibleUpgrades(utilityCardData, ShowBaseUtilityInfoFromPossibleUpgrades);
            }
            else
            {
                almanacUpgradeChoiceUI.HideUpgradeChoices();
            }
        }
        else
        {
            almanacUpgradeChoiceUI.HideUpgradeChoices();
        }
    }

    public void ShowBaseUtilityInfoFromPossibleUpgrades(TG_SO_UtilityCardData utilityData)
    {
        ShowBaseUtilityInfo(utilityData, true, false);
    }

    //ActRelated
    public void ShowRelicInfo(TG_SO_RelicData relicdata)
    {
        // No strip handling or x placement happens here, so the almanac strip and the view
        // position keep their previous state.
        ShowInfoPanel();

        baseDetailInfoUI.ToggleSquadDetailInfo(false);
        baseDetailInfoUI.ToggleSpellDetailInfo(false);
        baseDetailInfoUI.ToggleUtilityDetailInfo(false);
        baseDetailInfoUI.ToggleRelicDetailInfo(true);

        HideAllImages();

        baseDetailInfoUI.RelicCardDetailUI.AssignStats(relicdata);
    }

    //Hide all images for cleaner look
    public void HideAllImages()
    {
        baseDetailInfoUI.HideImages();
        upgradeDetailInfoUI.HideImages();
    }
}
