/*
 * Keeps one pooled UI object per world object across a list of runtime sets, with T the object
 * type and U the set type that holds them. FixedUpdate sums the objects in every set and reruns
 * Init whenever that total changes. Init hands a UI to each object that reports having none,
 * reusing inactive pooled UIs before instantiating new ones. LateUpdate rescales every pooled UI
 * to the isometric camera's zoom each frame, and SetVisibility shows or hides them all through
 * their shared parent.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using Rensarex.FFT.IsometricCamera;
using UnityEngine;

// Ignore Spelling: UI

    public abstract class TG_WorldObjectUIManager<T,U> : MonoBehaviour where T: TG_IHaveWorldObjectUI where U: TG_SO_RuntimeSets<T>
    {
        [SerializeField] protected List<U> m_RuntimeSetsList;
        /// <summary>
        /// This is the pool of every UI this manager has created. Entries are only ever added in
        /// this class, and inactive ones are treated as free for reuse.
        /// </summary>
        [SerializeField][ReadOnly] private List<TG_WorldObjectUI> m_UIList = new List<TG_WorldObjectUI>();
        [SerializeField] protected Transform m_UIHolder;
        [SerializeField][AssetsOnly] protected GameObject m_UIPrefab;
        [SerializeField] private TG_IsometricCamera m_IsometricCamera;
        
        
        private int m_lastObjectCount;
        
        #region MonoBehaviour Functions
        
        private void Awake()
        {
            // Starting at zero means the first fixed step with any objects runs Init, while an
            // empty scene does not.
            m_lastObjectCount = 0;
        }

        private void FixedUpdate()
        {
            int newObjectCount = 0;
            for (int i = 0; i < m_RuntimeSetsList.Count; i++)
            {
                newObjectCount += m_RuntimeSetsList[i].Count;
            }

            // Only the total is compared. With sets of 3 and 2 objects the total is 5; adding one
            // gives 6 and triggers Init, but one added and one removed in the same step leaves 5
            // and skips it.
            if (newObjectCount != m_lastObjectCount)
            {
                Init();
                m_lastObjectCount = newObjectCount;
            }
        }

        private void LateUpdate()
        {
            // The zoom ratio is read once per frame and applied to every UI.
            float zoomRatio = m_IsometricCamera.GetZoomRatio();
            for (int i = m_UIList.Count - 1; i >= 0; i--)
            {
                m_UIList[i].UpdateSize(zoomRatio);
            }
        }
        
        #endregion
        
        public void Init()
        {
            List<T> listOfUis = new List<T>();
            
            for (int i = 0; i < m_RuntimeSetsList.Count; i++)
            {
                U s = m_RuntimeSetsList[i];
                for (int j = s.Count - 1; j >= 0; j--)
                {
                    T o = s.GetObject(j);
                    // Only objects reporting no world UI are collected, so objects that already
                    // have one are left untouched when Init reruns.
                    if (!o.HaveWorldUI())
                    {
                        listOfUis.Add(o);    
                    }
                }
            }

            List<TG_WorldObjectUI> uiList = new List<TG_WorldObjectUI>();
            
            for (int i = 0; i < m_UIList.Count; i++)
            {
                // This checks activeSelf, not activeInHierarchy, so hiding the holder through
                // SetVisibility does not make every UI count as free.
                if (!m_UIList[i].gameObject.activeSelf)
                {
                    uiList.Add(m_UIList[i]);
                }
            }

            if (uiList.Count == 0)
            {
                for (int i = 0; i < listOfUis.Count; i++)
                {
                    T o = listOfUis[i];
                    GameObject newUi = Instantiate(m_UIPrefab, m_UIHolder);
                    newUi.name = o.GetObjectName();
                    TG_WorldObjectUI ui = newUi.GetComponent<TG_WorldObjectUI>();
                    o.SetWorldUI(ui);
                    m_UIList.Add(ui);
                }
            }
            else
            {
                // Spares are used first and the shortfall is instantiated: 2 spares for 5 objects
                // reuses spares 0 and 1 and creates three new UIs.
                if (uiList.Count < listOfUis.Count)
                {
                    for (int i = 0; i < listOfUis.Count; i++)
                    {
                        T o = listOfUis[i];
                        if (i < uiList.Count)
                        {
                            TG_WorldObjectUI ui = uiList[i];
                            ui.gameObject.name = o.GetObjectName();
                            o.SetWorldUI(ui);
                        }
                        else
                        {
                            GameObject newUi = Instantiate(m_UIPrefab, m_UIHolder);
                            newUi.name = o.GetObjectName();
                            TG_WorldObjectUI ui = newUi.GetComponent<TG_WorldObjectUI>();
                            o.SetWorldUI(ui);
                            m_UIList.Add(ui);
                        }
                    }
                }
                else
                {
                    // With enough spares, the first N are reused and any surplus stays inactive in
                    // the pool.
                    for (int i = 0; i < listOfUis.Count; i++)
                    {
                        T o = listOfUis[i];
                        TG_WorldObjectUI ui = uiList[i];
                        ui.gameObject.name = o.GetObjectName();
                        o.SetWorldUI(ui);
                    }
                }
            }
        }

        public void SetVisibility(bool visible)
        {
            // Toggling the shared parent hides or shows all UIs at once without changing their own
            // active flags.
            m_UIHolder.gameObject.SetActive(visible);
        }
    }
