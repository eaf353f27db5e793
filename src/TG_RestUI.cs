/*
 * Runs the rest screen: StartResting opens it and counts the visit in save data, and each choice
 * button applies its effect through the world map singleton and then starts a campfire event.
 * Start adds only the click sound to the five buttons, while Init adds the choice handlers, so
 * both must run for a choice to work. Each choice picks its event ID from the event database by
 * campfire type, reseeding UnityEngine.Random with the current node's seed so the pick depends on
 * the node, then restoring the previous random state.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TG_RestUI : MonoBehaviour
{
    [Header("Navigation Buttons")]
    public Button restButton;
    public Button upgradeButton;
    public Button scavengeButton;
    public Button gainSoulsButton;
    public Button destroyCardButton;

    void Start()
    {
        restButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        upgradeButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        scavengeButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        gainSoulsButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        destroyCardButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
    }

    public void Init()
    {
        // Each call adds another set of listeners, so calling Init twice makes one click run its
        // handler twice.
        restButton.onClick.AddListener(OnRestClicked);
        upgradeButton.onClick.AddListener(OnUpgradeClicked);
        scavengeButton.onClick.AddListener(OnScavengeClicked);
        gainSoulsButton.onClick.AddListener(OnGainSoulsClicked);
        destroyCardButton.onClick.AddListener(OnDestroyCardClicked);
    }

    public void StartResting()
    {
        gameObject.SetActive(true);
        // Incremented every time the screen opens, before any choice is made.
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.RestAmount_Count += 1;
        EnableAllButtons();
    }

    public void FinishResting()
    {
        MyTools_GenericSingleton<TG_WorldMap>.Instance.FinishResting();
        gameObject.SetActive(false);
    }

    public void EnableAllButtons()
    {
        restButton.interactable = true;
        upgradeButton.interactable = true;
        scavengeButton.interactable = true;
        gainSoulsButton.interactable = true;
    }

    public void DisableAllButtons()
    {
        restButton.interactable = false;
        upgradeButton.interactable = false;
        scavengeButton.interactable = false;
        gainSoulsButton.interactable = false;
    }

    public void OnRestClicked()
    {
        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthRatio(true, 20);

        //Select a random Event based on its tags. Don't forget to initstate to align with the WorldMap's seed

        FinishResting();
        // FinishResting has already run and hidden the screen; the node seed is read afterwards
        // from currentNode. The current random state is saved so the seeded pick does not disturb
        // other random sequences.
        var temporaryState = UnityEngine.Random.state;
        UnityEngine.Random.InitState(MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.ReturnRandomSeed(0, 0));

        List<string> restScene = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.REST));
        // Range with int bounds excludes the maximum, so 3 passages give an index of 0, 1 or 2; an
        // empty list gives 0 and the indexer below throws.
        int chosenEvent = UnityEngine.Random.Range(0, restScene.Count);
        // Restored right after the single roll so only this pick uses the node seed.
        UnityEngine.Random.state = temporaryState;

        string campfireRestEventID = restScene[chosenEvent];
        MyTools_GenericSingleton<TG_WorldMap>.Instance.StartRestEvent(campfireRestEventID);
    }

    public void OnGainSoulsClicked()
    {
        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsFlatRandom(100, 200, false, false);

        //Select a random Event based on its tags. Don't forget to initstate to align with the WorldMap's seed
        FinishResting();
        // Same seeding as the rest choice, with the same seed arguments, but drawing from GATHER
        // passages.
        var temporaryState = UnityEngine.Random.state;
        UnityEngine.Random.InitState(MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.ReturnRandomSeed(0, 0));

        List<string> restScene = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.GATHER));
        int chosenEvent = UnityEngine.Random.Range(0, restScene.Count);

        UnityEngine.Random.state = temporaryState;
        string campfireRestEventID = restScene[chosenEvent];
        MyTools_GenericSingleton<TG_WorldMap>.Instance.StartRestEvent(campfireRestEventID);
    }

    public void OnUpgradeClicked()
    {
        // The screen stays open until the world map invokes the callback; only then is it hidden
        // and the follow-up event chosen. FinishResting is not called on this path.
        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpChosenCard(false, false, TG_CardType.ALL, () => {
            gameObject.SetActive(false);
            ShowUpgradeEventFromCardType();
        });
    }
    
    public void ShowUpgradeEventFromCardType()
    {
        var temporaryState = UnityEngine.Random.state;
        UnityEngine.Random.InitState(MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.ReturnRandomSeed(0, 0));

        string campfireRestEventID = "";

        // Exact type comparison: only an object whose runtime type is TG_SO_SquadData takes TRAIN
        // passages, and any other type, subclasses included, takes STUDY. The card must already be
        // set by the upgrade flow or GetType throws on null.
        if(MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.upgradePanel.recentlyUpgradedCard.GetType() == typeof(TG_SO_SquadData))
        {
            List<string> restScene = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.TRAIN));
            int chosenEvent = UnityEngine.Random.Range(0, restScene.Count);
            campfireRestEventID = restScene[chosenEvent];
        }
        else
        {
            List<string> restScene = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.STUDY));
            int chosenEvent = UnityEngine.Random.Range(0, restScene.Count);
            campfireRestEventID = restScene[chosenEvent];
        }
        
        // Restored after either branch's roll, before the event starts.
        UnityEngine.Random.state = temporaryState;
        MyTools_GenericSingleton<TG_WorldMap>.Instance.StartRestEvent(campfireRestEventID);
    }

    public void OnScavengeClicked()
    {
        //Select a random Event based on its tags. Don't forget to initstate to align with the WorldMap's seed
        var temporaryState = UnityEngine.Random.state;
        UnityEngine.Random.InitState(MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.ReturnRandomSeed(0, 0));

        List<string> restScene = new List<string>(MyTools_GenericSingleton<TG_WorldMap>.Instance.eventDatabase.GetCampfireEventPassagesIDForCampEventType(TG_SO_EventDatabase.CampfireEventType.SCAVENGE));
        // The event is picked and the random state restored before the relic reward runs, so the
        // relic roll draws from the restored sequence rather than the node seed.
        int chosenEvent = UnityEngine.Random.Range(0, restScene.Count);

        UnityEngine.Random.state = temporaryState;
        string campfireRestEventID = restScene[chosenEvent];

        MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomRelicByTierRewards(TG_EventPersistents.EVENTTYPE.NONE, false, true, 0, false, () =>
        {
            gameObject.SetActive(false);
            MyTools_GenericSingleton<TG_WorldMap>.Instance.StartRestEvent(campfireRestEventID);
        });
    }

    public void OnDestroyCardClicked()
    {
        // FinishResting is passed as the completion callback, so the screen closes after the
        // discard without starting a campfire event.
        MyTools_GenericSingleton<TG_WorldMap>.Instance.DiscardChosenCard(false, FinishResting);
    }
}
