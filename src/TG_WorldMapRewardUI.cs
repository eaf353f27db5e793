/*
 * Builds and runs the list of post-battle reward choices on the world map, and lets the player
 * trade every unclaimed choice for souls. Callers reset the panel, add rewards one by one, then
 * show it with a callback. Each Add method takes the next pooled button through GetRewardButton,
 * fills it in and advances CurrentSpawnedButtonIndex. Clicking a reward hides its button and
 * raises m_PickedRewards. CheckRemainingOptions then runs any remaining forced reward, or closes
 * the panel once every spawned reward is picked. SkipReward runs the stored callback, pays out the
 * souls of the still-visible buttons and hides everything.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

public class TG_WorldMapRewardUI : MonoBehaviour
{
    [Header("Navigation Buttons")]
    public TG_SO_GameParameters gameParameters;

    [Header("Icon")]
    public Sprite draftIcon;
    public Sprite levelUpIcon;
    public Sprite soulsIcon;
    public Sprite healthIcon;

    [Header("UI")]
    public TG_ConvertToSoulsButton convertSoulButton;
    public GameObject rewardButtonPrefab;
    public List<TG_RewardButton> rewardButtonList;
    public Transform rewardButtonContainer;
    /// <summary>
    /// Count of buttons filled since the last ResetRewardUI. Each Add method fills the slot at this
    /// index and then increments it. CheckRemainingOptions compares it with m_PickedRewards to tell
    /// whether any choice is left.
    /// </summary>
    [SerializeField] [ReadOnly] private int m_CurrentSpawnedButtonIndex;

    /// <summary>
    /// Raised by OnClickRewardButton and set back to zero by ResetRewardUI; it only ever counts
    /// clicks made through the per-button click action.
    /// </summary>
    [SerializeField] [ReadOnly] private int m_PickedRewards;

    [Header("Vfx")] 
    [SerializeField] private GameObject m_RewardSoulsVfx;

    public int CurrentSpawnedButtonIndex { get => m_CurrentSpawnedButtonIndex; set => m_CurrentSpawnedButtonIndex = value; }

    /// <summary>
    /// Set by ShowRewardUI; SkipReward runs it at most once and then clears it.
    /// </summary>
    private Action _actionAfterTakingReward;

    /// <summary>
    /// Hooks the convert-to-souls button. Hovering previews the soul value on every visible reward,
    /// and clicking asks for confirmation before skipping.
    /// </summary>
    public void Init()
    {
        convertSoulButton.mouseEnterAction = OnHoverConvertToSoulsButton;
        convertSoulButton.mouseExitAction = OnExitConvertToSoulsButton;
        convertSoulButton.mouseClickAction = PrepareToConvert;
    }

    // Get total souls rewards of reward buttons list
    public int GetPotentialSoulRewardAmount()
    {
        int totalSoulRewards = 0;
        foreach (TG_RewardButton rewardButton in rewardButtonList)
        {
            if (rewardButton.gameObject.activeSelf)
            {
                totalSoulRewards += rewardButton.potentialSoulRewards;
            }
        }
        return totalSoulRewards;
    }

    public void RunFirstButtonInList()
    {
        RunButtonInListByIndex(0);
    }

    /// <summary>
    /// Fires the Unity button's onClick exactly as a real click would; the index must be inside
    /// rewardButtonList.
    /// </summary>
    public void RunButtonInListByIndex(int buttonIndex)
    {
        rewardButtonList[buttonIndex].rewardButton.onClick.Invoke();
    }

    /// <summary>
    /// The rewards should already be added, since the soul total shown on the convert button is
    /// read from the visible buttons here. OnExitConvertToSoulsButton puts every button back into
    /// its normal, non-preview display.
    /// </summary>
    public void ShowRewardUI(Action actionAfterTakingReward)
    {
        gameObject.SetActive(true);
        convertSoulButton.UpdateButtonText(GetPotentialSoulRewardAmount());
        OnExitConvertToSoulsButton();
        _actionAfterTakingReward = actionAfterTakingReward;
    }

    /// <summary>
    /// Hides every pooled button without destroying it, so GetRewardButton can reuse them from slot
    /// 0 upward.
    /// </summary>
    public void ResetRewardUI()
    {
        CurrentSpawnedButtonIndex = 0;
        m_PickedRewards = 0;
        foreach (TG_RewardButton rewardButton in rewardButtonList)
        {
            rewardButton.gameObject.SetActive(false);
        }
    }

    #region Add Reward To Button

    /// <summary>
    /// Picks the localized name by the exact runtime type of cardData. A subclass of the listed
    /// types, or any other type, leaves the title empty and forcedReward null.
    /// </summary>
    public void AddCardReward(TG_SO_CardData cardData, bool forced, Action buttonAction)
    {
        string cardName = "";
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        Action rewardText = null;
        
        // An exact type comparison is used rather than "is", so only these three concrete types
        // match.
        if (cardData.GetType() == typeof(TG_SO_SquadData))
        {
            rewardText = new Action(() =>
            {
                var _cardName = TG_Localizer.GetSquadName(cardData.CardID);
                rewardButton.UpdateRewardText(_cardName);
            });
            cardName = TG_Localizer.GetSquadName(cardData.CardID);
        }
        else if (cardData.GetType() == typeof(TG_SO_SpellData))
        {
            rewardText = new Action(() =>
            {
                var _cardName = TG_Localizer.GetSpellName(cardData.CardID);
                rewardButton.UpdateRewardText(_cardName);
            });
            cardName = TG_Localizer.GetSpellName(cardData.CardID);
        }
        else if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            rewardText = new Action(() =>
            {
                var _cardName = TG_Localizer.GetUtilityName(cardData.CardID);
                rewardButton.UpdateRewardText(_cardName);
            });
            cardName = TG_Localizer.GetUtilityName(cardData.CardID);
        }

        // The soul value truncates toward zero. A ShopCost of 50 with a multiplier of 0.5 gives
        // 25; with 0.3 it gives 15.
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: cardName, icon: cardData.CardIcon,
            soulCost: (int)(cardData.ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER), buttonAction: buttonAction,
            forcedReward: rewardText);
        rewardButtonList[CurrentSpawnedButtonIndex].SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    public void AddCardDrafting(int soulReward, Action buttonAction)
    {
        // The soul amount is passed in as given rather than derived from a card cost. This method
        // does not call SetForced.
        string cardName = TG_Localizer.GetTranslation("GeneralUI/draftacard");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);

        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: cardName, icon: draftIcon, soulCost: soulReward, buttonAction,
            forcedReward: new Action(() =>
            {
                var _cardName = TG_Localizer.GetTranslation("GeneralUI/draftacard");
                rewardButton.UpdateRewardText(_cardName);
            }));
        CurrentSpawnedButtonIndex++;
    }

    public void AddSquadReward(TG_SO_SquadData squadData, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetSquadName(squadData.CardID);
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        
        string _cardName = cardName;
        // Same truncated cost-times-multiplier formula as in AddCardReward.
        int rewardSoul = (int)(squadData.ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: _cardName, icon: squadData.CardIcon,
            rewardSoul, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetSquadName(squadData.CardID);
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButtonList[CurrentSpawnedButtonIndex].SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    /// <summary>
    /// cardDataList must hold at least one entry, because the sum is divided by its count.
    /// </summary>
    public void AddSquadDrafting(List<TG_SO_CardData> cardDataList, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetTranslation("GeneralUI/draftASquad");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);

        // Get average soul rewards
        int totalDraftingRewardSouls = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            totalDraftingRewardSouls += (int)(cardDataList[i].ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        // Each entry is truncated before summing, then integer division drops the remainder. Costs
        // 40 and 70 at a multiplier of 0.5 give 20 + 35 = 55, and 55 / 2 = 27.
        totalDraftingRewardSouls /= cardDataList.Count;

        rewardButton.AssignDataToButton(title: cardName, icon: draftIcon,
            soulCost: totalDraftingRewardSouls, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetTranslation("GeneralUI/draftASquad");
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButton.SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    public void AddSpellReward(TG_SO_SpellData spellData, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetSpellName(spellData.CardID);
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        
        string _cardName = cardName;
        int rewardSoul = (int)(spellData.ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: _cardName, icon: spellData.CardIcon,
            soulCost: rewardSoul, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetSpellName(spellData.CardID);
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButtonList[CurrentSpawnedButtonIndex].SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    /// <summary>
    /// Works the same way as AddSquadDrafting: the soul value is the truncated average over a
    /// non-empty list, and only the title key differs.
    /// </summary>
    public void AddSpellDrafting(List<TG_SO_CardData> cardDataList, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetTranslation("GeneralUI/draftASpell");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);

        // Get average soul rewards
        int totalDraftingRewardSouls = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            totalDraftingRewardSouls += (int)(cardDataList[i].ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        totalDraftingRewardSouls /= cardDataList.Count;

        rewardButton.AssignDataToButton(title: cardName, icon: draftIcon,
            soulCost: totalDraftingRewardSouls, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetTranslation("GeneralUI/draftASpell");
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButton.SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    public void AddUtilityReward(TG_SO_UtilityCardData utilityData, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetUtilityName(utilityData.CardID);
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        
        string _cardName = cardName;
        int rewardSoul = (int)(utilityData.ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: _cardName, icon: utilityData.CardIcon,
            soulCost: rewardSoul, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetUtilityName(utilityData.CardID);
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButtonList[CurrentSpawnedButtonIndex].SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    /// <summary>
    /// Same averaging as AddSquadDrafting, using the utility drafting title.
    /// </summary>
    public void AddUtilityDrafting(List<TG_SO_CardData> cardDataList, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetTranslation("GeneralUI/draftAUtility");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);

        // Get average soul rewards
        int totalDraftingRewardSouls = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            totalDraftingRewardSouls += (int)(cardDataList[i].ShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        totalDraftingRewardSouls /= cardDataList.Count;

        rewardButton.AssignDataToButton(title: cardName, icon: draftIcon,
            soulCost: totalDraftingRewardSouls, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetTranslation("GeneralUI/draftAUtility");
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButton.SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    public void AddRelicReward(TG_SO_RelicData relicData, bool forced, Action buttonAction)
    {
        string cardName = TG_Localizer.GetRelicName(relicData.RelicID);
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        
        string _cardName = cardName;
        // Relics use RelicShopCost in place of ShopCost, with the same multiplier and truncation.
        int rewardSoul = (int)(relicData.RelicShopCost * gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: _cardName, icon: relicData.RelicIcon,
            soulCost: rewardSoul, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetRelicName(relicData.RelicID);
                rewardButton.UpdateRewardText(cardName);
            }));
        rewardButtonList[CurrentSpawnedButtonIndex].SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    /// <summary>
    /// Like AddCardDrafting, it takes a fixed soul amount and leaves the forced state untouched.
    /// </summary>
    public void AddRelicDrafting(int soulReward, Action buttonAction)
    {
        string cardName = TG_Localizer.GetTranslation("GeneralUI/draftBossRelic");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);

        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: cardName, icon: draftIcon, soulCost: soulReward, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = TG_Localizer.GetTranslation("GeneralUI/draftBossRelic");
                rewardButton.UpdateRewardText(cardName);
            }));
        CurrentSpawnedButtonIndex++;
    }

    public void AddHealthReward(int healthAmount, bool forced, Action buttonAction)
    {
        // A healthAmount of 10 yields "+10 " followed by the localized HP label.
        string cardName = "+" + healthAmount + " " + TG_Localizer.GetTranslation("Glossary/HP");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        // soulCost is 0, so this reward adds nothing to the conversion total. m_RewardSoulsVfx is
        // passed as an extra argument here and in AddSoulsReward.
        rewardButton.AssignDataToButton(title: cardName, icon: healthIcon, soulCost: 0, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = "+" + healthAmount + " " + TG_Localizer.GetTranslation("Glossary/HP");
                rewardButton.UpdateRewardText(cardName);
            }), m_RewardSoulsVfx);
        rewardButton.SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    public void AddSoulsReward(int soulsAmount, bool forced, Action buttonAction)
    {
        string cardName = "+" + soulsAmount + " " + TG_Localizer.GetTranslation("Glossary/soul");
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        // soulCost equals soulsAmount, so converting a +50 souls reward pays the same 50 souls.
        rewardButton.AssignDataToButton(title: cardName, icon: soulsIcon, soulCost: soulsAmount, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = "+" + soulsAmount + " " + TG_Localizer.GetTranslation("Glossary/soul");
                rewardButton.UpdateRewardText(cardName);
            }), m_RewardSoulsVfx);
        rewardButton.SetForced(forced);
        CurrentSpawnedButtonIndex++;
    }

    /// <summary>
    /// Any card type outside the four listed cases leaves the title empty. The reward carries no
    /// soul value.
    /// </summary>
    public void AddRandomCardLevelup(TG_CardType cardType, Action buttonAction)
    {
        string cardName = "";
        switch (cardType)
        {
            case TG_CardType.COMMON:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Card_Random");
                break;
            case TG_CardType.SQUAD:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Squad_Random");
                break;
            case TG_CardType.SPELL:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Spell_Random");
                break;
            case TG_CardType.UTILITY:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Utility_Random");
                break;
            default:
                break;
        }
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: cardName, levelUpIcon, 0, buttonAction,
            forcedReward: new Action(() =>
            {
                // The switch is repeated inside the lambda so the text is re-translated whenever
                // this action runs.
                var cardName = "";
                switch (cardType)
                {
                    case TG_CardType.COMMON:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Card_Random");
                        break;
                    case TG_CardType.SQUAD:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Squad_Random");
                        break;
                    case TG_CardType.SPELL:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Spell_Random");
                        break;
                    case TG_CardType.UTILITY:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Utility_Random");
                        break;
                    default:
                        break;
                }
                rewardButton.UpdateRewardText(cardName);
            }));
        CurrentSpawnedButtonIndex++;
    }

    /// <summary>
    /// Mirrors AddRandomCardLevelup, using the "Choose" translation keys.
    /// </summary>
    public void AddChosenCardLevelup(TG_CardType cardType, Action buttonAction)
    {
        string cardName = "";
        switch (cardType)
        {
            case TG_CardType.COMMON:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Card_Choose");
                break;
            case TG_CardType.SQUAD:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Squad_Choose");
                break;
            case TG_CardType.SPELL:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Spell_Choose");
                break;
            case TG_CardType.UTILITY:
                cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Utility_Choose");
                break;
            default:
                break;
        }
        var rewardButton = GetRewardButton(CurrentSpawnedButtonIndex);
        rewardButtonList[CurrentSpawnedButtonIndex].AssignDataToButton(title: cardName, levelUpIcon, 0, buttonAction,
            forcedReward: new Action(() =>
            {
                var cardName = "";
                switch (cardType)
                {
                    case TG_CardType.COMMON:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Card_Choose");
                        break;
                    case TG_CardType.SQUAD:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Squad_Choose");
                        break;
                    case TG_CardType.SPELL:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Spell_Choose");
                        break;
                    case TG_CardType.UTILITY:
                        cardName = TG_Localizer.GetTranslation("Event Tags/UPGRADE_Utility_Choose");
                        break;
                    default:
                        break;
                }
                rewardButton.UpdateRewardText(cardName);
            }));
        CurrentSpawnedButtonIndex++;
    }

    #endregion

    /// <summary>
    /// Reuses the pooled button at buttonIndex when one exists and re-activates it. Otherwise it
    /// instantiates a new button under the container, initialises it and appends it. The button's
    /// soul value is reset to zero before the caller assigns new data.
    /// </summary>
    public TG_RewardButton GetRewardButton(int buttonIndex)
    {
        if (rewardButtonList.Count > buttonIndex)
        {
            rewardButtonList[buttonIndex].gameObject.SetActive(true);
        }
        else
        {
            var rewardButton = Instantiate(rewardButtonPrefab, rewardButtonContainer)
                .GetComponent<TG_RewardButton>();
            rewardButton.Init();
            rewardButtonList.Add(rewardButton);
        }
        rewardButtonList[buttonIndex].potentialSoulRewards = 0;
        // The lambda captures buttonIndex, so each button reports its own slot to
        // OnClickRewardButton.
        rewardButtonList[buttonIndex]._buttonClickAction = new Action(() => OnClickRewardButton(buttonIndex));
        return rewardButtonList[buttonIndex];
    }
    
    /// <summary>
    /// Hides the picked button, which removes it from soul totals and forced checks, and counts the
    /// pick.
    /// </summary>
    public void OnClickRewardButton(int buttonIndex)
    {
        rewardButtonList[buttonIndex].gameObject.SetActive(false);
        m_PickedRewards++;
    }

    /// <summary>
    /// The convert button text is refreshed first, so it reflects the picks made so far.
    /// </summary>
    public void CheckRemainingOptions()
    {
        convertSoulButton.UpdateButtonText(GetPotentialSoulRewardAmount());

        // Get forced reward if exist
        for (int i = 0; i < rewardButtonList.Count; i++)
        {
            // Only the first visible forced reward in list order runs. The method then returns,
            // leaving the rest to a later call.
            if (rewardButtonList[i].gameObject.activeSelf && rewardButtonList[i].forcedDraft)
            {
                RunButtonInListByIndex(i);
                return;
            }
        }
        
        // With no forced reward left, the panel closes only when every spawned reward has been
        // picked. For example, three spawned and three picked closes it, while two picked keeps it
        // open.
        if (m_PickedRewards == CurrentSpawnedButtonIndex)
        {
            SkipReward();
        }
    }


    #region Souls Conversion

    /// <summary>
    /// Preview mode: each visible reward shows its soul value while the pointer is over the convert
    /// button.
    /// </summary>
    private void OnHoverConvertToSoulsButton()
    {
        foreach (var rewardButton in rewardButtonList)
        {
            if (rewardButton.gameObject.activeSelf)
            {
                rewardButton.ShowPotentialSoulReward();
            }
        }
    }
    
    private void OnExitConvertToSoulsButton()
    {
        foreach (var rewardButton in rewardButtonList)
        {
            if (rewardButton.gameObject.activeSelf)
            {
                rewardButton.ShowNormalReward();
            }
        }
    }

    /// <summary>
    /// Skipping only happens from the confirmation's button action, not on the click itself.
    /// </summary>
    private void PrepareToConvert()
    {
        TG_ConfirmationUI.Instance.SetVisibility(true);
        TG_ConfirmationUI.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
        TG_ConfirmationUI.Instance.AssignButtonsAction(() =>
        {
            SkipReward();
        });
    }

    private void SkipReward()
    {
        // Clearing the callback after running it keeps it from firing twice if SkipReward is
        // reached again.
        if (_actionAfterTakingReward != null)
        {
            _actionAfterTakingReward();
            _actionAfterTakingReward = null;
        }

        // The total must be read before the loop below hides the buttons, because
        // GetPotentialSoulRewardAmount counts only active ones.
        int totalSouls = GetPotentialSoulRewardAmount();
        
        foreach (TG_RewardButton rewardButton in rewardButtonList)
        {
            if (rewardButton.gameObject.activeSelf)
            {
                rewardButton.gameObject.SetActive(false);
                // Dropping the click action detaches the hidden buttons from OnClickRewardButton
                // until GetRewardButton assigns a new one.
                rewardButton._buttonClickAction = null;
            }
        }

        // Souls are only added when something is left to convert. Picked rewards and zero-value
        // rewards add nothing.
        if (totalSouls > 0)
        {
            TG_WorldMap.Instance.AddSoulsFlat(totalSouls);
        }
        gameObject.SetActive(false);
    }

    #endregion
}
