/*
 * Fills a new TG_GameData for the chosen commander: starting health and souls from the commander
 * database, then the starter deck, the starter relics and the opening event passage. Card seeds
 * come from UnityEngine.Random seeded with the game data's randomSeed. The previous global random
 * state is saved first and restored at the end, so the rest of the game's random sequence is
 * unaffected.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using System;

[CreateAssetMenu(fileName = "TG_SO_InitiateGameDataManager", menuName = "Data/InitiateGameDataManager", order = 0)]
public class TG_SO_InitiateGameDataManager : ScriptableObject
{
    //Identifier
    [SerializeField] private TG_SO_CommanderDatabase m_CommanderDatabase;

    [SerializeField] private string startingEventPassage_Tutorial = "";
    [SerializeField] private string startingEventPassage_NoTutorial = "";
    [SerializeField] private TG_SO_DeckData starterDeckSODefault;
    [SerializeField] private List<TG_SO_RelicData> starterRelicDefault = new List<TG_SO_RelicData>();

    public void Init(TG_GameData newGameData, string commanderID, TG_SO_DeckData starterDeck = null, List<TG_SO_RelicData> starterRelicList = null)
    {
        //init GameData used for Evaluation
        newGameData.CommanderID = commanderID;
        // The commander is looked up by the ID that was just written, so health and souls come
        // from that commander's data.
        TG_SO_CommanderData _commanderData = m_CommanderDatabase.GetCommanderByID(newGameData.CommanderID);
        // Current health and max health both start at the commander's StartingHealth.
        newGameData.Health = newGameData.MaxHealth = _commanderData.StartingHealth;
        newGameData.Souls = _commanderData.StartingSouls;

        //keep the global random state and seed it from the game data
        UnityEngine.Random.State _previousRandomState = UnityEngine.Random.state;
        // Seeding from randomSeed makes the same seed with the same starter list give every card
        // the same value again.
        UnityEngine.Random.InitState(newGameData.randomSeed);

        //get starter deck
        List<TG_SO_CardData> _starterCardList;
        if (starterDeck != null)
        {
            _starterCardList = starterDeck.CardDataList;
        }
        else
        {
            _starterCardList = starterDeckSODefault.CardDataList;
        }

        foreach (TG_SO_CardData cardData in _starterCardList)
        {
            //random card seed
            int r = UnityEngine.Random.Range(0, 1000);

            // The types are compared exactly, so a card whose runtime type is a subclass of these
            // types, or any other type, matches no branch and is not added.
            if (cardData.GetType() == typeof(TG_SO_SquadData))
            {
                newGameData.AddSquad((TG_SO_SquadData)cardData, r);
            }
            else if (cardData.GetType() == typeof(TG_SO_SpellData))
            {
                newGameData.AddSpell((TG_SO_SpellData)cardData, r);
            }
            else if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                newGameData.AddUtility((TG_SO_UtilityCardData)cardData, r);
            }
        }
        //get starter relic
        if (starterRelicList != null)
        {
            foreach (TG_SO_RelicData relicData in starterRelicList)
            {
                newGameData.AddRelic(relicData);
            }
            // Only a passed-in list sets ChosenStartingRelicID, taken from its first relic; the
            // default relic path leaves it unchanged.
            newGameData.ChosenStartingRelicID = starterRelicList[0].RelicID;
        }
        else
        {
            foreach (TG_SO_RelicData relicData in starterRelicDefault)
            {
                newGameData.AddRelic(relicData);
            }
        }

        if (newGameData.ShowTutorial)
        {
            newGameData.StartingEventPassage = startingEventPassage_Tutorial;
        }
        else
        {
            newGameData.StartingEventPassage = startingEventPassage_NoTutorial;
        }

        UnityEngine.Random.state = _previousRandomState;
    }

    /// <summary>
    /// Serializable pair of a spell asset and a count, which defaults to 0.
    /// </summary>
    [Serializable]
    public class SpellGroup
    {
        public TG_SO_SpellData spellData;
        public int spellAmount = 0;
    }
}
