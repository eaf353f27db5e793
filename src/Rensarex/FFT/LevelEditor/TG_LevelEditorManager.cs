/*
 * Runs the level editor as a singleton. Awake sets up the grid, AI, save/load and new-map parts
 * and wires the two mode buttons. Start then either loads the map handed over by TG_MapPreviewer
 * or opens the new-map window. Each frame, while the controller is enabled, input goes to the
 * save/load UI and to whichever editor matches the current mode, and Z or Y steps through a
 * bounded list of map snapshots. SaveMapChanges builds snapshots from the grid and AI managers,
 * their ApplyMapChanges restores them, and m_CurrentMapChangesIndex marks the one being shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using Rensarex.FFT.IsometricCamera;

// ###
// ### This manager controls all level editor elements including all grid adjustment, changes, properties, ai editor, etc.
// ###

namespace Rensarex.FFT.LevelEditor
{
    public class TG_LevelEditorManager : MyTools_GenericSingleton<TG_LevelEditorManager>
    {
        [Header("Manager")]
        [SerializeField, ReadOnly] private TG_LevelEditorMode m_LevelEditorMode = default;
        [SerializeField] private TG_GridManager m_GridManager = null;
        [SerializeField] private TG_AIEditorManager m_AIEditorManager = null;
        [SerializeField] private TG_IsometricCameraController m_IsometricCameraController = null;
        [Header("UI")]
        [SerializeField] private TG_MapSaveLoadUI m_MapSaveLoadUI = null;
        [SerializeField] private TG_NewMapUI m_NewMapUI = null;
        [SerializeField] private TG_MapNotificationUI m_MapNotificationUI = null;
        [SerializeField] private Button m_GridEditorButton = null;
        [SerializeField] private Button m_AIEditorButton = null;
        [SerializeField] private Text m_MapNameText = null;

        [Header("Level Editor Controller")]
        [SerializeField, ReadOnly] private bool m_IsEditorControllerEnabled = true;

        /// <summary>
        /// Upper bound on stored snapshots; once it is reached, the oldest snapshot is dropped
        /// before a new one is added.
        /// </summary>
        [SerializeField] private int m_MaxChangesSaved = 10;
        [Header("Map Data Changes")]
        [SerializeField, ReadOnly] private string m_LastMapName = null;

        /// <summary>
        /// Cursor into m_MapChangesList for undo and redo; it points at the last entry after every
        /// save.
        /// </summary>
        private int m_CurrentMapChangesIndex = 0;
        /// <summary>
        /// Counter stamped on each snapshot; it runs from 1 to 1000 and then starts over at 1.
        /// </summary>
        private int m_HistoryNumb = 0;

        [SerializeField, ReadOnly] private List<TG_MapData> m_MapChangesList = new List<TG_MapData>();

        public TG_GridManager GridManager => m_GridManager;
        public TG_IsometricCameraController IsometricCameraController => m_IsometricCameraController;
        public TG_MapSaveLoadUI MapSaveLoadUI => m_MapSaveLoadUI;
        public TG_NewMapUI NewMapUI => m_NewMapUI;
        public TG_MapNotificationUI MapNotificationUI => m_MapNotificationUI;
        public TG_AIEditorManager AIEditorManager => m_AIEditorManager;
        public string LastMapName { get => m_LastMapName; set => m_LastMapName = value; }

        public override void Awake()
        {
            base.Awake();

            m_GridManager.Init();
            m_AIEditorManager.Init();
            m_MapSaveLoadUI.Init();
            m_NewMapUI.Init();

            m_GridEditorButton.onClick.AddListener(delegate { ChangeLevelEditorMode(TG_LevelEditorMode.GRID_EDITOR); });
            m_AIEditorButton.onClick.AddListener(delegate { ChangeLevelEditorMode(TG_LevelEditorMode.AI_EDITOR); });

            // m_LevelEditorMode starts at NONE, so invoking the click passes the change check and
            // sets up the grid editor UI.
            m_GridEditorButton.onClick.Invoke();
        }

        private void Start()
        {
            // MapToTest is only assigned by TestMap on the previewer, so null here means no map
            // was handed over.
            TG_MapData mapPreview = MyTools_GenericSingleton<TG_MapPreviewer>.Instance.MapToTest;
            if (mapPreview == null)
            {
                // open new window
                m_NewMapUI.OpenNewMapWindow();
            }
            else
            {
                // The preview map becomes the first snapshot at index 0, which undo cannot go
                // below.
                m_MapChangesList.Add(mapPreview);
                GridManager.ApplyMapChanges(mapPreview);
                AIEditorManager.ApplyMapChanges(mapPreview);

                MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetCameraControl(true);

                Debug.Log("Preview map data loadaed");
            }
        }

        /// <summary>
        /// With the controller disabled, only the map name label keeps updating.
        /// </summary>
        private void Update()
        {
            // manager and controller
            if (m_IsEditorControllerEnabled)
            {
                // map saving and loading
                MapSaveLoadUI.UpdateDefault();

                // update every editors
                switch (m_LevelEditorMode)
                {
                    case TG_LevelEditorMode.GRID_EDITOR:
                        GridManager.UpdateDefault();
                        break;
                    case TG_LevelEditorMode.AI_EDITOR:
                        m_AIEditorManager.UpdateDefault();
                        break;
                }

                // ### CHANGES ###
                if (Input.GetKeyDown(KeyCode.Z))
                {
                    // UNDO SYSTEM
                    UndoMapChanges();
                }
                // Z and Y are checked separately, so both can act in the same frame.
                if (Input.GetKeyDown(KeyCode.Y))
                {
                    // REDO SYSTEM
                    RedoMapChanges();
                }
            }

            // update map name
            if (m_MapNameText.text != m_LastMapName)
            {
                // Only an empty string shows NEW MAP; a null name falls through to the else
                // branch.
                if (m_LastMapName == string.Empty)
                {
                    m_MapNameText.text = "NEW MAP";
                }
                else
                {
                    m_MapNameText.text = m_LastMapName;
                }
            }
        }

        /// <summary>
        /// Passes the same flag to the camera, so editor input and camera movement are switched
        /// together.
        /// </summary>
        public void EnableEditorController(bool status)
        {
            m_IsEditorControllerEnabled = status;
            m_IsometricCameraController.SetCameraControl(status);
        }

        public void ChangeLevelEditorMode(TG_LevelEditorMode newMode)
        {
            // Picking the mode that is already active does nothing, so UI setup only runs on a
            // real change.
            if (newMode != m_LevelEditorMode)
            {
                m_LevelEditorMode = newMode;

                switch (newMode)
                {
                    case TG_LevelEditorMode.GRID_EDITOR:
                        // ui
                        m_GridManager.SetGridManagerUI(true);
                        m_AIEditorManager.SetAIEditorUI(false);

                        // ai editor
                        m_AIEditorManager.SetAIEditorNodesVisibility(false);
                        break;
                    case TG_LevelEditorMode.AI_EDITOR:
                        // ui
                        m_GridManager.SetGridManagerUI(false);
                        m_AIEditorManager.SetAIEditorUI(true);

                        // ai editor
                        m_AIEditorManager.SetAIEditorNodesVisibility(true);
                        break;
                }
            }
        }

        public TG_MapData GetLatestMapData()
        {
            // Reads the newest entry, not the one at the cursor, so after an undo it still returns
            // the latest saved state.
            int index = m_MapChangesList.Count - 1;
            if (index < 0)
            {
                Debug.Log("m_MapChangesList: " + index);
                index = 0;
            }
            return m_MapChangesList[index];
        }

        // ### SAVING MAP CHANGES ###
        public void SaveMapChanges()
        {
            Debug.Log("Save Map Changes");

            // Clamped to 0 so that an empty list counts as the cursor being at the end, and the
            // first save goes through.
            int lastListIndex = Mathf.Max(m_MapChangesList.Count - 1, 0);
            if (m_CurrentMapChangesIndex == lastListIndex)
            {
                // save
                if (m_MapChangesList.Count < m_MaxChangesSaved)
                {
                    // limit the hist
                    if (m_HistoryNumb == 1000)
                    {
                        m_HistoryNumb = 0;
                    }
                    m_HistoryNumb++;

                    // save data
                    TG_MapData mapData = new TG_MapData();
                    mapData.historyNumb = m_HistoryNumb;
                    GridManager.SaveGridData(mapData);
                    AIEditorManager.SaveAIMapData(mapData);

                    // save to list
                    m_MapChangesList.Add(mapData);

                    // update the list index
                    m_CurrentMapChangesIndex = m_MapChangesList.Count - 1;

                    TG_GridHelper.CurrentMapData = mapData;
                }
                else
                {
                    // With m_MaxChangesSaved = 10 and the cursor at 9, this drops entry 0 and
                    // moves the cursor to 8. The recursive call then appends, ending at ten
                    // entries with the cursor at 9.
                    m_MapChangesList.RemoveAt(0);
                    m_CurrentMapChangesIndex--;
                    SaveMapChanges();
                }
            }
            // when the index is less that list, then it will rewrite the upcoming history
            else if (m_CurrentMapChangesIndex < lastListIndex)
            {
                // Each pass removes at least one entry after the cursor. The recursive call
                // repeats the trim until the cursor is the last index and then saves, so undone
                // states are discarded once a new change is made.
                for (int i = m_CurrentMapChangesIndex + 1; i < m_MapChangesList.Count; i++)
                {
                    m_MapChangesList.RemoveAt(i);
                }
                SaveMapChanges();
            }
        }

        /// <summary>
        /// Steps the cursor back and pushes that snapshot into both the grid and the AI managers.
        /// </summary>
        public void UndoMapChanges()
        {
            if (m_CurrentMapChangesIndex > 0)
            {
                Debug.Log("UNDO");
                m_CurrentMapChangesIndex--;
                TG_MapData mapData = m_MapChangesList[m_CurrentMapChangesIndex];
                GridManager.ApplyMapChanges(mapData);
                AIEditorManager.ApplyMapChanges(mapData);
            }
        }

        /// <summary>
        /// Mirror of undo; it is only possible while undone snapshots remain after the cursor,
        /// since any save trims them.
        /// </summary>
        public void RedoMapChanges()
        {
            if (m_CurrentMapChangesIndex < m_MapChangesList.Count - 1)
            {
                Debug.Log("REDO");
                m_CurrentMapChangesIndex++;
                TG_MapData mapData = m_MapChangesList[m_CurrentMapChangesIndex];
                GridManager.ApplyMapChanges(mapData);
                AIEditorManager.ApplyMapChanges(mapData);
            }
        }

        public void LoadMap(TG_MapData mapData)
        {
            // Applies the loaded data and then records it as a new snapshot, rebuilt from the
            // managers rather than taken from the passed object.
            m_LastMapName = mapData.MapName;
            GridManager.ApplyMapChanges(mapData);
            AIEditorManager.ApplyMapChanges(mapData);
            SaveMapChanges();
        }

        /// <summary>
        /// NONE is the field's starting value and has no case in Update or ChangeLevelEditorMode.
        /// </summary>
        public enum TG_LevelEditorMode
        {
            NONE = 0,
            GRID_EDITOR = 1,
            AI_EDITOR = 2
        }
    }
}
