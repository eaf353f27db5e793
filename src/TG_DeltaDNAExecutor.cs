/*
 * Builds and sends DeltaDNA analytics events, taking every event and parameter name from the
 * serialized string key fields so they can be set in the inspector. InitDeltaDNA sets debug mode
 * and the client version on the DDNA singleton before starting the SDK, and destroys this game
 * object if that throws. Each Send method fills a GameEvent from the passed analytics object plus
 * Application.version, records it and asks the SDK to upload at once. Any exception in a send is
 * only logged and is not rethrown.
 */
using DeltaDNA;
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// This is for raw working of deltaDNA SDK
/// </summary>

public class TG_DeltaDNAExecutor : MonoBehaviour
{

    #region variable keys


    //EVENT KEY
    [Header("Analytic Event Keys")]
    public string gameSession_Key;
    /// <summary>
    /// Event names, one each for the game session, battle session and drafted card events. The
    /// upgrade session event name is declared further down.
    /// </summary>
    public string battleSession_Key;
    public string draftedCard_Key;

    //GAME SESSION
    [Header("Game Session Keys")]
    public string gameSessionPlaytime_Key;
    public string battleCount_Key;
    public string restCount_Key;
    public string gameResult_Key;
    public string upgradesCount_Key;
    public string chosenRelicIDStart_Key;

    //BATTLE SESSION
    [Header("Battle Session Keys")]
    public string battleResult_Key;
    public string cardType_Squad_Key;
    public string cardType_Spell_Key;
    public string cardType_Utility_Key;
    public string cardsPlayedAmount_Key;
    public string startingHealth_Key;
    public string remainingHealth_Key;
    public string battleSessionPlaytime_Key;
    public string villageConqueredCount_Key;
    public string pauseAmount_Key;
    public string cameraTurnAmount_Key;
    public string deckShuffleAmount_Key;
    public string laneSwitchAmount_Key;
    //CONFIGURATION
    public string gameVersion_Key;
    //STAGE CONTEXT
    public string battleID_Key;
    /// <summary>
    /// Stage context keys, sent only with the battle session event.
    /// </summary>
    public string armyID_Key;
    public string mapName_Key;
    public string spawnPatternID_Key;

    //UPGRADE SESSION
    [Header("Upgrade Session Keys")]
    public string upgradeSession_Key;
    public string upgradeSessionTime_Key;

    //CARD TYPE
    [Header("Card Type Keys")]
    public string cardType_Key;

    #endregion

    public void InitDeltaDNA(bool debugAnalytics)
    {
        try
        {
            // Settings are applied before StartSDK so they are already in place when the SDK
            // starts.
            Singleton<DDNA>.Instance.Settings.DebugMode = debugAnalytics;
            Singleton<DDNA>.Instance.ClientVersion = Application.version;
            Singleton<DDNA>.Instance.StartSDK();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            // On any failure only the message is logged, and the whole game object holding this
            // executor is destroyed.
            Destroy(gameObject);
        }
    }

    //---------------------


