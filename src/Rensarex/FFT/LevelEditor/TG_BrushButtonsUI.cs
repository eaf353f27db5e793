/*
 * Connects eight level-editor buttons to the grid manager's brush methods and shows or hides their
 * container. Init must run before the buttons do anything. If no grid manager was set in the
 * inspector, Init takes the one held by the level editor manager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_BrushButtonsUI : MonoBehaviour
    {
        [SerializeField] private GameObject m_ButtonsHolder = null;
        [SerializeField] private TG_GridManager m_GridManager = null;

        [Header("Brush Buttons")]
        [SerializeField] private Button m_SlopeButton = null;
        [SerializeField] private Button m_FlattenButton = null;
        [SerializeField] private Button m_ExtrudeButton = null;
        [SerializeField] private Button m_PaintButton = null;
        [SerializeField] private Button m_PlacePropsButton = null;
        [SerializeField] private Button m_DeletePropsButton = null;
        [SerializeField] private Button m_PlaceSpawnPointButton = null;
        [SerializeField] private Button m_DeleteSpawnPointButton = null;

        /// <summary>
        /// Listeners are added, not replaced, so calling Init twice makes each click run its brush
        /// method twice.
        /// </summary>
        public void Init()
        {
            // This lookup runs before the AddListener calls because each listener binds to the
            // methods of whichever instance m_GridManager holds at that moment.
            if (m_GridManager == null)
            {
                m_GridManager = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.GridManager;
            }

            m_SlopeButton.onClick.AddListener(m_GridManager._SlopeBrush);
            m_FlattenButton.onClick.AddListener(m_GridManager._FlattenBrush);
            m_ExtrudeButton.onClick.AddListener(m_GridManager._ExtrudeBrush);
            m_PaintButton.onClick.AddListener(m_GridManager._PaintBrush);
            m_PlacePropsButton.onClick.AddListener(m_GridManager._PlacePropsBrush);
            m_DeletePropsButton.onClick.AddListener(m_GridManager._DeletePropBrush);
            m_PlaceSpawnPointButton.onClick.AddListener(m_GridManager._PlaceSpawnPointBrush);
            m_DeleteSpawnPointButton.onClick.AddListener(m_GridManager._DeleteSpawnPointBrush);
        }

        /// <summary>
        /// Show and Hide only toggle the holder; the listeners stay attached while it is hidden.
        /// </summary>
        public void Show()
        {
            m_ButtonsHolder.SetActive(true);
        }

        public void Hide()
        {
            m_ButtonsHolder.SetActive(false);
        }
    }
}
