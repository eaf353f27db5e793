/*
 * Hands the editor's current map to a test scene and brings the user back. TestMap stores the
 * newest snapshot from TG_LevelEditorManager in MapToTest, swaps the visible button and loads the
 * battle scene. QuitPreview swaps the buttons back and reloads the editor scene, whose manager
 * reads MapToTest in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; // for loading scene
using Sirenix.OdinInspector;

namespace Rensarex.FFT.LevelEditor
{
    public class TG_MapPreviewer : MyTools_GenericSingleton<TG_MapPreviewer>
    {
        [Header("Scene")]
        [SerializeField] private string m_LevelEditorSceneName = null;
        [SerializeField] private string m_SceneToTestName = null;

        [Header("Buttons")]
        [SerializeField] private Button m_TestMapButton = null;
        [SerializeField] private Button m_QuitPreviewButton = null;

        [SerializeField, ReadOnly] private TG_MapData m_MapToTest = null;

        public TG_MapData MapToTest { get => m_MapToTest; private set => m_MapToTest = value; }

        public override void Awake()
        {
            base.Awake();

            TG_MapWindowUI.RegisterButtons(m_TestMapButton, m_QuitPreviewButton);

            m_TestMapButton.onClick.AddListener(TestMap);
            m_QuitPreviewButton.onClick.AddListener(QuitPreview);
            // Starts empty, so the editor opens the new-map window unless TestMap has filled it.
            MapToTest = null;
        }

        private void Start()
        {
            SetTestSceneUI(false);
        }

        private void TestMap()
        {
            MapToTest = MyTools_GenericSingleton<TG_LevelEditorManager>.Instance.GetLatestMapData();
            
            // switch ui
            SetTestSceneUI(true);

            SceneManager.LoadScene(TG_SceneNames.BATTLESCENE);
        }

        private void QuitPreview()
        {
            SetTestSceneUI(false);

            // load map editor scene
            SceneManager.LoadScene(m_LevelEditorSceneName);
        }

        /// <summary>
        /// The two buttons exclude each other: true shows only the quit button, false shows only
        /// the test button.
        /// </summary>
        private void SetTestSceneUI(bool status)
        {
            m_TestMapButton.gameObject.SetActive(!status);
            m_QuitPreviewButton.gameObject.SetActive(status);
        }
    }
}
