/*
 * Fills both size fields with the default, then on Create parses and clamps them. It then clears
 * the remembered map name and the AI editor's last placement, and rebuilds the grid at that size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    // Window asking the size of a new map, then regenerates the grid
    public class TG_NewMapUI : TG_MapWindowUI
    {
        [SerializeField] private Button m_OpenWindowButton = null;
        [SerializeField] private InputField m_MapWidthXInputField = null;
        [SerializeField] private InputField m_MapWidthZInputField = null;
        [SerializeField] private Button m_CreateButton = null;
        [SerializeField] private Button m_CancelButton = null;

        [Header("Map Size")]
        [SerializeField] private TG_MinMax m_MapWidthLimit = new TG_MinMax(5, 30);
        [SerializeField] private int m_DefaultMapWidth = 10;

        public void Init()
        {
            m_WindowPanel.SetActive(false);

            // The open button is optional; OpenNewMapWindow can also be called directly.
            if (m_OpenWindowButton) m_OpenWindowButton.onClick.AddListener(OpenNewMapWindow);
            m_CreateButton.onClick.AddListener(CreateNewMap);
            m_CancelButton.onClick.AddListener(CloseWindow);
        }

        public void OpenNewMapWindow()
        {
            m_MapWidthXInputField.text = m_DefaultMapWidth.ToString();
            m_MapWidthZInputField.text = m_DefaultMapWidth.ToString();

            // there is nothing to go back to before the first map
            TG_LevelEditorManager levelEditorManager = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance;
            // Cancel is hidden while the grid holds no data, so the window can only be left by
            // creating a map.
            m_CancelButton.gameObject.SetActive(levelEditorManager.GridManager.GridDataList.Count > 0);

            OpenWindow();
        }

        private void CreateNewMap()
        {
            int mapWidthX = GetMapWidth(m_MapWidthXInputField.text);
            int mapWidthZ = GetMapWidth(m_MapWidthZInputField.text);

            TG_LevelEditorManager levelEditorManager = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance;
            // Cleared so the next Ctrl+S in TG_MapSaveLoadUI asks for a name instead of
            // overwriting the previous map's file.
            levelEditorManager.LastMapName = string.Empty;
            levelEditorManager.AIEditorManager.ClearLastPlacement();
            // Runs before CloseWindow re-enables the editor controller.
            levelEditorManager.GridManager.RegenerateGrid(mapWidthX, mapWidthZ);

            CloseWindow();
        }

        private int GetMapWidth(string text)
        {
            // Unparsable text falls back to the default before clamping.
            if (!int.TryParse(text, out int width))
            {
                width = m_DefaultMapWidth;
            }

            // With limits 5 to 30 and default 10, "3" gives 5, "50" gives 30 and "abc" gives 10.
            return (int)Mathf.Clamp(width, m_MapWidthLimit.minValue, m_MapWidthLimit.maxValue);
        }
    }
}
