/*
 * Runs the save and load panels inside one shared window, plus Ctrl+S and Ctrl+O shortcuts handled
 * by UpdateDefault. Saving cleans the typed name, passes the editor manager's current map data to
 * TG_MapSaveLoad, and remembers the name for later quick saves. Loading lists the saved maps when
 * the window opens and hands the chosen map to the editor manager. Results appear on the editor's
 * notification panel. Opening and closing go through the base window class, which blocks the
 * editor controller while the window is shown.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    // Save and load windows of the level editor (.map files under the persistent data path)
    public class TG_MapSaveLoadUI : TG_MapWindowUI
    {
        /// <summary>
        /// Used here only to check that the folder exists before listing it.
        /// </summary>
        private const string m_MapDirectory = "/Map/";
        private const string m_MapFileType = ".map";

        [Header("Menu Buttons")]
        [SerializeField] private Button m_OpenSaveWindowButton = null;
        [SerializeField] private Button m_OpenLoadWindowButton = null;

        [Header("Save Window")]
        [SerializeField] private GameObject m_SavePanel = null;
        [SerializeField] private InputField m_MapNameInputField = null;
        [SerializeField] private Button m_SaveButton = null;

        [Header("Load Window")]
        [SerializeField] private GameObject m_LoadPanel = null;
        [SerializeField] private Dropdown m_MapListDropdown = null;
        [SerializeField] private Button m_LoadButton = null;

        [SerializeField] private Button m_CloseButton = null;

        /// <summary>
        /// Entries as returned by TG_MapSaveLoad, in the same order as the dropdown options;
        /// refreshed only when the load window opens.
        /// </summary>
        private string[] m_SavedMapNames = new string[0];

        public void Init()
        {
            m_WindowPanel.SetActive(false);

            m_OpenSaveWindowButton.onClick.AddListener(OpenSaveWindow);
            m_OpenLoadWindowButton.onClick.AddListener(OpenLoadWindow);
            // The input field is read at click time, not when Init runs.
            m_SaveButton.onClick.AddListener(delegate { SaveMap(m_MapNameInputField.text); });
            m_LoadButton.onClick.AddListener(LoadSelectedMap);
            m_CloseButton.onClick.AddListener(CloseWindow);
        }

        /// <summary>
        /// Must be called every frame by its owner, since GetKeyDown is true only on the frame the
        /// key goes down. Control must already be held when S or O is pressed.
        /// </summary>
        public void UpdateDefault()
        {
            bool control = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
            if (!control) return;

            if (Input.GetKeyDown(KeyCode.S))
            {
                // quick save over the map being edited
                string lastMapName = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.LastMapName;
                // With no remembered name, as after a new map, quick save opens the window so a
                // name can be typed.
                if (string.IsNullOrEmpty(lastMapName))
                {
                    OpenSaveWindow();
                }
                else
                {
                    SaveMap(lastMapName);
                }
            }
            else if (Input.GetKeyDown(KeyCode.O))
            {
                OpenLoadWindow();
            }
        }

        public void OpenSaveWindow()
        {
            // Prefills the field with the last saved or loaded name; ?? turns null into an empty
            // field.
            m_MapNameInputField.text = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.LastMapName ?? string.Empty;
            m_SavePanel.SetActive(true);
            m_LoadPanel.SetActive(false);
            // The panels are switched first, so if the window is already open, OpenWindow returns
            // early but the view still changes without touching the open count.
            OpenWindow();
        }

        public void OpenLoadWindow()
        {
            // When the folder is missing, the list stays empty and nothing is read.
            m_SavedMapNames = Directory.Exists(Application.persistentDataPath + m_MapDirectory)
                ? TG_MapSaveLoad.GetAllSavedMapNames() : new string[0];

            List<string> options = new List<string>();
            for (int i = 0; i < m_SavedMapNames.Length; i++)
            {
                // The dropdown shows names without extension, while m_SavedMapNames keeps the full
                // entries that LoadMap receives.
                options.Add(Path.GetFileNameWithoutExtension(m_SavedMapNames[i]));
            }

            m_MapListDropdown.ClearOptions();
            m_MapListDropdown.AddOptions(options);
            m_MapListDropdown.value = 0;
            // With no maps, the dropdown is empty and Load is disabled.
            m_LoadButton.interactable = options.Count > 0;

            m_SavePanel.SetActive(false);
            m_LoadPanel.SetActive(true);
            OpenWindow();
        }

        private void SaveMap(string mapName)
        {
            // For example, "  Forest.map " is trimmed to "Forest.map" and then stripped to
            // "Forest".
            mapName = mapName == null ? string.Empty : mapName.Trim();
            if (mapName.EndsWith(m_MapFileType)) mapName = mapName.Substring(0, mapName.Length - m_MapFileType.Length);

            // A name that is empty after cleaning, holds a character the OS forbids in file names,
            // or still contains a dot is refused. Nothing is written and the window stays open.
            if (mapName == string.Empty || mapName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || mapName.Contains("."))
            {
                ShowNotification("INVALID MAP NAME");
                return;
            }

            TG_LevelEditorManager levelEditorManager = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance;
            TG_MapSaveLoad.SaveMap(levelEditorManager.GetLatestMapData(), mapName);
            // Stored only after a save, so the next quick save targets this name.
            levelEditorManager.LastMapName = mapName;

            // On a quick save the window is already closed, and CloseWindow just returns.
            CloseWindow();
            ShowNotification("MAP SAVED : " + mapName);
        }

        private void LoadSelectedMap()
        {
            int index = m_MapListDropdown.value;
            // Guards the empty list, where the dropdown value is 0 but there is no entry.
            if (index < 0 || index >= m_SavedMapNames.Length) return;

            TG_MapData mapData = TG_MapSaveLoad.LoadMap(m_SavedMapNames[index]);
            // The window closes whether or not the load succeeded.
            CloseWindow();

            if (mapData == null)
            {
                ShowNotification("MAP NOT FOUND");
                return;
            }

            MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.LoadMap(mapData);
            // The shown name comes from the loaded data's MapName, not from the file name.
            ShowNotification("MAP LOADED : " + mapData.MapName);
        }

        /// <summary>
        /// The notification is skipped without error when the editor manager has no notification
        /// panel.
        /// </summary>
        private void ShowNotification(string message)
        {
            TG_MapNotificationUI notificationUI = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.MapNotificationUI;
            if (notificationUI) notificationUI.ShowNotification(message);
        }
    }
}
