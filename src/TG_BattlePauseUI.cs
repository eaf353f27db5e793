/*
 * Controls the in-battle pause screen. Both Show overloads count the pause for analytics when that
 * manager exists, open the panel, clear IsPauseUIClosed and play the open sound. The parameterless
 * one opens settings, while the other opens the normal pause view, settings or the inventory by
 * state and moves controller input to the matching state. Hide closes all three views and the
 * panel, sets IsPauseUIClosed and returns input to normal play.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_BattlePauseUI : MonoBehaviour
{
    [SerializeField] GameObject m_PausePanel = null;
    [SerializeField] GameObject m_NormalPauseUI = null;
    [SerializeField] TG_SettingsUI m_SettingsUI = null;
    [SerializeField] TG_PlayerInventoryUI m_PlayerInventoryUI = null;

    private bool m_IsPauseUIClosed = false;

    public bool IsPauseUIClosed
    {
        get { return m_IsPauseUIClosed; }
    }

    public TG_SettingsUI SettingsUI { get => m_SettingsUI; private set => m_SettingsUI = value; }
    /// <summary>
    /// Unlike SettingsUI, this has a public setter, so outside code can swap the inventory view
    /// that Show and Hide use.
    /// </summary>
    public TG_PlayerInventoryUI PlayerInventoryUI { 
        get => m_PlayerInventoryUI; 
        set => m_PlayerInventoryUI = value; 
    }

    [Header("Others")]
    [SerializeField] private TG_SO_BattleSceneDebugger m_BattleSceneDebuger;
    [SerializeField] TG_SO_Persistents m_Persistents= null;
    [SerializeField] private TG_SO_RelicPersistents m_PlayerRelicPersistents;

    public void Show()
    {
        // Unlike the overload below, this one leaves the controller input state unchanged.
        if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance) {
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.pause_Count += 1; // count the pause button pressed
        }

        m_PausePanel.SetActive(true);
        m_IsPauseUIClosed = false;
        // The settings view opens here without a state choice, and the normal pause view is left
        // as it was.
        SettingsUI.gameObject.SetActive(true);

        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayOpenPanel();
    }

    // Dipisah karna bener2 mau mainin Input semantic
    public void Show(TG_PauseStates pauseStates)
    {
        if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance) {
            MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.pause_Count += 1; // count the pause button pressed
        }

        m_PausePanel.SetActive(true);
        m_IsPauseUIClosed = false;

        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayOpenPanel();

        // A state that matches no case leaves the panel open without switching on any view in this
        // call.
        switch (pauseStates)
        {
            case TG_PauseStates.PAUSED:
                {
                    m_NormalPauseUI.SetActive(true);

                    if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
                    {
                        MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                            (TG_ControllerInputManager.State.PAUSE_IN_GAME);
                    }
                    break;
                }

            case TG_PauseStates.SETTING:
                {
                    SettingsUI.gameObject.SetActive(true);

                    if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
                    {
                        MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                            (TG_ControllerInputManager.State.SETTINGS_IN_GAME);

                        // The graphic quality entry is selected only with a joystick controller;
                        // other controller types get no selection.
                        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.
                            CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                        {
                            SettingsUI.SelectGraphicQuality();
                        }
                    }
                    break;
                }

            case TG_PauseStates.INVENTORY:
                List<TG_SO_CardData> battleDeckList = new List<TG_SO_CardData>();
                // The deck comes from the debugger asset's debug deck when its deck debug mode is
                // on, and from the deck stored in persistents otherwise.
                if (m_BattleSceneDebuger.m_PlayerDeck_DebugMode)
                {
                    battleDeckList = m_BattleSceneDebuger.m_PlayerDeck_Value.CardDataList;
                }
                else
                {
                    battleDeckList = m_Persistents.battlePersistents.playerDeckList;
                }
                PlayerInventoryUI.AssignDeck(battleDeckList, null);

                List<TG_SO_RelicData> playerRelicList = new List<TG_SO_RelicData>();
                // Only the relic data of each active relic is passed on; an empty ActiveRelics
                // gives an empty list.
                for (int iPlayerReli = 0; iPlayerReli < m_PlayerRelicPersistents.ActiveRelics.Count; iPlayerReli++)
                {
                    playerRelicList.Add(m_PlayerRelicPersistents.ActiveRelics[iPlayerReli].RelicData);
                }
                PlayerInventoryUI.AssignRelic(playerRelicList, null);

                // The inventory is shown first, then the deck preview and browsing start on the
                // deck tab, and controller input switches after that.
                PlayerInventoryUI.ShowInventoryUI();
                PlayerInventoryUI.StartPreviewDeck();
                PlayerInventoryUI.StartBrowsing(TG_PlayerInventoryUI.State.DECK);

                if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
                {
                    MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                        (TG_ControllerInputManager.State.INVENTORY_IN_GAME);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// All three views are switched off whichever one Show opened, so Hide works after either
    /// overload.
    /// </summary>
    public void Hide()
    {
        m_NormalPauseUI.SetActive(false);
        SettingsUI.gameObject.SetActive(false);
        PlayerInventoryUI.HideInventoryUI();

        m_PausePanel.SetActive(false);
        // This is set after the panel closes, so other code can poll IsPauseUIClosed to learn that
        // the pause has ended.
        m_IsPauseUIClosed = true;

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController
                (TG_ControllerInputManager.State.NORMAL_IN_GAME);
        }
    }
}
