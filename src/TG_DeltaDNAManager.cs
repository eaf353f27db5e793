/*
 * Singleton front for analytics that holds the running game, battle and upgrade session data
 * objects that other code fills in. It forwards those objects to the executor when asked to send.
 * Every send, and the automatic init in Start, is gated by SO_Settings.m_EnableAnalytics.
 * InitDeltaDNA initializes the executor at most once per manager. Each Reset method replaces its
 * data object with a fresh one, and the objects stay null until their Reset runs, so a reset must
 * come before the first write to a session.
 */
using DG.Tweening;
using UnityEngine;
using DeltaDNA;

public class TG_DeltaDNAManager : MyTools_GenericSingleton<TG_DeltaDNAManager>
{

    public TG_DeltaDNAExecutor deltaDNAExe;
    public TG_SO_Settings SO_Settings;

    [SerializeField]
    private bool debugAnalytics = false;

    private void Start()
    {
        // The init in Start depends on the settings flag, but calling InitDeltaDNA directly skips
        // that check.
        if (SO_Settings.m_EnableAnalytics)
        {
            InitDeltaDNA();
        }

    }

    /// <summary>
    /// Guards against repeat init. It is set even when the executor's init fails, because the
    /// executor catches the exception itself.
    /// </summary>
    private bool isInitialized = false;
    public void InitDeltaDNA()
    {
        if (!isInitialized)
        {
            deltaDNAExe.InitDeltaDNA(debugAnalytics);
            isInitialized = true;
        }

    }


    #region Game Analytics

    // (GameSession)

    // ------------------------------
    // Game Session  
    // ------------------------------

    public class GameAnalytics
    {
        public string gameResult;
        public float playTime;
        public int battleAmount_Count;
        public int restAmount_Count;
        public int upgradesDone_Count;
        public string chosenStartingRelicID;

        public int squadCardDrafted_Count;
        public int spellCardDrafted_Count;
        public int utilityCardDrafted_Count;

    }

    public GameAnalytics gameAnalytics;

    public void SendCurrentGameAnalytics()
    {
        if (SO_Settings.m_EnableAnalytics)
        {
            deltaDNAExe.SendCurrentGameAnalytics(gameAnalytics);
        }
    }

    public void ResetGameResultAnalytics()
    {
        // Each reset creates a new object, so a reference held to the previous session's data is
        // left unchanged. playTime stays at its default of 0.
        gameAnalytics = new GameAnalytics();
        gameAnalytics.gameResult = "NONE";
        gameAnalytics.battleAmount_Count = 0;
        gameAnalytics.restAmount_Count = 0;
        gameAnalytics.upgradesDone_Count = 0;
        gameAnalytics.chosenStartingRelicID = "";
    }

    #endregion

    #region Battle Analytics

    // (BattleSession)

    // ------------------------------
    // Battle Session  
    // ------------------------------

    public class BattleAnalytics
    {
        public TG_BattlePersistents.BattleResult battleResult;
        public float playTime;
        public int cardTypeSquad_Count;
        public int cardTypeSpell_Count;
        public int cardTypeUtility_Count;
        public int cardsPlayed_Count;
        public int startingHealth;
        public int remainingHealth;
        public float villageConquered_Count;
        public int pause_Count;
        public int cameraTurn_Count;

        public int deckShuffle_Count;
        public int laneSwitch_Count;

        public string battleID;
        public string mapName;
        public string armyID;
        public string spawnPatternID;
    }

    public BattleAnalytics battleAnalytics;

    public void SendCurrentBattleAnalytics()
    {
        if (SO_Settings.m_EnableAnalytics)
        {
            deltaDNAExe.SendCurrentBattleAnalytics(battleAnalytics);
        }
    }

    public void ResetBattleResultAnalytics()
    {
        // A fresh object is created here as well. playTime, both health values and the string IDs
        // keep their defaults of 0 or null.
        battleAnalytics = new BattleAnalytics();
        battleAnalytics.battleResult = TG_BattlePersistents.BattleResult.NONE;
        battleAnalytics.cardTypeSquad_Count = 0;
        battleAnalytics.cardTypeSpell_Count = 0;
        battleAnalytics.cardTypeUtility_Count = 0;
        battleAnalytics.cardsPlayed_Count = 0;
        battleAnalytics.villageConquered_Count = 0f;
        battleAnalytics.pause_Count = 0;
        battleAnalytics.cameraTurn_Count = 0;
        // Starting at -1 means the opening shuffle plus two later shuffles is reported as 2.
        battleAnalytics.deckShuffle_Count = -1; //because start of every battle will shuffle at the start , we will remove that count.
        battleAnalytics.laneSwitch_Count = 0;
    }

    #endregion

    #region Draft Analytics

    // ------------------------------
    // Draft Session  
    // ------------------------------
    public void SendDraftAnalysis(TG_SO_CardData pickedCardData)
    {
        // Does nothing when analytics are disabled. The executor derives the card type from the
        // card's exact runtime type.
        if (SO_Settings.m_EnableAnalytics)
        {
            deltaDNAExe.SendDraftAnalysis(pickedCardData);
        }
    }

    #endregion

    #region  Upgrade Analytics
    // ------------------------------
    // Upgrade Session  
    // ------------------------------
    public class UpgradeSessionAnalytics
    {
        public float upgradeTime;
    }

    public UpgradeSessionAnalytics upgradeSessionAnalytics;

    public void SendUpgradeSessionAnalytics()
    {
        if (SO_Settings.m_EnableAnalytics)
        {
            deltaDNAExe.SendUpgradeSessionAnalytics(upgradeSessionAnalytics);
        }
    }

    public void ResetUpgradeSessionAnalytics()
    {
        // Only the elapsed upgrade time is tracked for this session.
        upgradeSessionAnalytics = new UpgradeSessionAnalytics();
        upgradeSessionAnalytics.upgradeTime = 0;
    }
    #endregion
}
