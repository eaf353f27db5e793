/*
 * Steps through one model database with previous and next buttons, wrapping at both ends. Each
 * selection updates the name label and replaces the preview instance under the preview holder. The
 * holder spins while the viewer is active. SelectedData gives the current entry, or null when the
 * database is missing or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace Rensarex.FFT.LevelEditor
{
    // Browses the models of one database (props, additional entities or signposts) and shows the selected one
    public class TG_ModelViewerManager : MonoBehaviour
    {
        [SerializeField] private TG_SO_ModelDataDatabase m_ModelDatabase = null;

        [Header("UI")]
        [SerializeField] private GameObject m_ViewerHolder = null;
        [SerializeField] private Button m_PrevButton = null;
        [SerializeField] private Button m_NextButton = null;
        [SerializeField] private Text m_ModelNameText = null;

        [Header("Preview")]
        [SerializeField] private Transform m_PreviewHolder = null;
        [SerializeField] private float m_PreviewRotateSpeed = 30f;

        /// <summary>
        /// Read-only in the Odin inspector; SelectModel keeps it within 0..count-1 for the list
        /// size at that time.
        /// </summary>
        [SerializeField, ReadOnly] private int m_SelectedIndex = 0;
        private GameObject m_PreviewObject = null;

        public TG_SO_ModelData SelectedData
        {
            get
            {
                // Null when the database or list is missing or empty, so callers must handle
                // having no selection.
                if (m_ModelDatabase == null || m_ModelDatabase.m_ModelDataList == null || m_ModelDatabase.m_ModelDataList.Count == 0) return null;
                // The entry itself may be null; SelectModel checks for that before using it.
                return m_ModelDatabase.m_ModelDataList[m_SelectedIndex];
            }
        }

        public void Init()
        {
            // The buttons pass index ±1 with no bounds check; SelectModel wraps it.
            m_PrevButton.onClick.AddListener(delegate { SelectModel(m_SelectedIndex - 1); });
            m_NextButton.onClick.AddListener(delegate { SelectModel(m_SelectedIndex + 1); });
            // Selecting index 0 here builds the first preview.
            SelectModel(0);
        }

        private void Update()
        {
            if (m_PreviewHolder && m_ViewerHolder.activeInHierarchy)
            {
                // Multiplying by deltaTime makes the speed degrees per second, so the default of
                // 30 takes 12 seconds per turn. The holder is rotated, not the model, so a new
                // preview starts at the current angle.
                m_PreviewHolder.Rotate(0f, m_PreviewRotateSpeed * Time.deltaTime, 0f);
            }
        }

        public void ShowUI()
        {
            m_ViewerHolder.SetActive(true);
            if (m_PreviewHolder) m_PreviewHolder.gameObject.SetActive(true);
        }

        public void HideUI()
        {
            m_ViewerHolder.SetActive(false);
            if (m_PreviewHolder) m_PreviewHolder.gameObject.SetActive(false);
        }

        public TG_SO_ModelData GetModelSOByID(string id)
        {
            // Unlike SelectedData, this does not check for a missing database.
            return m_ModelDatabase.GetModelSOByID(id);
        }

        private void SelectModel(int index)
        {
            int count = (m_ModelDatabase != null && m_ModelDatabase.m_ModelDataList != null) ? m_ModelDatabase.m_ModelDataList.Count : 0;
            // Wraps in both directions. For example, with count 5, index -1 gives (-1 % 5 + 5) % 5
            // = 4 and index 5 gives 0. An empty list gives 0.
            m_SelectedIndex = count > 0 ? (index % count + count) % count : 0;

            TG_SO_ModelData selectedData = SelectedData;
            if (m_ModelNameText) m_ModelNameText.text = selectedData ? selectedData.ID : string.Empty;

            if (m_PreviewHolder)
            {
                // Unity delays Destroy to the end of the frame, so the old and new previews both
                // exist for the rest of this frame.
                if (m_PreviewObject) Destroy(m_PreviewObject);
                m_PreviewObject = null;

                if (selectedData && selectedData.Prefab)
                {
                    // Passing false places the prefab by its local transform relative to the
                    // holder.
                    m_PreviewObject = Instantiate(selectedData.Prefab, m_PreviewHolder, false);
                    // Forced active, so a prefab saved inactive still shows.
                    m_PreviewObject.SetActive(true);
                }
            }
        }
    }
}
