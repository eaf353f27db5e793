/*
 * Sets up the game-over screen. Awake wires the commander progress chain in dependency order:
 * level data, then animation, then its UI and the reward list. Start hooks up the main menu
 * button, copies run counters from save data into the analytics manager and sends them. Returning
 * to the main menu starts the scene change and deletes the finished run's save profile.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;


public class TG_GameOverScreen : MonoBehaviour
{
    [Space]
    [SerializeField] private bool m_TestMode;

    // Commander Level and Exp
    [Space]
    [SerializeField] private TG_CommanderLevelUp m_CommanderLevelUp;
    [SerializeField] private TG_CommanderLevelUpAnimated m_CommanderLevelUpAnimated;
    [SerializeField] private TG_CommanderLevelUpUI m_CommanderLevelUpUI;

    //Rewards UIs
    [SerializeField] private TG_LevelupRewardUI m_LevelupRewardUI;

    //Main Menu Button
    [Space]
    public Button mainMenuButton;

    // Default Functions
    // -----------------

    void Awake()
    {
        // Order matters, because each Init reads state set by the one before it. The animated
        // component copies CurrentLevel and CurrentExp, and the reward UI needs
        // CurrentCommanderData.
        m_CommanderLevelUp.Init();
        m_CommanderLevelUpAnimated.Init(m_CommanderLevelUp);
        m_CommanderLevelUpUI.Init(m_CommanderLevelUpAnimated);
        m_LevelupRewardUI.Init(m_CommanderLevelUp.CurrentCommanderData, m_CommanderLevelUpAnimated);
    }

    void Start()
    {
        mainMenuButton.onClick.AddListener(ReturnToMainMenu);

        UpdateAnalyticsData();
    }

    //========
    // TOOLS
    //========

    private void UpdateAnalyticsData()
    {
        //Update GameAnalytics Data
        if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
        {
            // Runs only when an analytics manager instance exists, so the screen works without
            // one.
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.battleAmount_Count = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.BattleAmount_Count;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.restAmount_Count = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.RestAmount_Count;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.upgradesDone_Count = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.UpgradesDone_Count;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.chosenStartingRelicID = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.ChosenStartingRelicID;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.playTime = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.PlayTime;
            // Card counts are taken from the lengths of the drafted ID lists.
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.squadCardDrafted_Count = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DraftedSquadCardId.Count;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.spellCardDrafted_Count = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DraftedSpellCardId.Count;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.gameAnalytics.utilityCardDrafted_Count = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.DraftedUtilityCardId.Count;
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.SendCurrentGameAnalytics();
        }
    }

    private void DeleteProfileData()
    {
        // The stored save is deleted by name first, then the in-memory copy is unloaded, so the
        // name is read while the data is still loaded.
        TG_SaveDataManager.DeleteGameDataByName(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.saveDataName);
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.UnloadGameData();
    }


    // Click Functions
    // ---------------

    private void ReturnToMainMenu()
    {
        MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.MAINMENU, true, true);
        DeleteProfileData();
    }
}
