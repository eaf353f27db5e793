/*
 * Runs a card-upgrade screen. A caller passes the card's current data and up to two upgrade
 * options; the panel shows the base card on the inventory button for its type and shows each
 * option on a left or right detail panel. Clicking an option's highlighted button plays a timed
 * DOTween sequence that centers that panel, plays particles and chroma, swaps the inventory button
 * to the chosen data and then reveals the continue button. Continue calls ChooseUpgrade, which
 * writes the upgrade into save data under the unique ID stored earlier, grants an achievement and
 * souls, runs the caller's callback and hides the panel. ShowUpgradePanel should run before
 * HideUpgradePanel, because it records the panel positions that hiding restores.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Sirenix.OdinInspector;

public class TG_UpgradePanel : MonoBehaviour
{
    /// <summary>
    /// There is one inventory button per card kind. ShowUpgradeChoices activates only the one that
    /// matches the base card's type, and the reveal sequence later reinitializes that same button
    /// with the chosen upgrade.
    /// </summary>
    public TG_SquadInventoryButton squadInventoryButton;
    public TG_SpellInventoryButton spellInventoryButton;
    public TG_UtilityInventoryButton utilityInventoryButton;
    /// <summary>
    /// Each detail panel presents one upgrade option. The reveal sequence moves them, and
    /// HideUpgradePanel puts them back.
    /// </summary>
    public TG_ItemDetailInfoUI leftDetailInfoUI;
    public TG_ItemDetailInfoUI rightDetailInfoUI;

    [SerializeField] private Button backButton;
    [SerializeField] private Button continueButton;
    [SerializeField] private GameObject particleSystemGO;
    [SerializeField] private ParticleSystem particleSystemComp;
    [SerializeField] private GameObject leftArrow;
    [SerializeField] private GameObject rightArrow;

    /// <summary>
    /// Fetched lazily on the first ShowUpgradeChoices. It stays null if the chroma singleton is not
    /// a TG_ChromaManagerWorldMap, and every chroma call checks for null and is skipped in that
    /// case.
    /// </summary>
    private TG_ChromaManagerWorldMap chromaManager;

    /// <summary>
    /// Recorded by ShowUpgradePanel and restored by HideUpgradePanel to undo MoveToCenter and
    /// MoveOutsideScreen. If hiding happens before any show, these hold the Vector3 default of
    /// zero.
    /// </summary>
    private Vector3 leftUpgradeDefaultPosition;
    private Vector3 rightUpgradeDefaultPosition;

    /// <summary>
    /// Set on each ShowUpgradeChoices. ChooseUpgrade uses it to tell save data which owned card to
    /// replace.
    /// </summary>
    private string currentUniqueID;

    /// <summary>
    /// Optional callback from ShowUpgradeChoices. Each call overwrites it, null included, and
    /// ChooseUpgrade invokes it before the panel hides.
    /// </summary>
    private Action _afterUpgradeAction;

    /// <summary>
    /// Holds the last data passed to ChooseUpgrade and stays set after the panel closes.
    /// </summary>
    [ReadOnly] public TG_SO_CardData recentlyUpgradedCard;

    [Header("Global Stats Mod")]
    [SerializeField] private TG_SO_GlobalStatsMod m_PlayerStatsMod;
    [SerializeField] private TG_SO_GlobalStatsMod m_EnemyStatsMod;

    /// <summary>
    /// RemoveAllListeners clears runtime listeners before the back handler is added, so the handler
    /// is registered once. Listeners wired in the inspector are not removed by it.
    /// </summary>
    public void Start()
    {
        backButton.onClick.RemoveAllListeners();
        backButton.onClick.AddListener(OnBackButtonClicked);
    }

    public void Update()
    {
        // Unity calls Update only while this object is active, so Escape is polled only while the
        // panel is open.
        InputControls();
    }

    public void InputControls()
    {
        // Escape acts as back only when the back button is visible and no confirmation dialog is
        // open. The reveal sequence hides the back button, so Escape cannot close the panel in
        // mid-animation. Invoking onClick runs the same listeners a real click would.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (backButton.gameObject.activeSelf && !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive())
            {
                backButton.onClick.Invoke();
            }
        }
    }

    public void OnBackButtonClicked()
    {
        HideUpgradePanel();
    }

    /// <summary>
    /// Particles may still be active from an earlier reveal, so they are switched off here.
    /// Positions are captured while the panels are at their layout spots, before any sequence moves
    /// them.
    /// </summary>
    public void ShowUpgradePanel()
    {
        particleSystemGO.SetActive(false);

        leftUpgradeDefaultPosition = leftDetailInfoUI.transform.position;
        rightUpgradeDefaultPosition = rightDetailInfoUI.transform.position;

        gameObject.SetActive(true);
        backButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Resets everything a reveal sequence changes: panel positions, panel visibility, arrows and
    /// the back button. This way the next ShowUpgradeChoices starts from the default layout.
    /// Deactivating the object first does not stop the rest of this method from running.
    /// </summary>
    public void HideUpgradePanel()
    {
        gameObject.SetActive(false);

        // Releases every squad model viewer that ShowSquadUpgrade took for the two options.
        MyTools_GenericSingleton<TG_SquadModelViewerManager>.Instance.HideAllSquadModelViewer();

        leftDetailInfoUI.transform.position = leftUpgradeDefaultPosition;
        rightDetailInfoUI.transform.position = rightUpgradeDefaultPosition;

        leftDetailInfoUI.SetInteractable(false);
        rightDetailInfoUI.SetInteractable(false);

        // The chosen panel was deactivated during its sequence, so both panels are switched back
        // on here.
        leftDetailInfoUI.gameObject.SetActive(true);
        rightDetailInfoUI.gameObject.SetActive(true);

        leftArrow.SetActive(true);
        rightArrow.SetActive(true);

        backButton.gameObject.SetActive(true);

        leftDetailInfoUI.DeactivateUnitPreviewButtonModel();
        rightDetailInfoUI.DeactivateUnitPreviewButtonModel();

        // Releases the unit model viewer the squad button got in ShowUpgradeChoices. The reference
        // is cleared so the next squad upgrade fetches a free one again.
        if (squadInventoryButton.UnitModelViewer != null)
        {
            squadInventoryButton.UnitModelViewer.gameObject.SetActive(false);
            squadInventoryButton.UnitModelViewer = null;
        }

        MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
    }

    /// <summary>
    /// Branches on the exact runtime type of baseData, so a subclass of these data types matches no
    /// branch and nothing is set up. Both options are cast to the base card's type: a non-null
    /// option of another kind throws InvalidCastException, while a null option casts to null and
    /// leaves its side empty. A null baseData throws at GetType.
    /// </summary>
    public void ShowUpgradeChoices(string uniqueID, TG_SO_CardData baseData, TG_SO_CardData upgradeChoiceLeft, TG_SO_CardData upgradeChoiceRight, Action afterUpgradeAction = null)
    {
        if (chromaManager == null)
        {
            chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerWorldMap;
        }

        currentUniqueID = uniqueID;
        _afterUpgradeAction = afterUpgradeAction;

        // Continue is hidden and its listeners are cleared. The only listener left is then the one
        // the final step of this session's sequence adds, so ChooseUpgrade does not run again for
        // an earlier session's choice.
        continueButton.gameObject.SetActive(false);

        continueButton.onClick.RemoveAllListeners(); // Remove any previous listeners

        if (baseData.GetType() == typeof(TG_SO_SquadData))
        {
            spellInventoryButton.gameObject.SetActive(false);
            squadInventoryButton.gameObject.SetActive(true);
            utilityInventoryButton.gameObject.SetActive(false);

            // The squad button takes a free unit model viewer, and the reveal sequence reuses it
            // through UnitModelViewer when it swaps in the upgraded squad.
            squadInventoryButton.Init((TG_SO_SquadData)baseData,
                null,
                MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer(),
                true);
            squadInventoryButton.UpdateButtonWithAssignedData();
            ShowSquadUpgrade((TG_SO_SquadData)baseData, (TG_SO_SquadData)upgradeChoiceLeft, (TG_SO_SquadData)upgradeChoiceRight);
        }

        else if (baseData.GetType() == typeof(TG_SO_SpellData))
        {
            squadInventoryButton.gameObject.SetActive(false);
            spellInventoryButton.gameObject.SetActive(true);
            utilityInventoryButton.gameObject.SetActive(false);

            spellInventoryButton.Init((TG_SO_SpellData)baseData, null);
            spellInventoryButton.UpdateButtonWithAssignedData();
            // Spell and utility paths pass only the options, because their base data is shown only
            // on the inventory button.
            ShowSpellUpgrade(
                (TG_SO_SpellData)upgradeChoiceLeft,
                (TG_SO_SpellData)upgradeChoiceRight);
        }

        else if (baseData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            squadInventoryButton.gameObject.SetActive(false);
            spellInventoryButton.gameObject.SetActive(false);
            utilityInventoryButton.gameObject.SetActive(true);

            utilityInventoryButton.Init((TG_SO_UtilityCardData)baseData, null);
            utilityInventoryButton.UpdateButtonWithAssignedData();
            ShowUtilityUpgrade(
                (TG_SO_UtilityCardData)upgradeChoiceLeft,
                (TG_SO_UtilityCardData)upgradeChoiceRight);
        }
    }

    /// <summary>
    /// Runs in this order: count the upgrade, write it to save data, grant the achievement, run the
    /// callback, hide the panel, play sound, reset chroma, add souls. Because the callback runs
    /// before HideUpgradePanel, it sees recentlyUpgradedCard already set.
    /// </summary>
    public void ChooseUpgrade(TG_SO_CardData newCardData)
    {
        // The counter goes up on every call, even when the data's type matches none of the
        // branches below.
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.UpgradesDone_Count++;

        recentlyUpgradedCard = newCardData;

        if (newCardData.GetType() == typeof(TG_SO_SquadData))
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.UpgradeSquad(currentUniqueID, (TG_SO_SquadData)newCardData);
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.UPGRADE_SQUAD_CARD);
        }

        else if (newCardData.GetType() == typeof(TG_SO_SpellData))
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.UpgradeSpell(currentUniqueID, (TG_SO_SpellData)newCardData);
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.UPGRADE_SPELL_CARD);
        }

        else if (newCardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.UpgradeUtility(currentUniqueID, (TG_SO_UtilityCardData) newCardData);
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.UPGRADE_UTILITY_CARD);
        }

        _afterUpgradeAction?.Invoke();

        HideUpgradePanel();

        MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();

        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayUpdgradeSfx();

        // chromaManager is null if ShowUpgradeChoices never ran or the manager is not the
        // world-map kind.
        if (chromaManager != null)
        {
            chromaManager.NormalChroma();
        }

        // For example, a player reward of 5 and an enemy reward of 3 add 8 souls.
        int totalEvilSouls = m_PlayerStatsMod.CardUpgradeSoulReward + 
            m_EnemyStatsMod.CardUpgradeSoulReward;
        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsFlat(totalEvilSouls, false, false);
    }

    #region Squad
    /// <summary>
    /// Hides spell and utility detail and both images first, so a panel used before for another
    /// card kind shows only squad detail. It then builds one reveal closure per side. Each
    /// closure's timeline runs like this: at 0s the chosen panel centers and the other leaves the
    /// screen; at 1s particles and chroma start and the chosen panel hides; at 2s the inventory
    /// button switches to the upgrade and the arrows hide; at 3s particles stop and continue
    /// appears.
    /// </summary>
    public void ShowSquadUpgrade(TG_SO_SquadData baseData, TG_SO_SquadData upgradeChoiceLeft, TG_SO_SquadData upgradeChoiceRight)
    {
        HideSpellDetailInfo();
        HideUtilityDetailInfo();
        HideAllImages();

        // The closure captures upgradeChoiceLeft, so the continue listener it adds commits exactly
        // this option.
        Action leftClickAction = () =>
        {
            // The back button is hidden at the moment of the click, before the sequence's first
            // callback runs on a later frame.
            backButton.gameObject.SetActive(false);

            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                backButton.gameObject.SetActive(false);
                rightDetailInfoUI.MoveOutsideScreen();
                leftDetailInfoUI.MoveToCenter();
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(true);
                
                if (chromaManager != null)
                {
                    chromaManager.UpgradeChroma();
                }
                
                // The chosen panel disappears once centered, and the inventory button is left to
                // display the result.
                leftDetailInfoUI.gameObject.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                // Reuses the viewer assigned in ShowUpgradeChoices instead of fetching another
                // one.
                squadInventoryButton.Init(upgradeChoiceLeft, null, squadInventoryButton.UnitModelViewer,
                    true);
                squadInventoryButton.UpdateButtonWithAssignedData();
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                particleSystemGO.SetActive(false);
                // Continue gets its listener only at the end of the sequence, so the upgrade
                // cannot be committed before the reveal finishes.
                continueButton.onClick.AddListener(() => ChooseUpgrade(upgradeChoiceLeft));
                continueButton.gameObject.SetActive(true);

            });
            seq.Play();
        };

        Action rightClickAction = () =>
        {
            backButton.gameObject.SetActive(false);

            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                backButton.gameObject.SetActive(false);
                leftDetailInfoUI.MoveOutsideScreen();
                rightDetailInfoUI.MoveToCenter();
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(true);

                if (chromaManager != null)
                {
                    chromaManager.UpgradeChroma();
                }
                
                rightDetailInfoUI.gameObject.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                squadInventoryButton.Init(upgradeChoiceRight, null, squadInventoryButton.UnitModelViewer,
                    true);
                squadInventoryButton.UpdateButtonWithAssignedData();
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                particleSystemGO.SetActive(false);
                continueButton.onClick.AddListener(() => ChooseUpgrade(upgradeChoiceRight));
                continueButton.gameObject.SetActive(true);

            });
            seq.Play();
        };

        // A null option keeps its squad detail hidden and gets no click action. Otherwise the
        // option gets its own squad model viewer, which HideUpgradePanel releases through
        // HideAllSquadModelViewer.
        if (upgradeChoiceLeft != null)
        {
            leftDetailInfoUI.SquadCardDetailUI.gameObject.SetActive(true);
            leftDetailInfoUI.ToggleCompareUpgrades(true);
            leftDetailInfoUI.SquadCardDetailUI.AssignSquadDetailModel(
                MyTools_GenericSingleton<TG_SquadModelViewerManager>.Instance.GetFreeSquadModelViewer(),
                upgradeChoiceLeft);
            leftDetailInfoUI.AssignCardToPreview(upgradeChoiceLeft, null);
            leftDetailInfoUI.AssignActionToCommandButton(null);
            leftDetailInfoUI.AssignActionToHighlightedButtonClicked(leftClickAction);
        }
        else
        {
            leftDetailInfoUI.SquadCardDetailUI.gameObject.SetActive(false);
        }

        if (upgradeChoiceRight != null)
        {
            rightDetailInfoUI.SquadCardDetailUI.gameObject.SetActive(true);
            rightDetailInfoUI.ToggleCompareUpgrades(true);
            rightDetailInfoUI.SquadCardDetailUI.AssignSquadDetailModel(
                MyTools_GenericSingleton<TG_SquadModelViewerManager>.Instance.GetFreeSquadModelViewer(),
                upgradeChoiceRight);
            rightDetailInfoUI.AssignCardToPreview(upgradeChoiceRight, null);
            rightDetailInfoUI.AssignActionToCommandButton(null);
            rightDetailInfoUI.AssignActionToHighlightedButtonClicked(rightClickAction);
        }
        else
        {
            rightDetailInfoUI.SquadCardDetailUI.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Called by the spell and utility show methods so that squad detail left over from an earlier
    /// upgrade stays hidden.
    /// </summary>
    public void HideSquadDetailInfo()
    {
        leftDetailInfoUI.SquadCardDetailUI.gameObject.SetActive(false);
        rightDetailInfoUI.SquadCardDetailUI.gameObject.SetActive(false);
    }
    #endregion

    #region Spell
    /// <summary>
    /// Same flow as ShowSquadUpgrade, without model viewers. Here the back button is first hidden
    /// inside the sequence's first callback, and the first wait is 2 seconds, so the whole reveal
    /// takes 4 seconds instead of 3.
    /// </summary>
    public void ShowSpellUpgrade(TG_SO_SpellData upgradeChoiceLeft, TG_SO_SpellData upgradeChoiceRight)
    {
        HideSquadDetailInfo();
        HideUtilityDetailInfo();
        HideAllImages();

        Action leftClickAction = () =>
        {
            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                backButton.gameObject.SetActive(false);
                rightDetailInfoUI.MoveOutsideScreen();
                leftDetailInfoUI.MoveToCenter();
            });
            // The 2-second wait puts particles at 2s, the button swap at 3s and continue at 4s.
            seq.AppendInterval(2);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(true);

                if (chromaManager != null)
                {
                    chromaManager.UpgradeChroma();
                }
                
                leftDetailInfoUI.gameObject.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                spellInventoryButton.Init(upgradeChoiceLeft, null);
                spellInventoryButton.UpdateButtonWithAssignedData();
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                // Unlike the squad sequence, tooltips are not hidden at this step.
                particleSystemGO.SetActive(false);
                continueButton.onClick.AddListener(() => ChooseUpgrade(upgradeChoiceLeft));
                continueButton.gameObject.SetActive(true);

            });
            seq.Play();
        };

        Action rightClickAction = () =>
        {
            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                backButton.gameObject.SetActive(false);
                leftDetailInfoUI.MoveOutsideScreen();
                rightDetailInfoUI.MoveToCenter();
            });
            seq.AppendInterval(2);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(true);

                if (chromaManager != null)
                {
                    chromaManager.UpgradeChroma();
                }
                
                rightDetailInfoUI.gameObject.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                spellInventoryButton.Init(upgradeChoiceRight, null);
                spellInventoryButton.UpdateButtonWithAssignedData();
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(false);
                continueButton.onClick.AddListener(() => ChooseUpgrade(upgradeChoiceRight));
                continueButton.gameObject.SetActive(true);

            });
            seq.Play();
        };

        // A null option keeps its spell detail hidden and gets no click action, so only the other
        // side can be chosen.
        if (upgradeChoiceLeft != null)
        {
            leftDetailInfoUI.SpellCardDetailUI.gameObject.SetActive(true);
            leftDetailInfoUI.ToggleCompareUpgrades(true);
            leftDetailInfoUI.AssignCardToPreview(upgradeChoiceLeft, null);
            leftDetailInfoUI.AssignActionToCommandButton(null);
            leftDetailInfoUI.AssignActionToHighlightedButtonClicked(leftClickAction);
        }
        else
        {
            leftDetailInfoUI.SpellCardDetailUI.gameObject.SetActive(false);
        }

        if (upgradeChoiceRight != null)
        {
                rightDetailInfoUI.SpellCardDetailUI.gameObject.SetActive(true);
            rightDetailInfoUI.ToggleCompareUpgrades(true);
            rightDetailInfoUI.AssignCardToPreview(upgradeChoiceRight, null);
            rightDetailInfoUI.AssignActionToCommandButton(null);
            rightDetailInfoUI.AssignActionToHighlightedButtonClicked(rightClickAction);
        }
        else
        {
            rightDetailInfoUI.SpellCardDetailUI.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Called by the squad and utility show methods so that spell detail left over from an earlier
    /// upgrade stays hidden.
    /// </summary>
    public void HideSpellDetailInfo()
    {
        leftDetailInfoUI.SpellCardDetailUI.gameObject.SetActive(false);
        rightDetailInfoUI.SpellCardDetailUI.gameObject.SetActive(false);
    }

    #endregion

    #region Utility
    /// <summary>
    /// Mirrors ShowSpellUpgrade with utility detail and the utility inventory button, using the
    /// same 4-second timeline.
    /// </summary>
    public void ShowUtilityUpgrade(TG_SO_UtilityCardData upgradeChoiceLeft, TG_SO_UtilityCardData upgradeChoiceRight)
    {
        HideSquadDetailInfo();
        HideSpellDetailInfo();
        HideAllImages();

        Action leftClickAction = () =>
        {
            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                backButton.gameObject.SetActive(false);
                rightDetailInfoUI.MoveOutsideScreen();
                leftDetailInfoUI.MoveToCenter();
            });
            // The 2-second wait gives particles at 2s, the button swap at 3s and continue at 4s,
            // matching spells.
            seq.AppendInterval(2);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(true);

                if (chromaManager != null)
                {
                    chromaManager.UpgradeChroma();
                }
                
                leftDetailInfoUI.gameObject.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                utilityInventoryButton.Init(upgradeChoiceLeft, null);
                utilityInventoryButton.UpdateButtonWithAssignedData();
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(false);
                continueButton.onClick.AddListener(() => ChooseUpgrade(upgradeChoiceLeft));
                continueButton.gameObject.SetActive(true);

            });
            seq.Play();
        };

        Action rightClickAction = () =>
        {
            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                backButton.gameObject.SetActive(false);
                leftDetailInfoUI.MoveOutsideScreen();
                rightDetailInfoUI.MoveToCenter();
            });
            seq.AppendInterval(2);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(true);

                if (chromaManager != null)
                {
                    chromaManager.UpgradeChroma();
                }
                
                rightDetailInfoUI.gameObject.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                utilityInventoryButton.Init(upgradeChoiceRight, null);
                utilityInventoryButton.UpdateButtonWithAssignedData();
                leftArrow.SetActive(false);
                rightArrow.SetActive(false);
            });
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                particleSystemGO.SetActive(false);
                continueButton.onClick.AddListener(() => ChooseUpgrade(upgradeChoiceRight));
                continueButton.gameObject.SetActive(true);
            });
            seq.Play();
        };

        // A null option keeps its utility detail hidden and gets no click action.
        if (upgradeChoiceLeft != null)
        {
            leftDetailInfoUI.UtilityCardDetailUI.gameObject.SetActive(true);
            leftDetailInfoUI.ToggleCompareUpgrades(true);
            leftDetailInfoUI.AssignCardToPreview(upgradeChoiceLeft, null);
            leftDetailInfoUI.AssignActionToCommandButton(null);
            leftDetailInfoUI.AssignActionToHighlightedButtonClicked(leftClickAction);
        }
        else
        {
            leftDetailInfoUI.UtilityCardDetailUI.gameObject.SetActive(false);
        }

        if (upgradeChoiceRight != null)
        {
            rightDetailInfoUI.UtilityCardDetailUI.gameObject.SetActive(true);
            rightDetailInfoUI.ToggleCompareUpgrades(true);
            rightDetailInfoUI.AssignCardToPreview(upgradeChoiceRight, null);
            rightDetailInfoUI.AssignActionToCommandButton(null);
            rightDetailInfoUI.AssignActionToHighlightedButtonClicked(rightClickAction);
        }
        else
        {
            rightDetailInfoUI.UtilityCardDetailUI.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Called by the squad and spell show methods so that utility detail left over from an earlier
    /// upgrade stays hidden.
    /// </summary>
    public void HideUtilityDetailInfo()
    {
        leftDetailInfoUI.UtilityCardDetailUI.gameObject.SetActive(false);
        rightDetailInfoUI.UtilityCardDetailUI.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Called at the start of each show method so images from a previous card do not linger before
    /// the new option is assigned.
    /// </summary>
    public void HideAllImages()
    {
        leftDetailInfoUI.RawImageObject.gameObject.SetActive(false);
        leftDetailInfoUI.NormalImageObject.gameObject.SetActive(false);
        
        rightDetailInfoUI.RawImageObject.gameObject.SetActive(false);
        rightDetailInfoUI.NormalImageObject.gameObject.SetActive(false);
    }
}
