/*
 * Runs the world-map scene of a run. On start it restores the current sector's node map from save
 * data or generates a new one, places the character, and then routes each node arrival into
 * events, shops, rests, battles or post-battle reward flows. Two states are tracked side by side:
 * a NormalFlowState for the main mode and a SpecialFlowState for inventory or settings overlays,
 * and each change also retargets controller input and lighting. Reward draws reseed
 * UnityEngine.Random from the current node's seed and put the previous global random state back
 * afterwards, so the same node gives the same results on reload. Progress is written to the shared
 * save-data container after node moves, node completion and sector changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Derives from a generic singleton base typed on itself. Scene collaborators such as the UI, node
/// manager and scriptable-object databases come in through serialized fields. Manager singletons
/// such as save data, timer, audio, controller input and scene changing are read through their
/// Instance properties at the moment they are used.
/// </summary>
public class TG_WorldMap : MyTools_GenericSingleton<TG_WorldMap>
{
    /// <summary>
    /// The main screen mode. Map scrolling in UpdateCamera works only in WORLD, and only while no
    /// overlay is open. ChangeNormalState maps each value to a controller input state, and
    /// ChangeChromaState maps each value to a lighting call.
    /// </summary>
    public enum NormalFlowState
    {
        WORLD,
        EVENT,
        SHOP,
        REST,
    }

    /// <summary>
    /// An overlay mode kept apart from NormalFlowState, so inventory or settings can open on top of
    /// any normal mode. NONE is the only value that lets UpdateCamera react to input.
    /// </summary>
    public enum SpecialFlowState
    {
        NONE,
        INVENTORY,
        SETTING,
    }

    /// <summary>
    /// A shared inspector label width. It has to be a const because attribute arguments must be
    /// compile-time constants.
    /// </summary>
    public const int scriptableObjectsLabelWidth = 100; 

    /// <summary>
    /// These databases turn IDs stored in save data, events and scenario data into card, relic,
    /// boss, battle, event and commander assets. Every lookup in this class goes through one of
    /// them.
    /// </summary>
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_SquadDatabase squadDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_BossDatabase bossDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_SpellDatabase spellDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_UtilityCardDatabase utilityDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_RelicDatabase relicDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_EnemyArmyDataDatabase enemyArmyDataDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_EventDatabase eventDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_BattleDataList battleDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_CommanderDatabase commanderDatabase;
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_CommanderSkinDatabase commanderSkinDatabase;

    /// <summary>
    /// Scriptable objects that carry battle and event state from one scene load to the next.
    /// StartBattle fills battlePersistents and eventPersistents before it loads the battle scene.
    /// DoMoveToNode and EndEvent read haveDoneBattle, lastBattleResult, lastEventType and the
    /// win/lose event IDs from them once the world map has loaded again.
    /// </summary>
    [Space(5)]
    [BoxGroup("Persistents")]
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_Persistents persistents;
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_RelicPersistents playerRelicPersistents;
    [VerticalGroup("Persistents/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_RelicPersistents enemyRelicPersistents;

    [Space(5)]
    [BoxGroup("Settings")]
    [VerticalGroup("Settings/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_SO_GameParameters gameParameters;
    [VerticalGroup("Settings/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_BattleTutorialData m_TutorialSettings;

    [Space(5)]
    [BoxGroup("Data Containers")]
    [VerticalGroup("Data Containers/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    public TG_ScenarioDataContainer scenarioDataContainer;

    [Space(5)]
    [Header("Managers")]
    public TG_MapNodeManager mapNodeManager;

    [Space(5)]
    [Header("User Interfaces")]
    public TG_WorldMapUI worldMapUI;

    [Space(5)]
    [Header("Movables")]
    public RectTransform mapMovables;
    /// <summary>
    /// The upper clamp for the map's local y. Start copies it from the map's starting position
    /// before Init runs, because the first MoveToNode already clamps against it.
    /// </summary>
    public float maxMovableDownPos;
    /// <summary>
    /// The scroll step per frame for held keys, controller flags and CameraHandleController. The
    /// mouse wheel moves twice this amount per unit of wheel delta.
    /// </summary>
    public float mapMoveSpeed;

    [Space(5)]
    [Header("Debugger")]
    public TG_SO_WorldMapDebugger worldMapDebugger;

    [Space(5)]
    [Header("Variables")]
    public TG_Node currentNode;
    /// <summary>
    /// Changed only through ChangeNormalState, which also stores the old value in
    /// previousNormalState.
    /// </summary>
    public NormalFlowState currentNormalState;
    public NormalFlowState previousNormalState;
    /// <summary>
    /// Changed only through ChangeSpecialState. CloseSettingMenu restores previousSpecialState, so
    /// closing settings that were opened over the inventory returns to INVENTORY.
    /// </summary>
    public SpecialFlowState currentSpecialState;
    public SpecialFlowState previousSpecialState;

    [Header("Others")]
    [SerializeField] private TG_SO_InitiateGameDataManager m_InitiateGameDataManager;
    [SerializeField] private TG_SO_RewardResultManager rewardResultManager;
    [SerializeField] private TG_SO_NodeTierManager nodeTierManager;
    [SerializeField] private TG_ChromaManagerWorldMap chromaManager;
    public GameObject charaObject;
    /// <summary>
    /// Init computes this as the saved base seed plus the sector number minus one, so a base of 500
    /// gives 500 in sector 1 and 502 in sector 3. It seeds map generation, biome choice and the
    /// endless-mode pick of the next sector.
    /// </summary>
    public int currentSeed;

    /// <summary>
    /// True only while the animated move in DoMoveToNode runs. Update skips camera input during
    /// that time, so a drag or key press cannot fight the tween.
    /// </summary>
    [SerializeField, ReadOnly] private bool isMovingToNode;
    /// <summary>
    /// Set just before every scene change this class starts. PrepareSurrender refuses to open its
    /// dialog once this is set.
    /// </summary>
    [SerializeField, ReadOnly] private bool isChangingScreen;
    /// <summary>
    /// Set at the end of the first DoMoveToNode. Surrender is offered only after the arrival at the
    /// restored or starting node has been fully handled.
    /// </summary>
    [SerializeField, ReadOnly] private bool finishLoadingIn;

    /// <summary>
    /// The world-space pointer position from the previous drag frame. Each drag frame moves the map
    /// by the difference from this value and then replaces it.
    /// </summary>
    public Vector3 lastMousePos;

    /// <summary>
    /// Written from outside this class. UpdateCamera treats these flags like the held Up and Down
    /// keys, with the same step and clamping.
    /// </summary>
    public bool controllerUpPressed;
    public bool controllerDownPressed;

    /// <summary>
    /// Both stat-mod assets must allow soul gain for any gain to happen. Their increase and
    /// multiply modifiers are added together in each souls method. StartBattle resets the enemy one
    /// before filling the enemy's relics.
    /// </summary>
    [SerializeField] private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField] private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;

    /// <summary>
    /// Builds the scene from save data. It refreshes relics and the HUD first, then initialises the
    /// node manager with the saved configuration. After that it either generates a new map for the
    /// sector or rebuilds the saved one and resumes at the last node.
    /// </summary>
    private void Init()
    {
        playerRelicPersistents.UpdateActiveRelics();

        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
        worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
        worldMapUI.ModifyCommanderIcon(commanderSkinDatabase.GetHeadIconForSkin(TG_SaveDataContainer.Instance.gameData.CommanderID, TG_SaveDataContainer.Instance.gameData.GetCommanderSkinID()));
        worldMapUI.Init();

        // The node manager has to be initialised with the saved configuration before either the
        // generate call or the rebuild call below.
        mapNodeManager.Init(TG_SaveDataContainer.Instance.gameData.MapNodeConfigurationData);
        int sectorNum = TG_SaveDataContainer.Instance.gameData.CurrentSectorNum;
        int mapDataSectorNum = TG_SaveDataContainer.Instance.gameData.MapDataSectorNum;
        currentSeed = TG_SaveDataContainer.Instance.gameData.randomSeed + sectorNum - 1;

        worldMapUI.ModifySectorNumText(sectorNum);

        TG_NodeData[][] nodeDataArray = TG_SaveDataContainer.Instance.gameData.GetNodeData();
        // The map is regenerated when no node data is saved, or when the saved map belongs to
        // another sector number. That second case happens when a sector change has reloaded this
        // scene but MapDataSectorNum still names the previous sector.
        if (nodeDataArray == null || nodeDataArray.Length == 0 || mapDataSectorNum != sectorNum)
        {
            mapNodeManager.GenerateNodeArrayInit(currentSeed);
            // The new node array and its sector number are stored right away. A reload then
            // rebuilds this same map instead of generating again, and MapDataSectorNum now
            // matches.
            TG_SaveDataContainer.Instance.gameData.SaveNodeData(mapNodeManager.nodeArray, sectorNum);
            // SaveGame uses the timer manager without checking it, so the save is done only when
            // that manager exists.
            if (TG_TimerManager.Instance)
            {
                SaveGame();
            }

            // A fresh map starts with the character snapped to the starting node. Event, battle
            // and shop handling are skipped there, and no animation runs.
            MoveToNode(mapNodeManager.StartingNode, true, true, true, false);
            // Only the first sector opens an opening event. An empty or null stored passage falls
            // back to a fixed passage name.
            if (TG_SaveDataContainer.Instance.gameData.CurrentSectorNum == 1)
            {
                worldMapUI.eventUI.ShowUI();
                string startingNodePassage = TG_SaveDataContainer.Instance.gameData.StartingEventPassage;
                if (startingNodePassage == null || startingNodePassage == string.Empty)
                {
                    startingNodePassage = "event_gamestart_notutorial_1";
                }
                StartEvent(startingNodePassage);
            }
        }
        else
        {
            // The restore path. The saved last position indexes nodeArray as [y][x], so a saved
            // (2, 5) selects row 5, column 2.
            mapNodeManager.GenerateNodeArrayFromSavedata(nodeDataArray);
            Vector2 lastNodePos = TG_SaveDataContainer.Instance.gameData.lastNodePosition;
            // set last position
            if (Mathf.Approximately(lastNodePos.x, -1))
            {
                currentNode = null;
            }
            else
            {
                currentNode = mapNodeManager.nodeArray[(int)lastNodePos.y][(int)lastNodePos.x];
            }
            // Re-running the arrival logic on the restored node is how results are handled after
            // returning from a battle scene. DoMoveToNode checks battlePersistents there.
            GoToLastNode();
        }

        // If no game data is assigned yet, a default campaign save is created for slot 0 with the
        // current seed, one sector and no tutorial, and it is assigned to the container.
        if (!TG_SaveDataContainer.Instance.IsGameDataAssigned)
        {
            TG_GameData gameData = TG_SaveDataManager.CreateNewSaveData(new TG_SaveDataManager.SaveDataConfiguration()
            {
                saveDataIndex = 0,
                gameMode = TG_GameMode.CAMPAIGN,
                scenarioSectorDataCount = 1,
                initiateGameDataManager = m_InitiateGameDataManager,
                seed = currentSeed,
                commanderID = null,
                scenarioID = null,
                scenarioTitleTextContent = new TG_TextContent(),
                mapNodeConfigData = null,
                showTutorial = false,
            });
            TG_SaveDataContainer.Instance.AssignGameData(gameData);
        }

        // The cast gives null if the chroma singleton is missing or is not the world-map subtype.
        // ChangeChromaState tries the lookup again later.
        chromaManager = TG_ChromaManager.Instance as TG_ChromaManagerWorldMap;
    }

    /// <summary>
    /// The starting scroll position must be captured before Init, because Init's first MoveToNode
    /// clamps the camera target against maxMovableDownPos. The event UI callbacks are wired after
    /// Init, and so is the controller setup.
    /// </summary>
    private void Start()
    {
        maxMovableDownPos = mapMovables.localPosition.y;
        Init();
        // The event UI calls back into this class to end an event, open a shop, or preview a
        // battle before it starts.
        worldMapUI.eventUI.DelegateActions(EndEvent, OpenShop, ScoutBattle);
        TG_AudioManager.Instance.PlayWorldMapBgm();
        // When a controller manager exists, the game starts in node selection. A joystick also
        // highlights the next node right away, but only if a current node exists, since a restore
        // can leave it null.
        if(TG_ControllerInputManager.Instance != null)
        {
            TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.NODE_SELECT);
            if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                if(currentNode != null)
                {
                    currentNode.SelectNextNode();
                }
            }
        }
        else
        {
            Debug.Log("is null");
        }

    }

    /// <summary>
    /// Camera input is polled every frame except during an animated node move.
    /// </summary>
    private void Update()
    {

        if (!isMovingToNode)
        {
            UpdateCamera();
        }

    }

    /// <summary>
    /// A reward bundle for debugging. Souls and cards use the elite tier tables. The relic draft
    /// uses the boss tier and the boss choice count. A heal of 50% of max health is added, and the
    /// rewards are shown with no follow-up action.
    /// </summary>
    public void GiveBattleRewards()
    {
        ResetRewardUI();
        GetBattleSoulsReward(TG_EventPersistents.EVENTTYPE.ELITE_BATTLE, true, 0);
        DraftRandomCards(TG_EventPersistents.EVENTTYPE.ELITE_BATTLE, true, 0, false);
        DraftRandomRelicByTierRewards(TG_EventPersistents.EVENTTYPE.BOSS_BATTLE, true, 0, false);
        AddHealthRatio(true, 50, true);
        CheckRewardUI(null);
    }

    /// <summary>
    /// nodeArray is jagged and can hold null slots, so only real nodes have their buttons made
    /// clickable.
    /// </summary>
    public void EnableAllNode()
    {
        for (int i = 0; i < mapNodeManager.nodeArray.Length; i++)
        {
            for (int j = 0; j < mapNodeManager.nodeArray[i].Length; j++)
            {
                if (mapNodeManager.nodeArray[i][j] != null)
                {
                    mapNodeManager.nodeArray[i][j].button.interactable = true;
                }
            }
        }
    }

    /// <summary>
    /// Maps keys 1 to 5 to the debug panel, debug rewards, ending the sector, losing the game and
    /// unlocking all nodes. The else-if chain acts on at most one key per call.
    /// </summary>
    void DebugCheatControl()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            worldMapUI.debugUI.ShowDebugPanel();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GiveBattleRewards();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            EndSector();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            GameOverLose();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            EnableAllNode();
        }
    }

    /// <summary>
    /// Builds multi-line text with the seed, scenario, node position and type, the map seed worked
    /// out again from the saved map sector, and the sector numbers, and sends it to the debug
    /// panel.
    /// </summary>
    public void DebugNodeInfo(TG_Node node)
    {
        string debugText = "";
        debugText = debugText + $"Seed : {currentSeed}";
        debugText += "\n";
        debugText = debugText + $"Scenario : {TG_SaveDataContainer.Instance.gameData.CurrentScenarioID}";
        debugText += "\n";
        debugText = debugText + $"Current Pos : X:{node.xIndex}, Y: {node.yIndex}";
        debugText += "\n";
        debugText = debugText + $"Node Type : {node.nodeData.NodeType}";
        debugText += "\n";
        debugText = debugText + $"Map Seed : {(TG_SaveDataContainer.Instance.gameData.randomSeed + TG_SaveDataContainer.Instance.gameData.MapDataSectorNum - 1)}";
        debugText += "\n";
        debugText = debugText + $"Current Sector Num : {TG_SaveDataContainer.Instance.gameData.MapDataSectorNum}";
        debugText += "\n";
        debugText = debugText + $"Current Sector Data Index  : {TG_SaveDataContainer.Instance.gameData.CurrentSectorDataIndex}";
        worldMapUI.debugUI.UpdateNodeDebugText(debugText);
    }

    /// <summary>
    /// Lists the event ID and, if present, the battle, win and lose IDs of its battle and a marker
    /// for a shop attribute, for the debug panel.
    /// </summary>
    public void DebugEventInfo(TG_Event targetEvent)
    {
        string debugText = "";
        debugText = debugText + $"Event Id : {targetEvent.event_id}";
        debugText += "\n";
        debugText = debugText + $"Event Attributes : ";
        debugText += "\n";
        if (targetEvent.battle != null)
        {
            debugText = debugText + $"BATTLE : \n";
            debugText = debugText + $"Battle ID : {targetEvent.battle._battleID}";
            debugText += "\n";
            debugText = debugText + $"Win ID : {targetEvent.battle._winID}";
            debugText += "\n";
            debugText = debugText + $"Lose ID : {targetEvent.battle._loseID}";
        }
        if (targetEvent.shop != null)
        {
            debugText = debugText + $"SHOP : \n";
        }
        worldMapUI.debugUI.UpdateNodeEventText(debugText);

    }

    /// <summary>
    /// Scrolls the map from pointer drag, keys, controller flags or mouse wheel, but only in WORLD
    /// mode with no overlay open. The map's local y always stays between minus the final node's
    /// local y and maxMovableDownPos. For example, with an upper limit of 0 and a final node at y
    /// 2000, the allowed range is -2000 to 0.
    /// </summary>
    void UpdateCamera()
    {
        if (this.currentNormalState == NormalFlowState.WORLD && this.currentSpecialState == SpecialFlowState.NONE)
        {
            // The press frame only records where the pointer is. Moving starts on the next frame,
            // so the map does not jump on the first click.
            if (Input.GetMouseButtonDown(0))
                lastMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (!Input.GetMouseButtonDown(0) && Input.GetMouseButton(0))
            {
                Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 delta = pos - lastMousePos;
                // Translating by the vertical pointer delta keeps the map under the pointer. The
                // two checks that follow put back anything that went past either limit.
                mapMovables.transform.Translate(0, delta.y, 0);
                lastMousePos = pos;
                if (mapMovables.localPosition.y > maxMovableDownPos)
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, maxMovableDownPos);
                }
                if (mapMovables.localPosition.y <= -mapNodeManager.FinalNode.transform.localPosition.y)
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, -mapNodeManager.FinalNode.transform.localPosition.y);
                }
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S) || controllerDownPressed)
            {
                float downPos = mapMovables.localPosition.y + mapMoveSpeed;
                if (downPos <= maxMovableDownPos)
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, downPos);
                }
                else
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, maxMovableDownPos);
                }
            }
            else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W) || controllerUpPressed)
            {
                float upPos = mapMovables.localPosition.y - mapMoveSpeed;
                if (upPos > -mapNodeManager.FinalNode.transform.localPosition.y)
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, upPos);
                }
                else
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, -mapNodeManager.FinalNode.transform.localPosition.y);
                }
            }
            else if (Input.mouseScrollDelta.y > 0)
            {
                float upPos = mapMovables.localPosition.y - mapMoveSpeed * Input.mouseScrollDelta.y * 2;
                if (upPos > -mapNodeManager.FinalNode.transform.localPosition.y)
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, upPos);
                }
                else
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, -mapNodeManager.FinalNode.transform.localPosition.y);
                }
            }
            else if (Input.mouseScrollDelta.y < 0)
            {
                float downPos = mapMovables.localPosition.y - mapMoveSpeed * Input.mouseScrollDelta.y * 2;
                if (downPos <= maxMovableDownPos)
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, downPos);
                }
                else
                {
                    mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, maxMovableDownPos);
                }
            }
        }
    }

    /// <summary>
    /// Moves the map one step for controller input outside UpdateCamera, with the same clamps as
    /// the key path. Up lowers the local y and down raises it.
    /// </summary>
    public void CameraHandleController(bool up)
    {
        if (up)
        {
            float upPos = mapMovables.localPosition.y - mapMoveSpeed;
            if (upPos > -mapNodeManager.FinalNode.transform.localPosition.y)
            {
                mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, upPos);
            }
            else
            {
                mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, -mapNodeManager.FinalNode.transform.localPosition.y);
            }
        }
        else
        {
            float downPos = mapMovables.localPosition.y + mapMoveSpeed;
            if (downPos <= maxMovableDownPos)
            {
                mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, downPos);
            }
            else
            {
                mapMovables.localPosition = new Vector2(mapMovables.localPosition.x, maxMovableDownPos);
            }
        }
    }

    /// <summary>
    /// Ends the current sector. In campaign mode it first records the finished sector number as a
    /// stat. If the scenario defines an end-of-sector event for the current sector data index, that
    /// event is played and marked END_SECTOR_EVENT, so EndEvent calls ChangeSector once it
    /// finishes. Otherwise the sector changes immediately.
    /// </summary>
    public void EndSector()
    {
        if (TG_SaveDataContainer.Instance.gameData.GameMode == TG_GameMode.CAMPAIGN)
        {
            int currentSectorValue = TG_SaveDataContainer.Instance.gameData.CurrentSectorNum;
            TG_AchievementManager.Instance.SetStat(TG_Ach_StatEnum.FINISH_SECTOR_NUM, currentSectorValue, true);
        }

        string endSectorEventID = this.scenarioDataContainer.scenarioData.GetSectorEndEventID(GetCurrentSectorScenarioDataIndex());
        if (string.IsNullOrEmpty(endSectorEventID))
        {
            ChangeSector();
        }
        else
        {
            Debug.Log(endSectorEventID);
            persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.END_SECTOR_EVENT;
            worldMapUI.eventUI.ShowUI();
            StartEvent(endSectorEventID);
        }
    }

    /// <summary>
    /// Moves to the next sector and reloads a scene. Campaign mode advances the save in sequence.
    /// Endless mode jumps to a sector data index picked with the current seed. Reloading the
    /// world-map scene runs Init again, and Init generates the new sector's map because the saved
    /// map's sector number no longer matches.
    /// </summary>
    public void ChangeSector()
    {
        isChangingScreen = true;

        if (TG_SaveDataContainer.Instance.gameData.GameMode == TG_GameMode.CAMPAIGN)
        {
            //Save score logic
            TG_SaveDataContainer.Instance.gameData.ChangeSector();
            // A sector data index larger than the number of sectors means the campaign is
            // finished. The session playtime is added, the result is marked as a win for
            // analytics, and the game-over scene loads instead of saving and reloading the map.
            if (TG_SaveDataContainer.Instance.gameData.CurrentSectorDataIndex > this.scenarioDataContainer.scenarioData.GetSectorAmount())
            {
                TG_TimerManager.Instance.StopSessionPlaytimeRecording();
                TG_SaveDataContainer.Instance.gameData.PlayTime += TG_TimerManager.Instance.playTimeSession;
                if (TG_DeltaDNAManager.Instance)
                {
                    TG_DeltaDNAManager.Instance.gameAnalytics.gameResult = "WIN";
                }
                TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.GAMEOVER, true);
            }
            else
            {
                SaveGame();
                TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.WORLDMAP, true);
            }

        }
        else if (TG_SaveDataContainer.Instance.gameData.GameMode == TG_GameMode.ENDLESS)
        {
            //Save score logic
            TG_SaveDataContainer.Instance.gameData.ChangeSector(GetRandomScenarioDataIndex());
            SaveGame();
            TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.WORLDMAP, true);
        }
    }

    /// <summary>
    /// Sends the run to the game-over scene. The result is marked as a loss, and session playtime
    /// is added to the save, only when the analytics manager exists. isChangingScreen is set first
    /// so surrender can no longer be offered.
    /// </summary>
    public void GameOverLose()
    {
        if (TG_DeltaDNAManager.Instance)
        {
            TG_DeltaDNAManager.Instance.gameAnalytics.gameResult = "LOSE";
            TG_TimerManager.Instance.StopSessionPlaytimeRecording();
            TG_SaveDataContainer.Instance.gameData.PlayTime += TG_TimerManager.Instance.playTimeSession;
        }
        isChangingScreen = true;
        TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.GAMEOVER, true);
    }

    /// <summary>
    /// Offers surrender only when no scene change is under way and the first node arrival has
    /// finished. Confirming disables the settings navigation, marks the save as surrendered and
    /// ends the run as a loss.
    /// </summary>
    public void PrepareSurrender()
    {
        if (!isChangingScreen && finishLoadingIn)
        {
            TG_ConfirmationUI.Instance.SetVisibility(true);
            TG_ConfirmationUI.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
            TG_ConfirmationUI.Instance.AssignButtonsAction(() =>
            {
                worldMapUI.settingUI.DisableNavigationButtons();
                TG_SaveDataContainer.Instance.gameData.isSurrendered = true;
                GameOverLose();
            }); // Ok
        }
    }

    /// <summary>
    /// Records the previous overlay before switching. Only INVENTORY and SETTING change the
    /// controller state, so going back to NONE leaves the controller in whatever state it last had.
    /// </summary>
    public void ChangeSpecialState(SpecialFlowState newState)
    {
        previousSpecialState = currentSpecialState;
        currentSpecialState = newState;
        if (TG_ControllerInputManager.Instance != null)
        {
            if (currentSpecialState == SpecialFlowState.INVENTORY)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.INVENTORY_WORLD_MAP);
            }
            else if (currentSpecialState == SpecialFlowState.SETTING)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SETTING_WORLD_MAP);
            }
        }
    }

    /// <summary>
    /// Lighting is updated first, then the mode is recorded and the controller state is changed.
    /// Switching to WORLD with a joystick calls SelectNextNode on currentNode, so currentNode must
    /// be set at that point.
    /// </summary>
    public void ChangeNormalState(NormalFlowState newState)
    {
        ChangeChromaState(newState);
        previousNormalState = currentNormalState;
        currentNormalState = newState;
        if (TG_ControllerInputManager.Instance != null)
        {
            if (currentNormalState == NormalFlowState.WORLD)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.NODE_SELECT);
                if (TG_ControllerInputManager.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
                {
                    currentNode.SelectNextNode();
                }
            }
            else if (currentNormalState == NormalFlowState.EVENT)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.DIALOGUE);
            }
            else if (currentNormalState == NormalFlowState.REST)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.RESTING);
            }
            else if (currentNormalState == NormalFlowState.SHOP)
            {
                TG_ControllerInputManager.Instance.ChangeStateController(TG_ControllerInputManager.State.SHOP_WORLD_MAP);
            }
        }

    }

    /// <summary>
    /// Looks up the world-map chroma manager again if the earlier lookup gave null. Nothing is done
    /// if it is still null.
    /// </summary>
    public void ChangeChromaState(NormalFlowState newState)
    {
        if (chromaManager == null)
        {
            chromaManager = TG_ChromaManager.Instance as TG_ChromaManagerWorldMap;
        }

        if (chromaManager != null)
        {
            if (newState == NormalFlowState.EVENT)
            {
                chromaManager.EventChroma();
            }
            else if (newState == NormalFlowState.REST)
            {
                chromaManager.RestingChroma();
            }
            else if (newState == NormalFlowState.SHOP)
            {
                chromaManager.ShopChroma();
            }
            else if (newState == NormalFlowState.WORLD)
            {
                chromaManager.NormalChroma();
            }
        }
    }

    /// <summary>
    /// Only refreshes the health display from save data. The values themselves are changed
    /// elsewhere.
    /// </summary>
    public void SetHealth()
    {
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
    }

    /// <summary>
    /// Resumes after a restore. With no saved node, it behaves like a fresh map: it snaps to the
    /// start, and in sector 1 it opens the stored starting passage without the fallback name Init
    /// uses. With a saved node, it re-enters that node without animation, handling event and battle
    /// arrival but not reopening a shop.
    /// </summary>
    public void GoToLastNode()
    {
        if (currentNode == null)
        {
            MoveToNode(mapNodeManager.StartingNode, true, true, true, false);
            if (TG_SaveDataContainer.Instance.gameData.CurrentSectorNum == 1)
            {
                worldMapUI.eventUI.ShowUI();
                StartEvent(TG_SaveDataContainer.Instance.gameData.StartingEventPassage);
            }
        }
        else
        {
            MoveToNode(currentNode, false, false, true, false);
        }
    }

    /// <summary>
    /// Moves to a node, guided by the save's interactedWithNode flag, which
    /// SaveGameAfterPassingNode sets once a node's content is finished. When the flag is set and
    /// the target is the current node (a reload after finishing it), a shop node can reopen its
    /// shop and all arrival content is skipped. When the flag is set and the target is another
    /// node, the move is committed and saved before the node's content runs. When the flag is
    /// clear, the current node's content is still pending, so it runs again with the caller's
    /// flags.
    /// </summary>
    public void MoveToNode(TG_Node targetNode, bool ignoreNodeEvent = false, bool ignoreNodeBattle = false, bool ignoreNodeShop = false, bool doMovementAnimation = true)
    {
        if (TG_SaveDataContainer.Instance.gameData.interactedWithNode)
        {
            if (currentNode == targetNode)
            {
                // The starting node is left out of the shop check. It still goes through the same
                // skip-everything move.
                if (targetNode != mapNodeManager.StartingNode)
                {
                    if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.SHOP)
                    {
                        if (!ignoreNodeShop)
                        {
                            persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.SHOP;
                            OpenShop();
                        }
                        // Whether or not the shop was reopened, the shop node's button is left
                        // clickable after this path.
                        targetNode.button.interactable = true;
                    }
                }
                StartCoroutine(DoMoveToNode(targetNode, true, true, false));
            }
            else
            {
                // The current node's button and its outgoing buttons are locked before leaving, so
                // no second node can be chosen while this move is saved and animated.
                if (currentNode != null)
                {
                    foreach (TG_Node nextNode in currentNode.m_NextNodes)
                    {
                        nextNode.button.interactable = false;
                    }
                    currentNode.button.interactable = false;
                }
                // The new position is saved with interactedWithNode cleared. If the game closes
                // during this node's content, the restore lands here and runs the content again.
                TG_SaveDataContainer.Instance.gameData.SetLastNodePosition(targetNode.xIndex, targetNode.yIndex);
                TG_SaveDataContainer.Instance.gameData.interactedWithNode = false;
                SaveGame();
                StartCoroutine(DoMoveToNode(targetNode, ignoreNodeEvent, ignoreNodeBattle, doMovementAnimation));
            }
        }
        else
        {
            // Records the position without saving and without locking buttons, so the node's
            // content runs with the caller's flags.
            TG_SaveDataContainer.Instance.gameData.SetLastNodePosition(targetNode.xIndex, targetNode.yIndex);
            StartCoroutine(DoMoveToNode(targetNode, ignoreNodeEvent, ignoreNodeBattle, doMovementAnimation));
        }

    }

    /// <summary>
    /// Does the move and then handles arrival. It sets currentNode first, so every seed drawn later
    /// comes from the target node. It moves the camera and character, unlocks the next nodes, and
    /// then runs the event, shop, rest or battle logic for the node type.
    /// </summary>
    public IEnumerator DoMoveToNode(TG_Node targetNode, bool ignoreNodeEvent, bool ignoreNodeBattle, bool doMovementAnimation)
    {
        currentNode = targetNode;
        currentNode.SetNextNodeNavigation();

        // Camera
        float cameraYPos = -currentNode.transform.localPosition.y;
        Vector3 targetPos;
        if (cameraYPos > maxMovableDownPos)
        {
            // The two clamped cases build the target from a Vector2, so their z is 0. The
            // unclamped case keeps the map's current z.
            targetPos = new Vector2(mapMovables.localPosition.x, maxMovableDownPos);
        }
        else if (cameraYPos <= -mapNodeManager.FinalNode.transform.localPosition.y)
        {
            targetPos = new Vector2(mapMovables.localPosition.x, -mapNodeManager.FinalNode.transform.localPosition.y);
        }
        else
        {
            targetPos = new Vector3(mapMovables.localPosition.x, cameraYPos, mapMovables.localPosition.z);
        }

        // The animated path scrolls the map for 0.6 seconds and then walks the character for 1
        // second. WaitForCompletion makes the two happen one after the other.
        if (doMovementAnimation)
        {
            isMovingToNode = true;
            yield return mapMovables.DOLocalMove(targetPos, 0.6f).WaitForCompletion();

            // Movable
            yield return charaObject.transform.DOLocalMove(targetNode.transform.localPosition, 1f).WaitForCompletion();
            isMovingToNode = false;
        }

        // Both positions are snapped whether or not the animation ran. The character is snapped by
        // world position, so it lands exactly on the node even with no tween.
        mapMovables.localPosition = targetPos;
        charaObject.transform.position = targetNode.transform.position;
        // Waits one frame before unlocking nodes and starting arrival logic.
        yield return null;

        foreach (TG_Node nextNode in currentNode.m_NextNodes)
        {
            nextNode.button.interactable = true;
        }

        // The starting node has special handling. In sector 1, a finished battle there came from
        // the opening event, so it is counted, reported, marked as a normal battle and passed to
        // EndEvent for rewards or defeat. In every case, the arrival logic below is then skipped
        // for the starting node.
        if (targetNode == mapNodeManager.StartingNode)
        {
            if (TG_SaveDataContainer.Instance.gameData.CurrentSectorNum == 1)
            {
                if (persistents.battlePersistents.haveDoneBattle)
                {
                    TG_SaveDataContainer.Instance.gameData.BattleAmount_Count++;
                    if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                    {
                        TG_SaveDataContainer.Instance.gameData.WinBattleAmount_Count++;
                    }
                    if (TG_DeltaDNAManager.Instance)
                    {
                        TG_DeltaDNAManager.Instance.battleAnalytics.playTime = TG_TimerManager.Instance.playTimeBattle;
                        TG_DeltaDNAManager.Instance.SendCurrentBattleAnalytics();
                    }

                    ignoreNodeEvent = true;
                    ignoreNodeBattle = true;
                    persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
                    EndEvent();
                }
            }
            else
            {
                ignoreNodeEvent = true;
                ignoreNodeBattle = true;
            }
        }

        // Arrival handling for events. haveDoneEvent is cleared first, so the node counts as
        // having an unfinished event until EndEvent sets it again.
        if (!ignoreNodeEvent)
        {
            persistents.eventPersistents.haveDoneEvent = false;
            if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.EVENT)
            {
                // If the last event type is NORMAL_BATTLE, this is a return from a battle that
                // this event node started. The event is not regenerated, and the battle block
                // below handles the result.
                if (persistents.eventPersistents.lastEventType != TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE)
                {
                    // show one time event passage
                    string customEvent = scenarioDataContainer.scenarioData.GetCampaignCustomEventFromScenarioDataIndexAndYPos(GetCurrentSectorNum(), GetCurrentSectorScenarioDataIndex(), targetNode.nodeData.NodeYIndex, TG_SaveDataContainer.Instance.gameData.CommanderID);
                    List<string> seenRandomedEvents = TG_SaveDataContainer.Instance.gameData.seenRandomEvents;
                    targetNode.nodeData.GenerateEventData(GetRandomBiome(), customEvent, seenRandomedEvents);
                    string randomEventPassage = targetNode.nodeData.NodeEventPassageName;
                    TG_SaveDataContainer.Instance.gameData.AddSeenRandomEvents(randomEventPassage);
                    persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.EVENT;
                    worldMapUI.eventUI.ShowUI();
                    StartEvent(randomEventPassage);
                }
            }
            else if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.SHOP)
            {
                // Shop nodes generate their data, mark the last event type as SHOP and play the
                // shop's passage. OpenShop is reached later through the event UI callback.
                targetNode.nodeData.GenerateShopData(GetRandomBiome());
                string shopEventPassage = targetNode.nodeData.NodeEventPassageName;
                persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.SHOP;
                worldMapUI.eventUI.ShowUI();
                StartEvent(shopEventPassage);
                targetNode.button.interactable = true;
            }
            else if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.REST)
            {
                OpenRest();
            }
        }

        // Arrival handling for battles, driven by battlePersistents. If no battle has been fought
        // yet, the pre-battle passage is started. If a battle has been fought, it is a return from
        // the battle scene: the battle is counted, health is refreshed, and the win or lose
        // follow-up is played.
        if (!ignoreNodeBattle)
        {

            // On event nodes, only battles that the event itself started are handled here. They
            // are recognised by lastEventType still being NORMAL_BATTLE.
            if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.EVENT)
            {
                if (persistents.battlePersistents.haveDoneBattle)
                {
                    if (persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE)
                    {
                        SetHealth();
                        TG_SaveDataContainer.Instance.gameData.BattleAmount_Count++;
                        if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                        {
                            TG_SaveDataContainer.Instance.gameData.WinBattleAmount_Count++;
                        }
                        if (TG_DeltaDNAManager.Instance)
                        {
                            TG_DeltaDNAManager.Instance.battleAnalytics.playTime = TG_TimerManager.Instance.playTimeBattle;
                            TG_DeltaDNAManager.Instance.SendCurrentBattleAnalytics();
                        }
                        if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                        {
                            string winEventID = persistents.eventPersistents.battleWinEventID;
                            // An empty follow-up ID means there is no follow-up passage. EndEvent
                            // then runs directly and hands out rewards.
                            if (winEventID != "")
                            {
                                worldMapUI.eventUI.ShowUI();
                                StartEvent(winEventID);
                            }
                            else
                            {
                                EndEvent();
                            }
                        }
                        else
                        {
                            // On a loss with no follow-up passage, EndEvent sees a non-win battle
                            // and ends the run through GameOverLose.
                            string loseEventID = persistents.eventPersistents.battleLoseEventID;
                            if (loseEventID != "")
                            {
                                worldMapUI.eventUI.ShowUI();
                                StartEvent(loseEventID);
                            }
                            else
                            {
                                EndEvent();
                            }
                        }
                    }
                }
            }
            else if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.BATTLE || targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.ELITE)
            {
                // Normal and elite nodes that have not been fought generate their battle data.
                // Normal battles receive the seen-battle list, and both set lastEventType to the
                // matching battle type. The passage is recorded as seen before it plays.
                if (!persistents.battlePersistents.haveDoneBattle)
                {
                    // show battle to start event
                    string battleEventPassage;
                    if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.BATTLE)
                    {
                        List<string> seenBattleEvents = TG_SaveDataContainer.Instance.gameData.seenBattleEvents;
                        targetNode.nodeData.GenerateBattleData(GetRandomBiome(), seenBattleEvents);
                        persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
                    }
                    else if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.ELITE)
                    {
                        targetNode.nodeData.GenerateEliteData();
                        persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.ELITE_BATTLE;
                    }
                    battleEventPassage = targetNode.nodeData.NodeEventPassageName;

                    // add to seen battle events
                    TG_SaveDataContainer.Instance.gameData.AddSeenBattleEvents(battleEventPassage);

                    worldMapUI.eventUI.ShowUI();
                    StartEvent(battleEventPassage);
                }
                else
                {
                    // Back from a normal or elite battle. Elite wins are also counted as elite
                    // encounters before the follow-up plays.
                    TG_SaveDataContainer.Instance.gameData.BattleAmount_Count++;
                    if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                    {
                        TG_SaveDataContainer.Instance.gameData.WinBattleAmount_Count++;
                    }
                    if (TG_DeltaDNAManager.Instance)
                    {
                        TG_DeltaDNAManager.Instance.battleAnalytics.playTime = TG_TimerManager.Instance.playTimeBattle;
                        TG_DeltaDNAManager.Instance.SendCurrentBattleAnalytics();
                    }
                    SetHealth();

                    if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                    {
                        if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.ELITE)
                        {
                            TG_SaveDataContainer.Instance.gameData.AddEliteEncountered();
                        }
                        string winEventID = persistents.eventPersistents.battleWinEventID;
                        if (winEventID != "")
                        {
                            worldMapUI.eventUI.ShowUI();
                            StartEvent(winEventID);
                        }
                        else
                        {
                            EndEvent();
                        }
                    }
                    else
                    {
                        string loseEventID = persistents.eventPersistents.battleLoseEventID;
                        if (loseEventID != "")
                        {
                            worldMapUI.eventUI.ShowUI();
                            StartEvent(loseEventID);
                        }
                        else
                        {
                            EndEvent();
                        }
                    }
                }
            }
            else if (targetNode.nodeData.NodeType == TG_NodeData.NODETYPE.BOSS)
            {
                // A boss node generates its boss data and plays the boss passage the first time.
                if (!persistents.battlePersistents.haveDoneBattle)
                {
                    // show battle to start event
                    persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.BOSS_BATTLE;

                    targetNode.nodeData.GenerateBossData();
                    string bossEventPassage = targetNode.nodeData.NodeEventPassageName;
                    worldMapUI.eventUI.ShowUI();
                    StartEvent(bossEventPassage);
                }
                else
                {
                    // Back from a boss battle. Unlike normal and elite nodes, the win or lose
                    // event ID is played without checking whether it is empty.
                    TG_SaveDataContainer.Instance.gameData.BattleAmount_Count++;
                    if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                    {
                        TG_SaveDataContainer.Instance.gameData.WinBattleAmount_Count++;
                    }
                    if (TG_DeltaDNAManager.Instance)
                    {
                        TG_DeltaDNAManager.Instance.battleAnalytics.playTime = TG_TimerManager.Instance.playTimeBattle;
                        TG_DeltaDNAManager.Instance.SendCurrentBattleAnalytics();
                    }
                    SetHealth();

                    if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
                    {
                        string winEventID = persistents.eventPersistents.battleWinEventID;
                        worldMapUI.eventUI.ShowUI();
                        StartEvent(winEventID);
                    }
                    else
                    {
                        string loseEventID = persistents.eventPersistents.battleLoseEventID;
                        worldMapUI.eventUI.ShowUI();
                        StartEvent(loseEventID);
                    }
                }
            }
        }

        // Marks that a node arrival has been fully handled. From here on, PrepareSurrender will
        // open its dialog.
        finishLoadingIn = true;
    }

    /// <summary>
    /// Switches to EVENT before starting the passage, so the controller is in dialogue mode and the
    /// lighting matches when the passage appears.
    /// </summary>
    public void StartEvent(string passageName)
    {
        ChangeNormalState(NormalFlowState.EVENT);
        worldMapUI.eventUI.StartEventByID(passageName);
    }

    /// <summary>
    /// Opens a rest passage through the event UI. lastEventType is marked REST, so EndEvent takes
    /// its general path afterwards.
    /// </summary>
    public void StartRestEvent(string passageName)
    {
        worldMapUI.eventUI.ShowUI();
        ChangeNormalState(NormalFlowState.REST);
        persistents.eventPersistents.lastEventType = TG_EventPersistents.EVENTTYPE.REST;
        worldMapUI.eventUI.StartEventByID(passageName);
    }

    /// <summary>
    /// The single exit point for events, dispatched on lastEventType. A battle type queues rewards
    /// on a win or ends the run on a loss. END_SECTOR_EVENT moves to the next sector. Anything else
    /// closes the event, marks the node done, saves and returns to the map.
    /// </summary>
    public void EndEvent()
    {
        if (persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE || persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE || persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.BOSS_BATTLE)
        {
            if (persistents.battlePersistents.lastBattleResult == TG_BattlePersistents.BattleResult.WIN)
            {
                // A won battle queues its rewards by type. A boss gets souls, cards, a boss-sized
                // relic draft and a heal of 50% of max health, and then goes on to EndSector. An
                // elite gets souls, cards and an elite-sized relic draft. A normal battle gets
                // souls and cards. The elite and normal follow-ups save the node as passed and
                // return to WORLD.
                worldMapUI.eventUI.HideUI();
                TG_EventPersistents.EVENTTYPE battleEventType = persistents.eventPersistents.lastEventType;
                if (battleEventType == TG_EventPersistents.EVENTTYPE.BOSS_BATTLE)
                {
                    ResetRewardUI();
                    GetBattleSoulsReward(battleEventType, true);
                    DraftRandomCards(battleEventType, true, 0, false);
                    DraftRandomRelicByTierRewards(TG_EventPersistents.EVENTTYPE.BOSS_BATTLE, true, 0, false);
                    AddHealthRatio(true, 50, true);
                    CheckRewardUI(EndSector);
                }
                else if (battleEventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
                {
                    ResetRewardUI();
                    GetBattleSoulsReward(battleEventType, true);
                    DraftRandomCards(battleEventType, true, 0, false);
                    DraftRandomRelicByTierRewards(TG_EventPersistents.EVENTTYPE.ELITE_BATTLE, true, 0, false);
                    CheckRewardUI(() =>
                    {
                        SaveGameAfterPassingNode();
                        ChangeNormalState(NormalFlowState.WORLD);
                    });
                }
                else
                {
                    ResetRewardUI();
                    GetBattleSoulsReward(battleEventType, true);
                    DraftRandomCards(battleEventType, true, 0, false);
                    CheckRewardUI(() =>
                    {
                        SaveGameAfterPassingNode();
                        ChangeNormalState(NormalFlowState.WORLD);
                    });

                }
                // These resets run right after the rewards are queued, before the player takes any
                // of them. By the time the reward follow-ups run, haveDoneBattle and the event
                // state are already cleared, and destroyed cards are gone from the save.
                persistents.battlePersistents.RemoveDestroyedCardsFromSaveData();
                persistents.battlePersistents.Reset();
                persistents.eventPersistents.Reset();
            }
            else
            {
                GameOverLose();
            }
        }
        else if (persistents.eventPersistents.lastEventType == TG_EventPersistents.EVENTTYPE.END_SECTOR_EVENT)
        {
            ChangeSector();
        }
        else
        {
            worldMapUI.eventUI.HideUI();
            persistents.eventPersistents.haveDoneEvent = true;
            // Saving needs both the save container and the timer manager. Without them the node is
            // not marked as passed, but the mode still returns to WORLD.
            if (TG_SaveDataContainer.Instance && TG_TimerManager.Instance)
            {
                SaveGameAfterPassingNode();
            }
            ChangeNormalState(NormalFlowState.WORLD);
        }
    }

    /// <summary>
    /// Marks the current node as finished. The flag makes a later MoveToNode to this same node skip
    /// its content, and the stored last position is added to the passed-node list before saving.
    /// </summary>
    public void SaveGameAfterPassingNode()
    {
        TG_SaveDataContainer.Instance.gameData.interactedWithNode = true;
        TG_SaveDataContainer.Instance.gameData.AddPassedNode(TG_SaveDataContainer.Instance.gameData.lastNodePosition);
        SaveGame();
    }

    /// <summary>
    /// Stops the session timer, adds the session time measured so far to PlayTime, writes the save,
    /// and starts recording again. The saved file therefore includes playtime up to this moment.
    /// </summary>
    public void SaveGame()
    {
        TG_TimerManager.Instance.StopSessionPlaytimeRecording();
        TG_SaveDataContainer.Instance.gameData.PlayTime += TG_TimerManager.Instance.playTimeSession;
        TG_SaveDataManager.SaveGameData(TG_SaveDataContainer.Instance.gameData);
        TG_TimerManager.Instance.StartSessionPlaytimeRecording();
    }

    /// <summary>
    /// Resolves a battle asset. The ID "random" or an empty ID picks one with the current node's
    /// seed: normal battles come from the battle database by node tier and biome, and elite and
    /// boss battles come from the sector boss's lists. Any other ID is looked up directly. With a
    /// random ID and an event type other than these three, the result stays null.
    /// </summary>
    public TG_SO_BattleData GetTargetBattleData(TG_EventPersistents.EVENTTYPE battleEventType, string battleID)
    {
        TG_SO_BattleData targetBattleData = null;

        if (battleID == "random" || battleID == "")
        {
            int randomSeed = currentNode.nodeData.ReturnRandomSeed();
            if (battleEventType == TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE)
            {
                targetBattleData = battleDatabase.GetRandomBattleData(randomSeed, GetCurrentRandomNodeTier(), GetRandomBiome());
            }
            else if (battleEventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
            {
                // Get the sector battle
                battleID = GetCurrentSectorBossData().GetRandomEliteBattle(randomSeed, GetCurrentRandomNodeTier());
                targetBattleData = battleDatabase.GetBattleDataByID(battleID);
            }
            else if (battleEventType == TG_EventPersistents.EVENTTYPE.BOSS_BATTLE)
            {
                // Get the sector battle
                battleID = GetCurrentSectorBossData().GetRandomBossBattle(randomSeed);
                targetBattleData = battleDatabase.GetBattleDataByID(battleID);
            }
        }
        else if (battleID != "")
        {
            targetBattleData = battleDatabase.GetBattleDataByID(battleID);
        }

        return targetBattleData;
    }

    /// <summary>
    /// Shows the enemy preview for an event's battle. The node type decides the battle type, and
    /// event nodes and any other type count as normal battles. The army is drawn with the same node
    /// seed StartBattle uses, so the preview and the real battle draw with the same seed. The
    /// panel's start action goes through PrepareBattle.
    /// </summary>
    public void ScoutBattle(TG_Event.Battle battle)
    {
        // get the target battle data
        TG_EventPersistents.EVENTTYPE battleEventType;
        if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.BATTLE)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
        }
        else if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.ELITE)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.ELITE_BATTLE;
        }
        else if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.BOSS)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.BOSS_BATTLE;
        }
        else if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.EVENT)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
        }
        else
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
        }

        TG_SO_BattleData targetBattleData = GetTargetBattleData(battleEventType, battle._battleID);

        int seed = currentNode.nodeData.ReturnRandomSeed();
        worldMapUI.enemyInfoUI.Show();
        TG_SO_EnemyArmyData enemyArmyData = targetBattleData.GetRandomArmyData(seed);
        worldMapUI.enemyInfoUI.AssignEnemySquad(enemyArmyData.SquadList);
        List<TG_SO_RelicData> enemyRelics = GetAllEnemyRelicForCurrentBattle(targetBattleData);
        worldMapUI.enemyInfoUI.AssignEnemyRelic(enemyRelics);
        worldMapUI.enemyInfoUI.AssignObjective(targetBattleData.ObjectiveList);
        worldMapUI.enemyInfoUI.AssignOnStartBattle(() => { PrepareBattle(battle); }); // Ok
    }

    /// <summary>
    /// Uses the same mapping from node type to battle type as ScoutBattle, then starts the battle
    /// with the event's battle, win and lose IDs.
    /// </summary>
    public void PrepareBattle(TG_Event.Battle battle)
    {
        // get the target battle data
        TG_EventPersistents.EVENTTYPE battleEventType;
        if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.BATTLE)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
        }
        else if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.ELITE)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.ELITE_BATTLE;
        }
        else if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.BOSS)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.BOSS_BATTLE;
        }
        else if (currentNode.nodeData.NodeType == TG_NodeData.NODETYPE.EVENT)
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
        }
        else
        {
            battleEventType = TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE;
        }

        StartBattle(battleEventType, battle._battleID, battle._winID, battle._loseID);
    }

    /// <summary>
    /// Fills the persistents for the battle scene and loads it. The army, spawn pattern and map are
    /// all drawn with the current node's seed. The deck is built from owned cards. The win and lose
    /// follow-ups and the battle type are stored for DoMoveToNode to read after the battle. The
    /// enemy relics and stat mods are rebuilt from scratch.
    /// </summary>
    public void StartBattle(TG_EventPersistents.EVENTTYPE battleEventType, string battleID, string battleWinEventID, string battleLoseEventID)
    {
        persistents.m_ChoosenCommanderData = commanderDatabase.GetCommanderByID(TG_SaveDataContainer.Instance.gameData.CommanderID);

        TG_SO_BattleData targetBattleData = GetTargetBattleData(battleEventType, battleID);
        Debug.Log($"targetBattleData : {targetBattleData.BattleID}");

        int randomSeed = currentNode.nodeData.ReturnRandomSeed();

        persistents.battlePersistents.enemyArmyData = targetBattleData.GetRandomArmyData(randomSeed);
        persistents.battlePersistents.enemySpawnPattern = targetBattleData.GetRandomSpawnPattern(randomSeed);
        persistents.battlePersistents.currentMapData = targetBattleData.GetRandomMapData(randomSeed);
        persistents.battlePersistents.battleObjectives = targetBattleData.ObjectiveList;

        SetBattlePersistents();

        persistents.eventPersistents.battleWinEventID = battleWinEventID;
        persistents.eventPersistents.battleLoseEventID = battleLoseEventID;
        persistents.eventPersistents.lastEventType = battleEventType;

        enemyRelicPersistents.Reset();
        m_EnemyGlobalStatsMod.ResetData();
        List<TG_SO_RelicData> enemyRelics = GetAllEnemyRelicForCurrentBattle(targetBattleData);
        foreach (TG_SO_RelicData enemyRelic in enemyRelics)
        {
            enemyRelicPersistents.AddRelic(enemyRelic, true);
        }


        if (TG_DeltaDNAManager.Instance)
        {
            TG_DeltaDNAManager.Instance.ResetBattleResultAnalytics();
            TG_DeltaDNAManager.Instance.battleAnalytics.startingHealth = TG_SaveDataContainer.Instance.gameData.Health;
            TG_DeltaDNAManager.Instance.battleAnalytics.armyID = persistents.battlePersistents.enemyArmyData.ArmyID;
            TG_DeltaDNAManager.Instance.battleAnalytics.spawnPatternID = persistents.battlePersistents.enemySpawnPattern.PaternId;
            TG_DeltaDNAManager.Instance.battleAnalytics.mapName = persistents.battlePersistents.currentMapData.MapData.MapName;
            TG_DeltaDNAManager.Instance.battleAnalytics.battleID = targetBattleData.BattleID;
        }

        // The battle shows its tutorial only when the passage that started it is the configured
        // tutorial event.
        if(worldMapUI.eventUI.currentPassageName == m_TutorialSettings.m_TutorialEventName)
        {
            persistents.battlePersistents.m_ShowTutorialInBattle = true;
        }
        else
        {
            persistents.battlePersistents.m_ShowTutorialInBattle = false;
        }

        isChangingScreen = true;
        TG_ChangeScreen.Instance.ChangeScreen(TG_SceneNames.BATTLESCENE, true);
    }

    /// <summary>
    /// Builds the player's battle deck as squads, then spells, then utilities. Each owned save
    /// record adds one entry, so a card owned twice appears twice.
    /// </summary>
    public void SetBattlePersistents()
    {
        List<TG_SO_CardData> combinedCardDataList = new List<TG_SO_CardData>();

        // squad
        List<TG_SquadSaveData> ownedSquadSaveDataList = TG_SaveDataContainer.Instance.gameData.GetAllOwnedSquadSaveData();
        for (int i = 0; i < ownedSquadSaveDataList.Count; i++)
        {
            combinedCardDataList.Add(this.squadDatabase.GetCardDataById(ownedSquadSaveDataList[i].CardID));
        }

        // spell
        List<TG_SpellSaveData> ownedSpellSaveDataList = TG_SaveDataContainer.Instance.gameData.GetAllOwnedSpellSaveData();
        for (int i = 0; i < ownedSpellSaveDataList.Count; i++)
        {
            combinedCardDataList.Add(this.spellDatabase.GetCardDataById(ownedSpellSaveDataList[i].CardID));
        }

        // utility
        List<TG_UtilitySaveData> ownedUtilitySaveDataList = TG_SaveDataContainer.Instance.gameData.GetAllOwnedUtilitySaveData();
        for (int i = 0; i < ownedUtilitySaveDataList.Count; i++)
        {
            combinedCardDataList.Add(this.utilityDatabase.GetCardDataById(ownedUtilitySaveDataList[i].CardID));
        }

        persistents.battlePersistents.playerDeckList = combinedCardDataList;
    }

    /// <summary>
    /// Builds the enemy relic list: the sector's relics first, then the battle's relics repeated by
    /// their count. For example, one relic with a count of 2 adds two entries. ScoutBattle and
    /// StartBattle both call this, so the preview matches what the enemy gets.
    /// </summary>
    public List<TG_SO_RelicData> GetAllEnemyRelicForCurrentBattle(TG_SO_BattleData targetBattleData)
    {
        List<TG_SO_RelicData> enemyRelics = new List<TG_SO_RelicData>();
        List<string> relicID = new List<string>();

        // get all relic id
        foreach (TG_SO_BattleData.Relic relic in targetBattleData.RelicDataList)
        {
            for (int i = 0; i < relic.RelicCount; i++)
            {
                relicID.Add(relic.RelicData.RelicID);
            }
        }

        foreach (string id in this.scenarioDataContainer.scenarioData.GetEnemyRelicListForSector(this.GetCurrentSectorNum()))
        {
            TG_SO_RelicData relicData = this.relicDatabase.GetRelicDataByID_Enemy(id);
            enemyRelics.Add(relicData);
        }

        foreach (string id in relicID)
        {
            TG_SO_RelicData relic = this.relicDatabase.GetRelicDataByID_Enemy(id);
            enemyRelics.Add(relic);
        }

        return enemyRelics;
    }

    /// <summary>
    /// EndEvent runs first to close the shop passage. With lastEventType SHOP it takes the general
    /// path, which saves the node as passed and switches to WORLD before the mode is set to SHOP
    /// here. The shop's stock is generated only once per node, guarded by its initialized flag, so
    /// reopening shows the same items.
    /// </summary>
    public void OpenShop()
    {
        EndEvent();

        ChangeNormalState(NormalFlowState.SHOP);
        if (!currentNode.nodeData.NodeShopData.initialized)
        {
            currentNode.nodeData.GenerateShopInventory(this.gameParameters.SHOP_UPGRADED_CHANCE);
            currentNode.nodeData.NodeShopData.initialized = true;
        }
        worldMapUI.shopUI.ShowInventoryUI();

        InitShopInventory();
    }

    /// <summary>
    /// Returns to the map with no overlay, hides the shop and saves the node as passed again.
    /// </summary>
    public void FinishShopping()
    {
        ChangeNormalState(NormalFlowState.WORLD);
        ChangeSpecialState(SpecialFlowState.NONE);
        worldMapUI.shopUI.HideInventoryUI();
        SaveGameAfterPassingNode();
    }

    /// <summary>
    /// Uses the shop's cached card and relic lists when present. Otherwise it rebuilds them from
    /// the stored ID lists, squads before spells before utilities, and skips IDs the databases do
    /// not know. The purchased-ID lists and the node seed go to the shop UI together with the
    /// stock.
    /// </summary>
    public void InitShopInventory()
    {
        // init
        List<TG_SO_CardData> shopInventory = currentNode.nodeData.NodeShopData.GetDeckInventory();
        if (shopInventory == null)
        {
            shopInventory = new List<TG_SO_CardData>();
            foreach (string id in currentNode.nodeData.NodeShopData.shopSquadInventoryId)
            {
                TG_SO_CardData squadData = this.squadDatabase.GetCardDataById(id);
                if (squadData != null)
                {
                    shopInventory.Add(squadData);
                }
            }
            foreach (string id in currentNode.nodeData.NodeShopData.shopSpellInventoryId)
            {
                TG_SO_CardData spellData = this.spellDatabase.GetCardDataById(id);
                if (spellData != null)
                {
                    shopInventory.Add(spellData);
                }
            }
            foreach (string id in currentNode.nodeData.NodeShopData.shopUtilityInventoryId)
            {
                TG_SO_CardData utilityData = this.utilityDatabase.GetCardDataById(id);
                if (utilityData != null)
                {
                    shopInventory.Add(utilityData);
                }
            }
        }

        List<TG_SO_RelicData> shopInventoryRelic = currentNode.nodeData.NodeShopData.GetRelicInventory();
        if (shopInventoryRelic == null)
        {
            shopInventoryRelic = new List<TG_SO_RelicData>();
            foreach (string id in currentNode.nodeData.NodeShopData.shopRelicInventoryId)
            {
                TG_SO_RelicData relicData = this.relicDatabase.GetRelicDataByID_Player(id);
                if (relicData != null)
                {
                    shopInventoryRelic.Add(relicData);
                }
            }
        }

        List<string> purchasedSquadIdList = currentNode.nodeData.NodeShopData.purchasedSquadIdList;
        List<string> purchasedSpellIdList = currentNode.nodeData.NodeShopData.purchasedSpellIdList;
        List<string> purchasedUtilityIdList = currentNode.nodeData.NodeShopData.purchasedUtilityIdList;
        List<string> purchasedRelicIdList = currentNode.nodeData.NodeShopData.purchasedRelicIdList;

        worldMapUI.shopUI.AssignShopRandomSeed(currentNode.nodeData.ReturnRandomSeed());
        worldMapUI.shopUI.AssignShopInventory(shopInventory, shopInventoryRelic, purchasedSquadIdList, purchasedSpellIdList, purchasedUtilityIdList, purchasedRelicIdList);
    }

    /// <summary>
    /// Toggles settings. If settings are already open, the settings UI's own Back handles closing.
    /// Otherwise the mode is set to SETTING and the window is shown.
    /// </summary>
    public void ShowSettingMenu()
    {
        if (currentSpecialState == SpecialFlowState.SETTING)
        {
            worldMapUI.settingUI.Back();
        }
        else
        {
            ChangeSpecialState(SpecialFlowState.SETTING);
            worldMapUI.settingUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Restores the overlay that was active before the last overlay change.
    /// </summary>
    public void CloseSettingMenu()
    {
        ChangeSpecialState(previousSpecialState);
    }

    /// <summary>
    /// Toggles the inventory. Opening it rebuilds the contents from save data, starts in the deck
    /// view, and hides the settings window if it was showing.
    /// </summary>
    public void OpenInventory()
    {
        if (currentSpecialState == SpecialFlowState.INVENTORY)
        {
            CloseInventory();
        }
        else
        {
            ChangeSpecialState(SpecialFlowState.INVENTORY);
            InitInventory();
            worldMapUI.playerInventoryUI.StartBrowsing(TG_PlayerInventoryUI.State.DECK);
            if (worldMapUI.settingUI.IsWindowActive())
            {
                worldMapUI.settingUI.gameObject.SetActive(false);
            }
        }
    }

    public void FinishDiscarding()
    {
        worldMapUI.playerInventoryUI.EndDiscarding();
        worldMapUI.inventoryButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Refills the inventory UI from save data. Cards are listed as squads, then spells, then
    /// utilities, each paired with its misc data at the same index, and relics are handled the same
    /// way. A save entry with an unknown ID still adds an entry, so the paired lists stay aligned.
    /// </summary>
    public void InitInventory()
    {
        worldMapUI.playerInventoryUI.ShowInventoryUI();

        // deck card
        List<TG_SO_CardData> deckList = new List<TG_SO_CardData>();
        List<TG_InventoryMiscData> deckMiscList = new List<TG_InventoryMiscData>();
        // squad
        foreach (TG_SquadSaveData squadSaveData in TG_SaveDataContainer.Instance.gameData.SquadSaveData)
        {
            TG_SO_CardData squadData = this.squadDatabase.GetCardDataById(squadSaveData.CardID);
            deckList.Add(squadData);
            deckMiscList.Add(squadSaveData.inventoryMiscData);
        }

        // spell
        foreach (TG_SpellSaveData spellSaveData in TG_SaveDataContainer.Instance.gameData.SpellSaveData)
        {
            TG_SO_CardData spellData = this.spellDatabase.GetCardDataById(spellSaveData.CardID);
            deckList.Add(spellData);
            deckMiscList.Add(spellSaveData.inventoryMiscData);
        }

        // utility
        foreach (TG_UtilitySaveData utilitySaveData in TG_SaveDataContainer.Instance.gameData.UtilitySaveData)
        {
            TG_SO_CardData utilityData = this.utilityDatabase.GetCardDataById(utilitySaveData.CardID);
            deckList.Add(utilityData);
            deckMiscList.Add(utilitySaveData.inventoryMiscData);
        }

        worldMapUI.playerInventoryUI.AssignDeck(deckList, deckMiscList);

        // relic
        List<TG_SO_RelicData> relicList = new List<TG_SO_RelicData>();
        deckMiscList = new List<TG_InventoryMiscData>();
        foreach (TG_RelicSaveData relicSaveData in TG_SaveDataContainer.Instance.gameData.RelicSaveData)
        {
            TG_SO_RelicData relicData = this.relicDatabase.GetRelicDataByID_Player(relicSaveData.RelicID);
            relicList.Add(relicData);
            deckMiscList.Add(relicSaveData.inventoryMiscData);
        }

        worldMapUI.playerInventoryUI.AssignRelic(relicList, deckMiscList);
    }

    public void CloseInventory()
    {
        ChangeSpecialState(SpecialFlowState.NONE);
        worldMapUI.playerInventoryUI.HideInventoryUI();
    }

    /// <summary>
    /// Shows the inventory for discarding and hides the inventory button. UI siblings later in the
    /// hierarchy draw on top, so the inventory is moved up to the drafting panel's index when it is
    /// below it. For example, an inventory at index 3 and a drafting panel at index 5 puts the
    /// inventory at 5.
    /// </summary>
    public void StartSquadDiscard()
    {
        worldMapUI.playerInventoryUI.ShowInventoryUI();
        if(worldMapUI.playerInventoryUI.transform.GetSiblingIndex() < worldMapUI.draftingUI.transform.GetSiblingIndex())
        {
            worldMapUI.playerInventoryUI.transform.SetSiblingIndex(worldMapUI.draftingUI.transform.GetSiblingIndex());
        }
        worldMapUI.inventoryButton.gameObject.SetActive(false);
    }

    public void StartSpellDiscard()
    {
        worldMapUI.playerInventoryUI.ShowInventoryUI();
        worldMapUI.inventoryButton.gameObject.SetActive(false);
    }

    public void StartUtilityDiscard()
    {
        worldMapUI.playerInventoryUI.ShowInventoryUI();
        worldMapUI.inventoryButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// A forced relic discard hides the inventory button, so the player cannot back out through it.
    /// </summary>
    public void StartRelicDiscard(bool forced)
    {
        worldMapUI.playerInventoryUI.ShowInventoryUI();
        worldMapUI.inventoryButton.gameObject.SetActive(forced ? false : true);
    }

    /// <summary>
    /// Enters REST mode and starts the rest UI. FinishResting returns to WORLD and saves the node
    /// as passed.
    /// </summary>
    public void OpenRest()
    {
        ChangeNormalState(NormalFlowState.REST);
        worldMapUI.restUI.StartResting();
    }

    public void FinishResting()
    {
        ChangeNormalState(NormalFlowState.WORLD);
        SaveGameAfterPassingNode();
    }

    /// <summary>
    /// Starts a squad draft in EVENT mode. The seed offset (0 to 999) comes from the node seed, and
    /// the global random state is put back afterwards, so the offset is the same on every reload.
    /// </summary>
    public void DoSquadDrafting(List<TG_SO_CardData> squadDraftTempDataList)
    {
        ChangeNormalState(NormalFlowState.EVENT);

        worldMapUI.draftingUI.ShowDraftingUI(true);

        // random seed offset
        UnityEngine.Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed());
        int seedOffset = UnityEngine.Random.Range(0, 1000);
        UnityEngine.Random.state = state;
        worldMapUI.draftingUI.SetRandomSeed(seedOffset);

        worldMapUI.draftingUI.StartCardDrafting(squadDraftTempDataList);
    }

    /// <summary>
    /// The order matters: the mode returns to WORLD, the after-draft action runs, the panel is
    /// hidden and cleared, the skip soul reward is reset, and only then does the reward list check
    /// for options left to take.
    /// </summary>
    public void FinishDrafting()
    {
        ChangeNormalState(NormalFlowState.WORLD);
        worldMapUI.draftingUI.ExecuteAfterDraftingAction();
        worldMapUI.draftingUI.HideDraftingUI();
        worldMapUI.draftingUI.ClearCards();
        worldMapUI.draftingUI.ResetSoulRewardIfSkipped();
        worldMapUI.rewardUI.CheckRemainingOptions();
    }

    /// <summary>
    /// Picks up to STARTING_MAX_UPGRADE_CHOICES distinct upgrade choices, removing each pick from a
    /// copy so it cannot come up twice. With 5 choices and a maximum of 3, three different ones are
    /// picked. These draws use the unseeded global random. The drafting panel is then raised above
    /// the inventory. A squad with no upgrade choices only logs a message.
    /// </summary>
    public void DoSquadUpgrade(TG_SO_SquadData squadData)
    {
        int amount = this.gameParameters.STARTING_MAX_UPGRADE_CHOICES;
        if (squadData.SquadUpgradeChoiceData.Count > 0)
        {
            ChangeNormalState(NormalFlowState.EVENT);

            List<TG_SO_SquadData> upgradeChoiceTempList = new List<TG_SO_SquadData>();
            List<TG_SO_SquadData> upgradeChoiceTempList2 = new List<TG_SO_SquadData>(squadData.SquadUpgradeChoiceData);
            if (upgradeChoiceTempList2.Count < amount)
            {
                amount = upgradeChoiceTempList2.Count;
            }
            for (int i = 0; i < amount; i++)
            {
                int index = UnityEngine.Random.Range(0, upgradeChoiceTempList2.Count);
                upgradeChoiceTempList.Add(upgradeChoiceTempList2[index]);
                upgradeChoiceTempList2.RemoveAt(index);
            }

            this.worldMapUI.draftingUI.ShowDraftingUI(true);

            if (this.worldMapUI.draftingUI.transform.GetSiblingIndex() < this.worldMapUI.playerInventoryUI.transform.GetSiblingIndex())
            {
                this.worldMapUI.draftingUI.transform.SetSiblingIndex(this.worldMapUI.playerInventoryUI.transform.GetSiblingIndex());
            }
        }
        else
        {
            Debug.Log("Unit already at max level");
        }
    }

    public void FinishUpgrade()
    {
        worldMapUI.playerInventoryUI.FinishUpgrading();
        worldMapUI.inventoryButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the reward list before a new set of rewards is queued.
    /// </summary>
    public void ResetRewardUI()
    {
        worldMapUI.rewardUI.ResetRewardUI();
    }

    /// <summary>
    /// Shows the queued rewards with an action to run once they are taken. A single reward is
    /// triggered right away. With several, the UI checks which are left. With none queued, nothing
    /// is shown and the action is not passed on.
    /// </summary>
    public void CheckRewardUI(Action actionAfterTakingReward)
    {
        if (this.worldMapUI.rewardUI.CurrentSpawnedButtonIndex > 0)
        {
            this.worldMapUI.rewardUI.ShowRewardUI(actionAfterTakingReward);

            if (this.worldMapUI.rewardUI.CurrentSpawnedButtonIndex == 1)
            {
                this.worldMapUI.rewardUI.RunFirstButtonInList();
            }
            else
            {
                this.worldMapUI.rewardUI.CheckRemainingOptions();
            }
        }
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only general random drafting).</param>
    public void GetRandomCardByDistributionTier(bool useCurrentTier, int tier = 0, bool forced = false)
    {
        int targetTier = tier;
        if (useCurrentTier)
        {
            targetTier = GetCurrentRandomNodeTier();
        }
        TG_SO_CardData cardDraftData = this.rewardResultManager.GetRandomCardByRewardDistributionTier(currentNode.nodeData.ReturnRandomSeed(), targetTier);
        int soulReward = (int)(cardDraftData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddCardReward(cardDraftData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed());
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { cardDraftData });
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
        });
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only general random drafting).</param>
    public void DraftRandomCards(TG_EventPersistents.EVENTTYPE eventType, bool useCurrentTier, int tier = 0, bool forced = false)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed());

        TG_TierRewards tierRewards = GetTierRewards(eventType, useCurrentTier, tier);
        int draftAmount = this.gameParameters.GENERAL_DRAFTING_REWARD_CHOICE_AMOUNT;

        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        for (int i = 0; i < draftAmount; i++)
        {
            TG_SO_CardData cardDraftData = null;

            (TG_CardType, int, int) cardReward = tierRewards.GetCardReward(true, true, true);
            if (cardReward.Item1 == TG_CardType.SQUAD)
            {
                cardDraftData = this.squadDatabase.GetRandomCardFromDraftablePool(cardReward.Item2, cardReward.Item3, cardDataList);
            }
            else if (cardReward.Item1 == TG_CardType.SPELL)
            {
                cardDraftData = this.spellDatabase.GetRandomCardFromDraftablePool(cardReward.Item2, cardReward.Item3, cardDataList);
            }
            else if (cardReward.Item1 == TG_CardType.UTILITY)
            {
                cardDraftData = this.utilityDatabase.GetRandomCardFromDraftablePool(cardReward.Item2, cardReward.Item3, cardDataList);
            }
            cardDataList.Add(cardDraftData);
        }

        int soulReward = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            soulReward += (int)(cardDataList[i].ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        soulReward /= cardDataList.Count;

        worldMapUI.rewardUI.AddCardDrafting(soulReward,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed());
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(cardDataList);
        });
        UnityEngine.Random.state = state;
    }

    /// <summary>
    /// Stores the action to run after discarding, then opens the inventory for discarding.
    /// </summary>
    public void DiscardChosenCard(bool forced, Action afterDiscardAction = null)
    {
        this.worldMapUI.playerInventoryUI.AssignAfterDiscardingAction(afterDiscardAction);
        DoDiscardChosenCard(forced);
    }

    /// <summary>
    /// The inventory is rebuilt first, so the discard list shows the current save. The view starts
    /// on all card types, and a forced discard hides the inventory button.
    /// </summary>
    public void DoDiscardChosenCard(bool forced)
    {
        // init
        this.InitInventory();

        worldMapUI.playerInventoryUI.StartDiscarding(TG_PlayerInventoryUI.State.DECK, forced);
        worldMapUI.playerInventoryUI.ShowDeckBasedOnCardTypeFilter(TG_CardType.ALL);
        worldMapUI.inventoryButton.gameObject.SetActive(forced ? false : true);
    }

    /// <summary>
    /// As a reward, the level-up is queued as a reward button and runs only when that button is
    /// used. Otherwise it starts right away. Either way, the after-level-up action is stored just
    /// before the upgrade begins.
    /// </summary>
    public void LevelUpChosenCard(bool isReward, bool forced, TG_CardType cardType, Action afterLevelupAction = null)
    {
        if (isReward)
        {
            worldMapUI.rewardUI.AddChosenCardLevelup(cardType,
            () =>
            {
                worldMapUI.playerInventoryUI.AssignAfterUpgradingAction(afterLevelupAction);
                DoLevelUpChosenCard(forced, cardType);
            });
        }
        else
        {
            worldMapUI.playerInventoryUI.AssignAfterUpgradingAction(afterLevelupAction);
            DoLevelUpChosenCard(forced, cardType);
        }
    }

    /// <summary>
    /// The inventory is rebuilt, upgrade mode starts, the deck is filtered to the given card type
    /// and the filter buttons are hidden so the filter cannot be changed. A forced upgrade also
    /// hides the inventory button.
    /// </summary>
    public void DoLevelUpChosenCard(bool forced, TG_CardType cardType)
    {
        // init
        this.InitInventory();

        worldMapUI.playerInventoryUI.StartUpgrading(TG_PlayerInventoryUI.State.DECK, forced);

        worldMapUI.playerInventoryUI.ShowDeckBasedOnCardTypeFilter(cardType);
        worldMapUI.playerInventoryUI.SetFilterButtonVisibility(false);

        worldMapUI.inventoryButton.gameObject.SetActive(forced ? false : true);
        worldMapUI.rewardUI.CheckRemainingOptions();
    }

    public void LevelUpRandomCard(bool isReward, int randomSeedOffset, TG_CardType cardType, Action afterLevelupAction = null)
    {
        if (isReward)
        {
            worldMapUI.rewardUI.AddRandomCardLevelup(cardType,
            () =>
            {
                worldMapUI.playerInventoryUI.AssignAfterUpgradingAction(afterLevelupAction);
                DoLevelUpRandomCard(randomSeedOffset, cardType);
            });
        }
        else
        {
            worldMapUI.playerInventoryUI.AssignAfterUpgradingAction(afterLevelupAction);
            DoLevelUpRandomCard(randomSeedOffset, cardType);
        }
    }

    /// <summary>
    /// Picks one owned card to upgrade and offers two upgrade choices. The card is chosen with the
    /// node seed plus the offset. The two choices are chosen with the card's own saved seed, so
    /// they depend on the card and not on the node.
    /// </summary>
    public void DoLevelUpRandomCard(int randomSeedOffset, TG_CardType cardType)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        TG_CardType targetCardType;

        if (cardType == TG_CardType.ALL)
        {
            // Random.Range with integers excludes the upper bound, so this returns 0, 1 or 2, one
            // value for each card type. The final else cannot be reached with this range.
            int cardTypeRand = UnityEngine.Random.Range(0, 3);
            if (cardTypeRand == 0)
            {
                targetCardType = TG_CardType.SQUAD;
            }
            else if (cardTypeRand == 1)
            {
                targetCardType = TG_CardType.SPELL;
            }
            else if (cardTypeRand == 2)
            {
                targetCardType = TG_CardType.UTILITY;
            }
            else
            {
                targetCardType = TG_CardType.SQUAD;
            }
        }
        else
        {
            targetCardType = cardType;
        }

        TG_DeckCardSaveData targetCardSaveData = null;
        List<TG_SO_CardData> cardChoices = null;
        TG_SO_CardData baseCardData = null;
        if (targetCardType == TG_CardType.SQUAD)
        {
            List<TG_SquadSaveData> squadList = TG_SaveDataContainer.Instance.gameData.SquadSaveData;
            int cardDataIndex = UnityEngine.Random.Range(0, squadList.Count);
            targetCardSaveData = squadList[cardDataIndex];
            TG_SO_SquadData targetCardData = this.squadDatabase.GetCardDataById<TG_SO_SquadData>(targetCardSaveData.CardID);
            cardChoices = targetCardData.GetUpgradeChoices()?.Cast<TG_SO_CardData>().ToList();
            baseCardData = targetCardData;
        }
        else if (targetCardType == TG_CardType.SPELL)
        {
            List<TG_SpellSaveData> spellList = TG_SaveDataContainer.Instance.gameData.SpellSaveData;
            int cardDataIndex = UnityEngine.Random.Range(0, spellList.Count);
            targetCardSaveData = spellList[cardDataIndex];
            TG_SO_SpellData targetCardData = this.spellDatabase.GetCardDataById<TG_SO_SpellData>(targetCardSaveData.CardID);
            cardChoices = targetCardData.GetUpgradeChoices()?.Cast<TG_SO_CardData>().ToList();
            baseCardData = targetCardData;
        }
        else if (targetCardType == TG_CardType.UTILITY)
        {
            List<TG_UtilitySaveData> utilityList = TG_SaveDataContainer.Instance.gameData.UtilitySaveData;
            int cardDataIndex = UnityEngine.Random.Range(0, utilityList.Count);
            targetCardSaveData = utilityList[cardDataIndex];
            TG_SO_UtilityCardData targetCardData = this.utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>(targetCardSaveData.CardID);
            cardChoices = targetCardData.GetUpgradeChoices()?.Cast<TG_SO_CardData>().ToList();
            baseCardData = targetCardData;
        }

        if (cardChoices != null)
        {
            // A nested save and restore of the random state around the card-seeded draws. The
            // first choice is removed before the second draw, so the two choices are different
            // entries.
            Random.State state2 = UnityEngine.Random.state;
            UnityEngine.Random.InitState(targetCardSaveData.RandomSeed);

            int cardDataIndex = UnityEngine.Random.Range(0, cardChoices.Count);
            TG_SO_CardData upgradeChoiceData1 = cardChoices[cardDataIndex];
            cardChoices.RemoveAt(cardDataIndex);
            cardDataIndex = UnityEngine.Random.Range(0, cardChoices.Count);
            TG_SO_CardData upgradeChoiceData2 = cardChoices[cardDataIndex];

            UnityEngine.Random.state = state2;

            worldMapUI.upgradePanel.ShowUpgradePanel();
            worldMapUI.upgradePanel.ShowUpgradeChoices(targetCardSaveData.inventoryMiscData.uniqueID, baseCardData, upgradeChoiceData1, upgradeChoiceData2);
        }

        // The random state from before this method is restored last, after the nested restore.
        worldMapUI.rewardUI.CheckRemainingOptions();
        UnityEngine.Random.state = state;
    }

    /// <summary>
    /// Queues one squad reward of the given tier, drawn with the plain node seed. The drafting
    /// panel it opens is seeded with the node seed plus the offset.
    /// </summary>
    public void GetRandomSquadByTier(bool useCurrentTier, int tier = 0, bool forced = false, int randomSeedOffset = 0)
    {
        TG_SO_CardData squadData = this.rewardResultManager.GetRandomSquadByCardTier(currentNode.nodeData.ReturnRandomSeed(), tier);
        int soulReward = (int)(squadData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddSquadReward((TG_SO_SquadData)squadData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { squadData });
        });
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only general random drafting).</param>
    public void DraftRandomSquad(bool useCurrentTier, int tier = 0, bool forced = false, int randomSeedOffset = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));

        int targetTier = tier;
        if (useCurrentTier)
        {
            targetTier = GetCurrentRandomNodeTier();
        }
        int draftAmount = this.gameParameters.GENERAL_DRAFTING_REWARD_CHOICE_AMOUNT;

        TG_TierRewards tierRewards = this.nodeTierManager.GetRandomBattleTierReward(targetTier);
        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        for (int i = 0; i < draftAmount; i++)
        {
            (TG_CardType, int, int) cardReward = tierRewards.GetCardReward(true, false, false);
            TG_SO_CardData squadDraftData = this.squadDatabase.GetRandomCardFromDraftablePool(cardReward.Item2, cardReward.Item3, cardDataList);
            cardDataList.Add(squadDraftData);
        }

        int soulReward = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            soulReward += (int)(cardDataList[i].ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        soulReward /= cardDataList.Count;

        worldMapUI.rewardUI.AddSquadDrafting(cardDataList, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(cardDataList);
        });
        UnityEngine.Random.state = state;
    }

    /// <summary>
    /// Queues a specific squad as a reward, looked up by ID.
    /// </summary>
    public void AcquireSquadById(string id, bool forced = false)
    {
        TG_SO_SquadData squadData = this.rewardResultManager.GetSquadByID(id);
        int soulReward = (int)(squadData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddSquadReward(squadData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed());
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { squadData });
        });
    }

    /// <summary>
    /// Queues one spell of the given tier. Both the pick and the drafting panel use the node seed
    /// plus the offset.
    /// </summary>
    public void GetRandomSpellByTier(bool useCurrentTier, int tier = 0, bool forced = false, int randomSeedOffset = 0)
    {
        TG_SO_CardData spellData = this.rewardResultManager.GetRandomSpellByCardTier(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset), tier);
        int soulReward = (int)(spellData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddSpellReward((TG_SO_SpellData)spellData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { spellData });
        });
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only general random drafting).</param>
    public void DraftRandomSpell(bool useCurrentTier, int tier = 0, bool forced = false, int randomSeedOffset = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));

        int targetTier = tier;
        if (useCurrentTier)
        {
            targetTier = GetCurrentRandomNodeTier();
        }
        int draftAmount = this.gameParameters.GENERAL_DRAFTING_REWARD_CHOICE_AMOUNT;

        TG_TierRewards tierRewards = this.nodeTierManager.GetRandomBattleTierReward(targetTier);
        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        for (int i = 0; i < draftAmount; i++)
        {
            (TG_CardType, int, int) cardReward = tierRewards.GetCardReward(false, true, false);
            TG_SO_CardData spellDraftData = this.spellDatabase.GetRandomCardFromDraftablePool(cardReward.Item2, cardReward.Item3, cardDataList);
            cardDataList.Add(spellDraftData);
        }

        int soulReward = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            soulReward += (int)(cardDataList[i].ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        soulReward /= cardDataList.Count;

        worldMapUI.rewardUI.AddSpellDrafting(cardDataList, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(cardDataList);
        });
        UnityEngine.Random.state = state;
    }

    /// <summary>
    /// Queues a specific spell as a reward, looked up by ID.
    /// </summary>
    public void AcquireSpellById(string id, bool forced = false)
    {
        TG_SO_SpellData spellData = this.rewardResultManager.GetSpellByID(id);
        int soulReward = (int)(spellData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddSpellReward(spellData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed());
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { spellData });
        });
    }

    /// <summary>
    /// Queues a specific utility card as a reward, looked up by ID.
    /// </summary>
    public void AcquireUtilityById(string id, bool forced = false)
    {
        TG_SO_UtilityCardData utilityCardData = this.rewardResultManager.GetUtilityByID(id);
        int soulReward = (int)(utilityCardData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddUtilityReward(utilityCardData, forced, () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed());
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { utilityCardData });
        });
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only general random drafting).</param>
    public void DraftRandomUtility(bool useCurrentTier, int tier = 0, bool forced = false, int randomSeedOffset = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));


        int targetTier = tier;
        if (useCurrentTier)
        {
            targetTier = GetCurrentRandomNodeTier();
        }
        int draftAmount = this.gameParameters.GENERAL_DRAFTING_REWARD_CHOICE_AMOUNT;

        TG_TierRewards tierRewards = this.nodeTierManager.GetRandomBattleTierReward(targetTier);
        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        for (int i = 0; i < draftAmount; i++)
        {
            (TG_CardType, int, int) cardReward = tierRewards.GetCardReward(false, false, true);
            TG_SO_CardData utilityDraftData = this.utilityDatabase.GetRandomCardFromDraftablePool(cardReward.Item2, cardReward.Item3, cardDataList);
            cardDataList.Add(utilityDraftData);
        }

        int soulReward = 0;
        for (int i = 0; i < cardDataList.Count; i++)
        {
            soulReward += (int)(cardDataList[i].ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        soulReward /= cardDataList.Count;

        worldMapUI.rewardUI.AddUtilityDrafting(cardDataList, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(cardDataList);
        });
        UnityEngine.Random.state = state;
    }

    /// <summary>
    /// Queues one utility card of the given tier. Both the pick and the drafting panel use the node
    /// seed plus the offset.
    /// </summary>
    public void GetRandomUtilityByCardTier(bool useCurrentTier, int tier = 0, bool forced = false, int randomSeedOffset = 0)
    {
        TG_SO_CardData utilityData = this.rewardResultManager.GetRandomUtilityByCardTier(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset), tier);
        int soulReward = (int)(utilityData.ShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddUtilityReward((TG_SO_UtilityCardData)utilityData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetRandomSeed(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartCardDrafting(new List<TG_SO_CardData>() { utilityData });
        });
    }

    /// <summary>
    /// Picks one relic of the given tier that the player does not already have. As a reward it is
    /// queued as a button; otherwise the relic draft opens right away.
    /// </summary>
    public void GetRandomRelicByRelicTier(bool isReward, int tier, bool forced = false, int randomSeedOffset = 0)
    {
        List<TG_SO_RelicData> currentRelicList = new List<TG_SO_RelicData>();
        foreach (TG_RelicController relic in this.playerRelicPersistents.ActiveRelics)
        {
            currentRelicList.Add(relic.RelicData);
        }
        TG_SO_RelicData relicData = this.relicDatabase.GetRandomRelicFromDraftablePool(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset), tier, currentRelicList);

        int soulReward = (int)(relicData.RelicShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        if (isReward)
        {
            worldMapUI.rewardUI.AddRelicReward(relicData, forced,
            () =>
            {
                worldMapUI.draftingUI.ShowDraftingUI(forced);
                worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
                worldMapUI.draftingUI.StartRelicDrafting(new List<TG_SO_RelicData>() { relicData });
            });
        }
        else
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartRelicDrafting(new List<TG_SO_RelicData>() { relicData });
        }
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only boss/elite drafting).</param>
    public void GetRandomRelicByTierRewards(TG_EventPersistents.EVENTTYPE eventType, bool isReward, bool useCurrentTier, int tier = 0, bool forced = false, Action afterDraftRelicAction = null)
    {
        int tierRewardNum = GetTierRewards(eventType, useCurrentTier, tier).GetRelicTierReward();

        List<TG_SO_RelicData> currentRelicList = new List<TG_SO_RelicData>();
        foreach (TG_RelicController relic in this.playerRelicPersistents.ActiveRelics)
        {
            currentRelicList.Add(relic.RelicData);
        }

        TG_SO_RelicData relicData = this.relicDatabase.GetRandomRelicFromDraftablePool(currentNode.nodeData.ReturnRandomSeed(), tierRewardNum, currentRelicList);
        List<TG_SO_RelicData> relicDataList = new List<TG_SO_RelicData> { relicData };

        int soulReward = (int)(relicData.RelicShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        if (isReward)
        {
            worldMapUI.rewardUI.AddRelicReward(relicData, forced,
            () =>
            {
                worldMapUI.draftingUI.AssignAfterDraftingAction(afterDraftRelicAction);
                worldMapUI.draftingUI.ShowDraftingUI(forced);
                worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
                worldMapUI.draftingUI.StartRelicDrafting(relicDataList);
            });
        }
        else
        {
            worldMapUI.draftingUI.AssignAfterDraftingAction(afterDraftRelicAction);
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartRelicDrafting(relicDataList);
        }
    }

    /// <param name="useCurrentTier">if true, will get tier based on world map node y position (for only boss/elite drafting).</param>
    public void DraftRandomRelicByTierRewards(TG_EventPersistents.EVENTTYPE eventType, bool useCurrentTier, int tier = 0, bool forced = false, Action afterDraftRelicAction = null)
    {
        int draftAmount = 0;
        if (eventType == TG_EventPersistents.EVENTTYPE.BOSS_BATTLE)
        {
            draftAmount = this.gameParameters.BOSS_RELIC_DRAFTING_REWARD_CHOICE_AMOUNT;
        }
        else if (eventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
        {
            draftAmount = this.gameParameters.ELITE_RELIC_DRAFTING_REWARD_CHOICE_AMOUNT;
        }
        else
        {
            draftAmount = this.gameParameters.GENERAL_DRAFTING_REWARD_CHOICE_AMOUNT;
        }

        List<TG_SO_RelicData> currentRelicList = new List<TG_SO_RelicData>();
        foreach (TG_RelicController relic in this.playerRelicPersistents.ActiveRelics)
        {
            currentRelicList.Add(relic.RelicData);
        }

        List<TG_SO_RelicData> relicDataList = new List<TG_SO_RelicData>();
        for (int i = 0; i < draftAmount; i++)
        {
            int tierRewardNum = GetTierRewards(eventType, useCurrentTier, tier).GetRelicTierReward();

            TG_SO_RelicData relicData = this.relicDatabase.GetRandomRelicFromDraftablePool(currentNode.nodeData.ReturnRandomSeed(), tierRewardNum, currentRelicList);
            currentRelicList.Add(relicData);
            relicDataList.Add(relicData);
        }

        int soulReward = 0;
        for (int i = 0; i < relicDataList.Count; i++)
        {
            soulReward += (int)(relicDataList[i].RelicShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        }
        // The skip reward is the integer average of the relics' skip values. For example, 40 and
        // 25 give 65 / 2 = 32.
        soulReward /= relicDataList.Count;

        worldMapUI.rewardUI.AddRelicDrafting(soulReward,
        () =>
        {
            worldMapUI.draftingUI.AssignAfterDraftingAction(afterDraftRelicAction);
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartRelicDrafting(relicDataList);
        });
    }

    /// <summary>
    /// If the relic is already owned, a filler relic from the database is offered instead. Either
    /// way, it is queued as a reward with its skip value.
    /// </summary>
    public void GetRelicById(string id, bool forced = false)
    {
        TG_SO_RelicData relicData;
        if (!TG_SaveDataContainer.Instance.gameData.CheckIfOwnRelic(id))
        {
            relicData = this.rewardResultManager.GetRelicByID(id);
        }
        else
        {
            relicData = this.relicDatabase.GetFillerRelicData();
        }

        int soulReward = (int)(relicData.RelicShopCost * this.gameParameters.DRAFTING_SKIP_SOULREWARD_MULTIPLIER);
        worldMapUI.rewardUI.AddRelicReward(relicData, forced,
        () =>
        {
            worldMapUI.draftingUI.ShowDraftingUI(forced);
            worldMapUI.draftingUI.SetSoulRewardIfSkipped(soulReward);
            worldMapUI.draftingUI.StartRelicDrafting(new List<TG_SO_RelicData>() { relicData });
        });
    }

    /// <summary>
    /// For non-negative amounts, the flat increase is added first and the multiplier applied after:
    /// souls = (amount + increase) × (1 + multiply), clamped to 0–10000 and truncated. For example,
    /// 40 with an increase of 10 and a multiplier of 0.5 gives 75. If either stat mod blocks soul
    /// gain, the amount becomes 0. A negative amount skips the modifiers and is applied at once,
    /// even if isReward is set.
    /// </summary>
    public void AddSoulsFlat(int soulsAmount, bool isReward = false, bool forced = false)
    {
        if(soulsAmount >= 0)
        {
            if (this.m_PlayerGlobalStatsMod.CanGainSoul && this.m_EnemyGlobalStatsMod.CanGainSoul)
            {
                float soulGainIncrease = this.m_PlayerGlobalStatsMod.SoulGainIncreaseMod + this.m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
                float soulGainMultiply = this.m_PlayerGlobalStatsMod.SoulGainMultiplyMod + this.m_EnemyGlobalStatsMod.SoulGainMultiplyMod;
                float souls = soulsAmount + soulGainIncrease;
                souls = souls + (souls * soulGainMultiply);
                souls = Mathf.Clamp(souls, 0, 10000);
                soulsAmount = (int)souls;
            }
            else
            {
                soulsAmount = 0;
            }
        }

        if (isReward && soulsAmount >= 0)
        {
            worldMapUI.rewardUI.AddSoulsReward(soulsAmount, forced,
            () =>
            {
                TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
                worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
                worldMapUI.rewardUI.CheckRemainingOptions();
            });
        }
        else
        {
            TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
            worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
            worldMapUI.rewardUI.CheckRemainingOptions();
        }
    }

    /// <summary>
    /// Seeds the global random around the tier-reward lookup. AddSoulsFlatRandom then reseeds with
    /// the same node seed on its own. The amount is drawn from the tier's minimum and maximum soul
    /// values.
    /// </summary>
    public void GetBattleSoulsReward(TG_EventPersistents.EVENTTYPE eventType, bool useCurrentTier, int tier = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed());

        TG_TierRewards tierRewards = GetTierRewards(eventType, useCurrentTier, tier);
        AddSoulsFlatRandom((int)tierRewards.soulReward.minValue, (int)tierRewards.soulReward.maxValue, true, false);
        UnityEngine.Random.state = state;
    }

    /// <summary>
    /// Adding one to the exclusive upper bound makes the range inclusive: a minimum of 10 and a
    /// maximum of 20 give 10 to 20. The same node seed and offset always give the same amount.
    /// </summary>
    public void AddSoulsFlatRandom(int soulsAmountMin, int soulsAmountMax, bool isReward, bool forced = false, int randomSeedOffset = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        int soulsAmount = UnityEngine.Random.Range(soulsAmountMin, soulsAmountMax + 1);
        UnityEngine.Random.state = state;

        if (soulsAmount >= 0)
        {

            if (this.m_PlayerGlobalStatsMod.CanGainSoul && this.m_EnemyGlobalStatsMod.CanGainSoul)
            {
                float soulGainIncrease = this.m_PlayerGlobalStatsMod.SoulGainIncreaseMod + this.m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
                float soulGainMultiply = this.m_PlayerGlobalStatsMod.SoulGainMultiplyMod + this.m_EnemyGlobalStatsMod.SoulGainMultiplyMod;
                float souls = soulsAmount + soulGainIncrease;
                souls = souls + (souls * soulGainMultiply);
                souls = Mathf.Clamp(souls, 0, 10000);
                soulsAmount = (int)souls;
            }
            else
            {
                soulsAmount = 0;
            }
        }

        if (isReward && soulsAmount >= 0)
        {
            worldMapUI.rewardUI.AddSoulsReward(soulsAmount, forced,
            () =>
            {
                TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
                worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
                worldMapUI.rewardUI.CheckRemainingOptions();
            });
        }
        else
        {
            TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
            worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
            worldMapUI.rewardUI.CheckRemainingOptions();
        }
    }

    /// <summary>
    /// Takes a percentage of current souls: 200 souls at 25 gives 50 before modifiers. A
    /// non-negative result is always queued as a reward. A negative ratio is applied right away as
    /// a loss, without modifiers.
    /// </summary>
    public void AddSoulsRatio(int ratio, bool forced = false)
    {
        int currentSouls = TG_SaveDataContainer.Instance.gameData.Souls;
        int soulsAmount = (int)(currentSouls * ((float)ratio / 100));

        if (soulsAmount >= 0)
        {

            if (this.m_PlayerGlobalStatsMod.CanGainSoul && this.m_EnemyGlobalStatsMod.CanGainSoul)
            {
                float soulGainIncrease = this.m_PlayerGlobalStatsMod.SoulGainIncreaseMod + this.m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
                float soulGainMultiply = this.m_PlayerGlobalStatsMod.SoulGainMultiplyMod + this.m_EnemyGlobalStatsMod.SoulGainMultiplyMod;
                float souls = soulsAmount + soulGainIncrease;
                souls = souls + (souls * soulGainMultiply);
                souls = Mathf.Clamp(souls, 0, 10000);
                soulsAmount = (int)souls;
            }
            else
            {
                soulsAmount = 0;
            }

            worldMapUI.rewardUI.AddSoulsReward(soulsAmount, forced,
            () =>
            {
                TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
                worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
                worldMapUI.rewardUI.CheckRemainingOptions();
            });
        }
        else
        {
            TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
            worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
            worldMapUI.rewardUI.CheckRemainingOptions();
        }
    }

    /// <summary>
    /// Like AddSoulsRatio, with the percentage drawn inclusively from the node seed plus the
    /// offset. For example, 10 to 20 with 300 souls gives 30 to 60 before modifiers.
    /// </summary>
    public void AddSoulsRatioRandom(int minRatio, int maxRatio, bool forced = false, int randomSeedOffset = 0)
    {
        int currentSouls = TG_SaveDataContainer.Instance.gameData.Souls;

        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        int randomRatio = UnityEngine.Random.Range(minRatio, maxRatio+1);
        UnityEngine.Random.state = state;

        int soulsAmount = (int)(currentSouls * ((float)randomRatio / 100));
        if (soulsAmount >= 0)
        {

            if (this.m_PlayerGlobalStatsMod.CanGainSoul && this.m_EnemyGlobalStatsMod.CanGainSoul)
            {
                float soulGainIncrease = this.m_PlayerGlobalStatsMod.SoulGainIncreaseMod + this.m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
                float soulGainMultiply = this.m_PlayerGlobalStatsMod.SoulGainMultiplyMod + this.m_EnemyGlobalStatsMod.SoulGainMultiplyMod;
                float souls = soulsAmount + soulGainIncrease;
                souls = souls + (souls * soulGainMultiply);
                souls = Mathf.Clamp(souls, 0, 10000);
                soulsAmount = (int)souls;
            }
            else
            {
                soulsAmount = 0;
            }

            worldMapUI.rewardUI.AddSoulsReward(soulsAmount, forced,
            () =>
            {
                TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
                worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
                worldMapUI.rewardUI.CheckRemainingOptions();
            });
        }
        else
        {
            TG_SaveDataContainer.Instance.gameData.AddSouls(soulsAmount);
            worldMapUI.ModifySoulsText(TG_SaveDataContainer.Instance.gameData.Souls);
            worldMapUI.rewardUI.CheckRemainingOptions();
        }
    }

    /// <summary>
    /// Applies a flat change to health right away, and negative values deal damage. If health ends
    /// at 0 or below, the run ends as a loss.
    /// </summary>
    public void AddHealthFlat(int healthAmount)
    {
        TG_SaveDataContainer.Instance.gameData.AddHealth(healthAmount);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
        if (TG_SaveDataContainer.Instance.gameData.Health <= 0)
        {
            GameOverLose();
        }
    }

    /// <summary>
    /// Draws the health change inclusively from the node seed plus the offset, applies it, and
    /// checks for defeat the same way.
    /// </summary>
    public void AddHealthFlatRandom(int healthAmountMin, int healthAmountMax, int randomSeedOffset = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        int healthAmount = UnityEngine.Random.Range(healthAmountMin, healthAmountMax + 1);
        UnityEngine.Random.state = state;

        TG_SaveDataContainer.Instance.gameData.AddHealth(healthAmount);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
        if (TG_SaveDataContainer.Instance.gameData.Health <= 0)
        {
            GameOverLose();
        }
    }

    /// <summary>
    /// The base is max or current health: a max of 80 at 50 gives 40, truncated. As a reward, the
    /// health is added when the button is used, and an effect plays from the pointer to the health
    /// bar. The text updates when the effect finishes, but the defeat check happens at once.
    /// </summary>
    public void AddHealthRatio(bool byMaxHealth, int ratio, bool isReward = false, bool forced = false)
    {
        int baseHealth;
        if (byMaxHealth)
        {
            baseHealth = TG_SaveDataContainer.Instance.gameData.MaxHealth;
        }
        else
        {
            baseHealth = TG_SaveDataContainer.Instance.gameData.Health;
        }
        int healthAmount = (int)(baseHealth * ((float)ratio / 100));

        if (isReward)
        {
            worldMapUI.rewardUI.AddHealthReward(healthAmount, forced,
            () =>
            {
                TG_SaveDataContainer.Instance.gameData.AddHealth(healthAmount);
                worldMapUI.worldMapVfx.PlayGetHealthVfx(
                    Camera.main.ScreenToWorldPoint(Input.mousePosition),
                    worldMapUI.m_HealthBar.transform.position,
                    Vector3.one, Vector3.one, 1.0f,
                    () =>
                    {
                        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
                    }
                );
                if (TG_SaveDataContainer.Instance.gameData.Health <= 0)
                {
                    GameOverLose();
                }
                worldMapUI.rewardUI.CheckRemainingOptions();
            });
        }
        else
        {
            TG_SaveDataContainer.Instance.gameData.AddHealth(healthAmount);
            worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
            if (TG_SaveDataContainer.Instance.gameData.Health <= 0)
            {
                GameOverLose();
            }
        }
    }

    /// <summary>
    /// Like AddHealthRatio without the reward path, with the percentage drawn inclusively from the
    /// node seed plus the offset.
    /// </summary>
    public void AddHealthRatioRandom(bool byMaxHealth, int minRatio, int maxRatio, int randomSeedOffset = 0)
    {
        int baseHealth = 0;
        if (byMaxHealth)
        {
            baseHealth = TG_SaveDataContainer.Instance.gameData.MaxHealth;
        }
        else
        {
            baseHealth = TG_SaveDataContainer.Instance.gameData.Health;
        }

        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        int randomRatio = UnityEngine.Random.Range(minRatio, maxRatio + 1);
        UnityEngine.Random.state = state;

        int healthAmount = (int)(baseHealth * ((float)randomRatio / 100));
        TG_SaveDataContainer.Instance.gameData.AddHealth(healthAmount);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
        if (TG_SaveDataContainer.Instance.gameData.Health <= 0)
        {
            GameOverLose();
        }
    }

    /// <summary>
    /// Raises max health and refreshes the display. There is no defeat check, so negative values
    /// only lower the cap.
    /// </summary>
    public void AddMaxHealthFlat(int maxHealthIncrease)
    {
        TG_SaveDataContainer.Instance.gameData.AddMaxHealth(maxHealthIncrease);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
    }

    public void AddMaxHealthFlatRandom(int maxHealthIncreaseMin, int maxHealthIncreaseMax, int randomSeedOffset = 0)
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        int maxHealthIncrease = UnityEngine.Random.Range(maxHealthIncreaseMin, maxHealthIncreaseMax + 1);
        UnityEngine.Random.state = state;

        TG_SaveDataContainer.Instance.gameData.AddMaxHealth(maxHealthIncrease);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
    }

    /// <summary>
    /// Raises max health by a truncated percentage of the current max: a max of 80 at 15 gives 12.
    /// </summary>
    public void AddMaxHealthRatio(int ratio)
    {
        int maxHealthIncrease = (int)(TG_SaveDataContainer.Instance.gameData.MaxHealth * ((float)ratio / 100));
        TG_SaveDataContainer.Instance.gameData.AddMaxHealth(maxHealthIncrease);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
    }

    public void AddMaxHealthRatioRandom(int minRatio, int maxRatio, int randomSeedOffset = 0)
    {
        int baseHealth = TG_SaveDataContainer.Instance.gameData.MaxHealth;

        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(currentNode.nodeData.ReturnRandomSeed(0, randomSeedOffset));
        int randomRatio = UnityEngine.Random.Range(minRatio, maxRatio + 1);
        UnityEngine.Random.state = state;

        int maxHealthIncrease = (int)(baseHealth * ((float)randomRatio / 100));
        TG_SaveDataContainer.Instance.gameData.AddMaxHealth(maxHealthIncrease);
        worldMapUI.ModifyHealthText(TG_SaveDataContainer.Instance.gameData.Health, TG_SaveDataContainer.Instance.gameData.MaxHealth);
    }

    /// <summary>
    /// Works out the reward tier from the current node's row, the saved map height and the number
    /// of random-battle tiers, so currentNode must be set.
    /// </summary>
    public int GetCurrentRandomNodeTier()
    {
        return this.nodeTierManager.GetCurrentRandomNodeTierNumber(this.nodeTierManager.GetMaxRandomBattleTierNumber(), this.currentNode.yIndex, TG_SaveDataContainer.Instance.gameData.mapHeight);
    }

    /// <summary>
    /// The boss tier is worked out from the number of boss tiers and a fixed argument of 1, not
    /// from the node position.
    /// </summary>
    public int GetCurrentBossNodeTier()
    {
        return this.nodeTierManager.GetCurrentBossNodeTierNumber(this.nodeTierManager.GetMaxBossBattleTierNumber(), 1);
    }

    /// <summary>
    /// Always seeds with currentSeed, so every call returns the same biome as long as the seed and
    /// the sector's biome list stay the same.
    /// </summary>
    public TG_Biome.Biome GetRandomBiome()
    {
        List<TG_Biome.Biome> biomeList = this.scenarioDataContainer.scenarioData.GetListOfBiomeForSectorData(GetCurrentSectorScenarioDataIndex());

        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(this.currentSeed);
        int index = UnityEngine.Random.Range(0, biomeList.Count);
        UnityEngine.Random.state = state;

        return biomeList[index];
    }

    /// <summary>
    /// Looks up the boss ID for the current sector data index, then gets its asset. Elite and boss
    /// battle picks come from this asset.
    /// </summary>
    public TG_SO_Boss GetCurrentSectorBossData()
    {
        string bossID = this.scenarioDataContainer.scenarioData.GetCurrentSectorBossID(GetCurrentSectorScenarioDataIndex());
        return bossDatabase.GetBossDataByID(bossID);
    }

    public int GetCurrentSectorNum()
    {
        return TG_SaveDataContainer.Instance.gameData.CurrentSectorNum;
    }

    public int GetCurrentSectorScenarioDataIndex()
    {
        return TG_SaveDataContainer.Instance.gameData.CurrentSectorDataIndex;
    }

    /// <summary>
    /// Returns a 1-based sector data index from 1 to the number of sectors. It is seeded with
    /// currentSeed, so a given sector always leads to the same next pick.
    /// </summary>
    public int GetRandomScenarioDataIndex()
    {
        Random.State state = UnityEngine.Random.state;
        UnityEngine.Random.InitState(this.currentSeed);
        int index = UnityEngine.Random.Range(1, this.scenarioDataContainer.scenarioData.sectorDataList.Count + 1);
        UnityEngine.Random.state = state;

        return index;
    }

    /// <summary>
    /// With useCurrentTier, bosses use the boss tier and everything else uses the tier from the
    /// node row. The table is chosen by event type: boss, elite, or the random-battle table for any
    /// other type.
    /// </summary>
    public TG_TierRewards GetTierRewards(TG_EventPersistents.EVENTTYPE eventType, bool useCurrentTier, int tier = 0)
    {
        int targetTier = tier;
        if (useCurrentTier)
        {
            if (eventType == TG_EventPersistents.EVENTTYPE.BOSS_BATTLE)
            {
                targetTier = GetCurrentBossNodeTier();
            }
            else
            {
                targetTier = GetCurrentRandomNodeTier();
            }
        }
        TG_TierRewards tierRewards;
        if (eventType == TG_EventPersistents.EVENTTYPE.BOSS_BATTLE)
        {
            tierRewards = nodeTierManager.GetBossBattleTierReward(targetTier);
        }
        else if (eventType == TG_EventPersistents.EVENTTYPE.ELITE_BATTLE)
        {
            tierRewards = nodeTierManager.GetEliteBattleTierReward(targetTier);
        }
        else
        {
            tierRewards = nodeTierManager.GetRandomBattleTierReward(targetTier);
        }
        return tierRewards;
    }

    /// <summary>
    /// Turns each saved relic record into its player relic asset, in save order.
    /// </summary>
    public List<TG_SO_RelicData> GetEquippedRelicSOData()
    {
        List<TG_SO_RelicData> relics = new List<TG_SO_RelicData>();
        foreach (TG_RelicSaveData relicSaveData in TG_SaveDataContainer.Instance.gameData.RelicSaveData)
        {
            TG_SO_RelicData relicData = relicDatabase.GetRelicDataByID_Player(relicSaveData.RelicID);
            relics.Add(relicData);
        }
        return relics;
    }
}