    public void SendDraftAnalysis(TG_SO_CardData pickedCardData)
    {
        try
        {
            string cardType = "";
           
            // The comparison is on the exact type, so any other type, including a subclass of
            // these three, sends an empty string as the card type.
            if (pickedCardData.GetType() == typeof(TG_SO_SquadData))
            {
                cardType = "SQUAD";
            }
            else if (pickedCardData.GetType() == typeof(TG_SO_SpellData))
            {
                cardType = "SPELL";
            }
            else if (pickedCardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                cardType = "UTILITY";
            }

            // Single-parameter event. A null pickedCardData throws at GetType, and the exception
            // is caught and logged.
            GameEvent draftedCard = new GameEvent(draftedCard_Key)
                    .AddParam(cardType_Key, cardType);

            DDNA.Instance.RecordEvent(draftedCard);
            // Upload is requested right after each recorded event instead of being left for a
            // later batch.
            DDNA.Instance.Upload();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    //---------------------

    public void SendUpgradeSessionAnalytics(TG_DeltaDNAManager.UpgradeSessionAnalytics upgradeSessionAnalytics)
    {

        try
        {
            // Only the elapsed upgrade time and the client version are sent.
            GameEvent upgradeSessiondelta = new GameEvent(upgradeSession_Key)
                    .AddParam(upgradeSessionTime_Key, upgradeSessionAnalytics.upgradeTime)
                    .AddParam(gameVersion_Key,Application.version);



            DDNA.Instance.RecordEvent(upgradeSessiondelta);
            DDNA.Instance.Upload();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    //---------------------

    public void SendCurrentGameAnalytics(TG_DeltaDNAManager.GameAnalytics gameAnalytics)
    {

        try
        {
            GameEvent gameSessiondelta = new GameEvent(gameSession_Key)
                    .AddParam(gameResult_Key, gameAnalytics.gameResult)
                    .AddParam(gameSessionPlaytime_Key, gameAnalytics.playTime)
                    .AddParam(battleCount_Key, gameAnalytics.battleAmount_Count)
                    .AddParam(restCount_Key, gameAnalytics.restAmount_Count)
                    .AddParam(upgradesCount_Key, gameAnalytics.upgradesDone_Count)
                    .AddParam(chosenRelicIDStart_Key, gameAnalytics.chosenStartingRelicID)
                    .AddParam(gameVersion_Key, Application.version);


            DDNA.Instance.RecordEvent(gameSessiondelta);
            DDNA.Instance.Upload();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    //---------------------

    public void SendCurrentBattleAnalytics(TG_DeltaDNAManager.BattleAnalytics battleAnalytics)
    {
        // The result is mapped to text before the try block. Any value other than WIN or LOSE,
        // such as NONE after a reset, is sent as "error".
        string battleResult = "error";
        if (battleAnalytics.battleResult == TG_BattlePersistents.BattleResult.WIN)
        {
            battleResult = "WIN";
        }else if(battleAnalytics.battleResult == TG_BattlePersistents.BattleResult.LOSE)
        {
            battleResult = "LOSE";
        }

        try
        {
            // villageConquered_Count is a float on the analytics object and is passed through as
            // such.
            GameEvent battleSessiondelta = new GameEvent(battleSession_Key)
                    .AddParam(battleResult_Key, battleResult)
                    .AddParam(battleSessionPlaytime_Key, battleAnalytics.playTime)
                    .AddParam(cardType_Squad_Key, battleAnalytics.cardTypeSquad_Count)
                    .AddParam(cardType_Spell_Key, battleAnalytics.cardTypeSpell_Count)
                    .AddParam(cardType_Utility_Key, battleAnalytics.cardTypeUtility_Count)
                    .AddParam(cardsPlayedAmount_Key, battleAnalytics.cardsPlayed_Count)
                    .AddParam(startingHealth_Key, battleAnalytics.startingHealth)
                    .AddParam(remainingHealth_Key, battleAnalytics.remainingHealth)
                    .AddParam(villageConqueredCount_Key, battleAnalytics.villageConquered_Count)
                    .AddParam(pauseAmount_Key, battleAnalytics.pause_Count)
                    .AddParam(cameraTurnAmount_Key, battleAnalytics.cameraTurn_Count)
                    .AddParam(deckShuffleAmount_Key, battleAnalytics.deckShuffle_Count)
                    .AddParam(laneSwitchAmount_Key, battleAnalytics.laneSwitch_Count)
                    .AddParam(gameVersion_Key, Application.version)
                    .AddParam(battleID_Key, battleAnalytics.battleID)
                    .AddParam(armyID_Key, battleAnalytics.armyID)
                    .AddParam(spawnPatternID_Key,battleAnalytics.spawnPatternID)
                    .AddParam(mapName_Key, battleAnalytics.mapName);

            DDNA.Instance.RecordEvent(battleSessiondelta);
            DDNA.Instance.Upload();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

}
