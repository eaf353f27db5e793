using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class TG_DraftingUI : MonoBehaviour
{
    #region VARIABLES
    public enum DraftingState
    {
        PICK,
        REPLACE,
        UPGRADE
    }
    [Header("Database Ref")]
    [SerializeField] TG_SO_SquadDatabase squadDatabase;

    [Header("UI Ref")]
    [SerializeField] TG_InfoPanel infoPanel;
    [SerializeField] GameObject squadInventoryCardPrefab;
    [SerializeField] GameObject spellInventoryCardPrefab;
    [SerializeField] GameObject utilityInventoryCardPrefab;
    [SerializeField] GameObject relicInventoryCardPrefab;
    [SerializeField] RectTransform cardHolderRectTransform;
    [SerializeField] Text titleText;
    [SerializeField] TG_ConvertToSoulsButton convertToSoulsButton;
    public Canvas canvasMain;

    [Space(10)]

    [Header("Card List")]
    [SerializeField, ReadOnly] List<TG_SquadInventoryButton> squadDraftingCardUiList = new List<TG_SquadInventoryButton>();
    [SerializeField, ReadOnly] List<TG_SpellInventoryButton> spellDraftingCardUiList = new List<TG_SpellInventoryButton>();
    [SerializeField, ReadOnly] List<TG_UtilityInventoryButton> utilityDraftingCardUiList = new List<TG_UtilityInventoryButton>();
    [SerializeField, ReadOnly] List<TG_RelicInventoryButton> relicDraftingCardUiList = new List<TG_RelicInventoryButton>();
    [SerializeField, ReadOnly] List<TG_ItemInventoryButton> draftingCardUiList = new List<TG_ItemInventoryButton>();

    [Header("State")]
    public DraftingState draftingState;
    [Header("Temps")]
    string newDraftedSquadID;
    string newDraftedSpellID;
    string newDraftedUtilityID;
    string newDraftedRelicID;
    TG_SO_CardData chosenCardData;

    [Header("Vfx")]
    [SerializeField] TG_CardDraftingVfx m_CardDraftingVfx;

    [Header("Others")]
    [SerializeField] TG_SO_RelicPersistents m_PlayerRelicPersistents;

    int currentRandomSeed = -1;

    public Action AfterDraftingAction;
    int potentialSoulReward = 0;

    [SerializeField] bool forceDraft;
    #endregion

    void Start ()
    {
        convertToSoulsButton.mouseClickAction = PrepareToConvert;
    }

    #region DRAFTING 
    public void SetRandomSeed(int randomSeed)
    {
        currentRandomSeed = randomSeed;
    }

    public void SetSoulRewardIfSkipped (int soulReward)
    {
        potentialSoulReward = soulReward;
        convertToSoulsButton.UpdateButtonText(soulReward);
    }
    public void ResetSoulRewardIfSkipped()
    {
        potentialSoulReward = 0;
    }

    public void AssignAfterDraftingAction(Action action)
    {
        AfterDraftingAction = action;
    }

    public void ExecuteAfterDraftingAction()
    {
        if (AfterDraftingAction != null)
        {
            AfterDraftingAction();
            AfterDraftingAction = null;
        }
    }

    public void AddSquad(TG_SO_SquadData squadData, int randomSeed)
    {
        newDraftedSquadID = squadData.CardID;
        if(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetDeckCardAmount() < MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_DECK)
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSquad(squadData, randomSeed);
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSquadToDrafted(squadData);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDrafting();
        }
        else
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSquad(squadData, randomSeed);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.StartSquadDiscard();
        }    
    }

    public void AddSpell(TG_SO_SpellData spellData, int randomSeed)
    {
        newDraftedSpellID = spellData.CardID;
        if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetDeckCardAmount() < MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_DECK)
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSpell(spellData, randomSeed);
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSpellToDrafted(spellData);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDrafting();
        }
        else
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSpell(spellData, randomSeed);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.StartSpellDiscard();
        }
    }

    public void AddUtility(TG_SO_UtilityCardData utilityData, int randomSeed)
    {
        newDraftedUtilityID = utilityData.CardID;
        if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetDeckCardAmount() < MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_DECK)
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddUtility(utilityData, randomSeed);
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddUtilityToDrafted(utilityData);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDrafting();
        }
        else
        {
            MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddUtility(utilityData, randomSeed);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.StartUtilityDiscard();
            
        }
    }

    public void AddRelic(TG_SO_RelicData relicData)
    {
        newDraftedRelicID = relicData.RelicID;
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddRelic(relicData);
        MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDrafting();

        m_PlayerRelicPersistents.AddRelic(relicData, false);
    }

    public void OnDraftingInfoButtonClicked (int cardIndex, TG_SO_CardData cardToAdd)
    {
        switch (draftingState)
        {
            case DraftingState.PICK:

                if (cardToAdd.GetType() == typeof(TG_SO_SquadData))
                {
                    chosenCardData = cardToAdd;
                    ShowSquadInfo(cardIndex, (TG_SO_SquadData)cardToAdd);
                }
                if (cardToAdd.GetType() == typeof(TG_SO_SpellData))
                {
                    chosenCardData = cardToAdd;
                    ShowSpellInfo((TG_SO_SpellData)cardToAdd);
                }
                if (cardToAdd.GetType() == typeof(TG_SO_UtilityCardData))
                {
                    chosenCardData = cardToAdd;
                    ShowUtilityInfo((TG_SO_UtilityCardData)cardToAdd);
                }
                break;

            case DraftingState.REPLACE:
                break;
        }
    }

    void ShowSquadInfo (int cardIndex, TG_SO_SquadData squadData)
    {
        _ = squadDraftingCardUiList[cardIndex];
        Action primaryAction = () =>
        {
            GetChosenItem();
            m_CardDraftingVfx.PlayDraftCardVfx(Vector3.zero, new Vector3(2f, 2f, 2f), Vector3.zero, 1f);
        };

        infoPanel.ShowBaseSquadInfo(squadData, false, true, primaryAction);
        infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/draft"));
    }

    void ShowSpellInfo(TG_SO_SpellData spellData)
    {
        Action primaryAction = () =>
        {
            GetChosenItem();
            m_CardDraftingVfx.PlayDraftCardVfx(Vector3.zero, new Vector3(2f, 2f, 2f), Vector3.zero, 1f);
        };

        infoPanel.ShowBaseSpellInfo(spellData, false, true, primaryAction);
        infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/draft"));
    }

    void ShowUtilityInfo(TG_SO_UtilityCardData utilityCardata)
    {
        Action primaryAction = () =>
        {
            GetChosenItem();
            m_CardDraftingVfx.PlayDraftCardVfx(Vector3.zero, new Vector3(2f, 2f, 2f), Vector3.zero, 1f);
        };

        infoPanel.ShowBaseUtilityInfo(utilityCardata, false, true, primaryAction);
        infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/draft"));
    }

    

    void GetChosenItem ()
    {
        UnityEngine.Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentRandomSeed);
        int oriSeed = UnityEngine.Random.Range(0, 1000);
        UnityEngine.Random.state = state;

        infoPanel.HideAllInfoPanel();
        if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
        {
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.SendDraftAnalysis(chosenCardData);
        }
        if (chosenCardData.GetType() == typeof(TG_SO_SquadData))
        {
            AddSquad((TG_SO_SquadData)chosenCardData, oriSeed);
        }
        if (chosenCardData.GetType() == typeof(TG_SO_SpellData))
        {
            AddSpell((TG_SO_SpellData)chosenCardData, oriSeed);
        }
        if (chosenCardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            AddUtility((TG_SO_UtilityCardData)chosenCardData, oriSeed);
        }
    }

    void PrepareToConvert ()
    {
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(SkipButtonDown, true);

    }

    void SkipButtonDown ()
    {
        if (potentialSoulReward > 0)
        {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsFlat(potentialSoulReward, false);
        }
        MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishDrafting();
    }
    #endregion

    #region SPAWNING AND CLEARING CARDS
    public void StartCardDrafting (List<TG_SO_CardData> cardDataList)
    {
        TG_ChromaManagerWorldMap _chroma = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerWorldMap;

        if (_chroma != null)
        {
            _chroma.DraftingChroma();
        }

        draftingState = DraftingState.PICK;
        SpawnCards(cardDataList);

        if (forceDraft)
        {
            convertToSoulsButton.gameObject.SetActive(false);
        }
        else
        {
            convertToSoulsButton.gameObject.SetActive(true);
        }
    }

    public void StartRelicDrafting(List<TG_SO_RelicData> relicDataList)
    {
        TG_ChromaManagerWorldMap _chroma = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerWorldMap;

        if (_chroma != null)
        {
            _chroma.DraftingChroma();
        }

        draftingState = DraftingState.PICK;
        SpawnRelic(relicDataList);

        if (forceDraft)
        {
            convertToSoulsButton.gameObject.SetActive(false);
        }
        else
        {
            convertToSoulsButton.gameObject.SetActive(true);
        }
    }

    public void SpawnRelic (List<TG_SO_RelicData> draftRelicDataList)
    {
        StartCoroutine(DoSpawnRelic(draftRelicDataList));
    }

    IEnumerator DoSpawnRelic(List<TG_SO_RelicData> draftRelicDataList)
    {
        yield return new WaitForSeconds(0.3f);
        int totalRelic = draftRelicDataList.Count;
        cardHolderRectTransform.gameObject.SetActive(true);
        
        int relicDraftCount = 0;
        for (int i = 0; i < totalRelic; i++)
        {
            int _currentRelicDraftCount = relicDraftCount;
            TG_SO_RelicData relicData = draftRelicDataList[_currentRelicDraftCount];
            TG_RelicInventoryButton relicDraftButton;
            if (relicDraftingCardUiList.Count <= _currentRelicDraftCount)
            {
                GameObject newButton = Instantiate(relicInventoryCardPrefab, cardHolderRectTransform, false);
                relicDraftButton = newButton.GetComponent<TG_RelicInventoryButton>();
                relicDraftingCardUiList.Add(relicDraftButton);
            }
            else
            {
                relicDraftingCardUiList[_currentRelicDraftCount].gameObject.SetActive(true);
                relicDraftButton = relicDraftingCardUiList[_currentRelicDraftCount];
            }

            relicDraftButton.SetIndex(_currentRelicDraftCount);
            relicDraftButton._mouseClickAction = (int a, TG_SO_RelicData b)=>
            {
                AddRelic(relicData);
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
            };
            relicDraftButton._mouseEnterAction = (int a, TG_SO_RelicData b) =>
            {
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipRelic(relicData);
            };
            relicDraftButton._mouseExitAction = () =>
            {
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
            };
            relicDraftButton.Init(relicData);
            relicDraftButton.UpdateButtonWithAssignedData();

            draftingCardUiList.Add(relicDraftingCardUiList[_currentRelicDraftCount]);
            relicDraftCount++;
        }
    }
    public void SpawnCards(List<TG_SO_CardData> draftTempDataList)
    {
        StartCoroutine(DoSpawnCards(draftTempDataList));
    }

    IEnumerator DoSpawnCards(List<TG_SO_CardData> draftTempDataList)
    {
        GameObject newButton;
        int j = 0;

        yield return new WaitForSeconds(0.3f);
        int totalDraft = draftTempDataList.Count;
        cardHolderRectTransform.gameObject.SetActive(true);

        int squadDraftCount = 0;
        int spellDraftCount = 0;
        int utilityDraftCount = 0;
        for (j = 0; j < totalDraft; j++)
        {
            if (draftTempDataList[j].GetType() == typeof(TG_SO_SquadData))
            {
                TG_SO_SquadData squadData = (TG_SO_SquadData)draftTempDataList[j];

                int squadDraftIndex;
                TG_SquadInventoryButton squadDraftButton;
                squadDraftIndex = squadDraftCount;
                if (squadDraftingCardUiList.Count <= squadDraftIndex)
                {
                    newButton = Instantiate(squadInventoryCardPrefab, cardHolderRectTransform, false);
                    squadDraftButton = newButton.GetComponent<TG_SquadInventoryButton>();
                    squadDraftingCardUiList.Add(squadDraftButton);
                }
                else
                {
                    squadDraftingCardUiList[squadDraftIndex].gameObject.SetActive(true);
                    squadDraftButton = squadDraftingCardUiList[squadDraftIndex];
                }
                
                if (squadData.CardName != null)
                {
                    TG_UnitModelViewer freeModelViewer = MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer();
                    squadDraftButton.Init(squadData,null, freeModelViewer);
                    squadDraftButton.UpdateButtonWithAssignedData();
                }
                squadDraftButton.SetIndex(squadDraftIndex);
                squadDraftButton._mouseEnterAction = (int a , TG_SO_SquadData b) => 
                {
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData);
                };
                squadDraftButton._mouseExitAction = () => 
                {
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                };
                squadDraftButton._mouseClickAction = (int a, TG_SO_SquadData b) =>
                {
                    chosenCardData = squadData;
                    GetChosenItem();
                    m_CardDraftingVfx.PlayDraftCardVfx(squadDraftButton.transform.position, Vector3.one, Vector3.zero, 1f);
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                };
                squadDraftButton.ShowInfoButton(()=> OnDraftingInfoButtonClicked(squadDraftIndex, squadData));
                draftingCardUiList.Add(squadDraftingCardUiList[squadDraftIndex]);
                squadDraftCount++;
            }
            else if (draftTempDataList[j].GetType() == typeof(TG_SO_SpellData))
            {
                TG_SO_SpellData spellData = (TG_SO_SpellData)draftTempDataList[j];

                int spellDraftIndex;
                TG_SpellInventoryButton spellDraftButton;
                spellDraftIndex = spellDraftCount;
                if (spellDraftingCardUiList.Count <= spellDraftIndex)
                {
                    newButton = Instantiate(spellInventoryCardPrefab, cardHolderRectTransform, false);
                    spellDraftButton = newButton.GetComponent<TG_SpellInventoryButton>();
                    spellDraftingCardUiList.Add(spellDraftButton);
                }
                else
                {
                    spellDraftingCardUiList[spellDraftIndex].gameObject.SetActive(true);
                    spellDraftButton = spellDraftingCardUiList[spellDraftIndex];
                }

                spellDraftButton.SetIndex(spellDraftIndex);
                spellDraftButton._mouseEnterAction = (int a, TG_SO_SpellData b) =>
                {
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData);
                };
                spellDraftButton._mouseExitAction = () =>
                {
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                };
                spellDraftButton._mouseClickAction = (int a, TG_SO_SpellData b) =>
                {
                    chosenCardData = spellData;
                    GetChosenItem();
                    m_CardDraftingVfx.PlayDraftCardVfx(spellDraftButton.transform.position, Vector3.one, Vector3.zero, 1f);
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                };
                spellDraftButton.ShowInfoButton(() => OnDraftingInfoButtonClicked(spellDraftIndex, spellData));
                spellDraftButton.Init(spellData);
                spellDraftButton.UpdateButtonWithAssignedData();
                draftingCardUiList.Add(spellDraftingCardUiList[spellDraftIndex]);
                spellDraftCount++;
            }
            else if (draftTempDataList[j].GetType() == typeof(TG_SO_UtilityCardData))
            {
                TG_SO_UtilityCardData utilityCardData = (TG_SO_UtilityCardData)draftTempDataList[j];

                int utilityDraftIndex;
                TG_UtilityInventoryButton utilityDraftButton;

                utilityDraftIndex = utilityDraftCount;
                if (utilityDraftingCardUiList.Count <= utilityDraftIndex)
                {
                    newButton = Instantiate(utilityInventoryCardPrefab, cardHolderRectTransform, false);
                    utilityDraftButton = newButton.GetComponent<TG_UtilityInventoryButton>();
                    utilityDraftingCardUiList.Add(utilityDraftButton);
                }
                else
                {
                    utilityDraftingCardUiList[utilityDraftIndex].gameObject.SetActive(true);
                    utilityDraftButton = utilityDraftingCardUiList[utilityDraftIndex];
                }

                utilityDraftButton.SetIndex(utilityDraftIndex);
                utilityDraftButton._mouseEnterAction = (int a, TG_SO_UtilityCardData b) =>
                {
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipUtility(utilityCardData);
                };
                utilityDraftButton._mouseExitAction = () =>
                {
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                };
                utilityDraftButton._mouseClickAction = (int a, TG_SO_UtilityCardData b) =>
                {
                    chosenCardData = utilityCardData;
                    GetChosenItem();
                    m_CardDraftingVfx.PlayDraftCardVfx(utilityDraftButton.transform.position, Vector3.one, Vector3.zero, 1f);
                    MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                };
                utilityDraftButton.ShowInfoButton(() => OnDraftingInfoButtonClicked(utilityDraftIndex, utilityCardData));
                utilityDraftButton.Init(utilityCardData);
                utilityDraftButton.UpdateButtonWithAssignedData();
                draftingCardUiList.Add(utilityDraftingCardUiList[utilityDraftIndex]);
                utilityDraftCount++;
            }
        }

        for (j = 0; j < squadDraftCount; j++)
        {
            if (squadDraftingCardUiList[j].gameObject.activeSelf)
            {
                squadDraftingCardUiList[j].GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        for (j = squadDraftCount; j < squadDraftingCardUiList.Count; j++)
        {
            squadDraftingCardUiList[j].gameObject.SetActive(false);
        }

        for (j = 0; j < spellDraftCount; j++)
        {
            if (spellDraftingCardUiList[j].gameObject.activeSelf)
            {
                spellDraftingCardUiList[j].GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        for (j = spellDraftCount; j < spellDraftingCardUiList.Count; j++)
        {
            spellDraftingCardUiList[j].gameObject.SetActive(false);
        }

        for (j = 0; j < utilityDraftCount; j++)
        {
            if (utilityDraftingCardUiList[j].gameObject.activeSelf)
            {
                utilityDraftingCardUiList[j].GetComponent<RectTransform>().localScale = Vector3.one;
            }
        }
        for (j = utilityDraftCount; j < utilityDraftingCardUiList.Count; j++)
        {
            utilityDraftingCardUiList[j].gameObject.SetActive(false);
        }

        yield return new WaitForSeconds(0.2f);
        StartCoroutine(OpenAllCards());
    }

    public void ClearCards()
    {
        foreach (TG_SquadInventoryButton squadButton in squadDraftingCardUiList)
        {
            squadButton.gameObject.SetActive(false);
        }

        foreach (TG_SpellInventoryButton spellButton in spellDraftingCardUiList)
        {
            spellButton.gameObject.SetActive(false);
        }

        foreach (TG_UtilityInventoryButton utilityButton in utilityDraftingCardUiList)
        {
            utilityButton.gameObject.SetActive(false);
        }

        foreach(TG_RelicInventoryButton relicButton in relicDraftingCardUiList)
        {
            relicButton.gameObject.SetActive(false);
        }

        draftingCardUiList.Clear();
    }

    IEnumerator OpenAllCards()
    {
        int i;
        for (i = 0; i < squadDraftingCardUiList.Count; i++)
        {
            if (squadDraftingCardUiList[i].isActiveAndEnabled)
            {
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
    #endregion

    public void ShowDraftingUI (bool forced)
    {
        forceDraft = forced;
        gameObject.SetActive(true);
        
    }

    public void HideDraftingUI ()
    {
        gameObject.SetActive(false);
        MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.HideAllUnitModelViewer();
    }   
}
