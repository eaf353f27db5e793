/*
 * Singleton that hands out single-unit model viewers. It reuses inactive ones first and
 * instantiates new ones from a prefab under itself. On every scene load it deactivates all of
 * them, which frees them for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

public class TG_UnitModelViewerManager : MyTools_GenericSingleton<TG_UnitModelViewerManager>
{
    /// <summary>
    /// This list is public, so outside code can read or alter the pool directly. Every viewer ever
    /// spawned stays in it.
    /// </summary>
    [SerializeField] [ReadOnly] public List<TG_UnitModelViewer> m_SpawnedUnitModelViewerList = new List<TG_UnitModelViewer>(); 
    [SerializeField] private GameObject m_UnitModelViewerPrefab;
    [SerializeField] private float m_SpawnPosY;
    [SerializeField] private float m_SpawnDistanceX;
    
    private bool isInitialized;

	public override void Awake()
	{		
        base.Awake();
        // The flag keeps OnSceneLoaded from being subscribed more than once on this instance.
        if(!isInitialized)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            isInitialized = true;
        }
	}

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        HideAllUnitModelViewer();
    }

    public TG_UnitModelViewer SpawnUnitModelViewer()
    {
        float spawnPosX = 0f;
        GameObject unitModelViewerObj = Instantiate(m_UnitModelViewerPrefab, transform, false);
        Transform unitModelViewerTrans = unitModelViewerObj.transform;
        // Viewers are spaced along x by spawn order: with spacing 10, the fourth spawned sits at x
        // = 30, at height m_SpawnPosY.
        spawnPosX += (m_SpawnDistanceX * m_SpawnedUnitModelViewerList.Count); 
        unitModelViewerTrans.position = new Vector3(spawnPosX, m_SpawnPosY);

        TG_UnitModelViewer unitModelViewerComponent = unitModelViewerObj.GetComponent<TG_UnitModelViewer>();
        m_SpawnedUnitModelViewerList.Add(unitModelViewerComponent);
        return unitModelViewerComponent;
    }

    public TG_UnitModelViewer GetFreeModelViewer()
    {
        for(int i = 0; i < m_SpawnedUnitModelViewerList.Count; i++)
        {
            if(!m_SpawnedUnitModelViewerList[i].gameObject.activeInHierarchy)
            {
                // Activating the viewer before returning it is what marks it as in use for later
                // calls.
                m_SpawnedUnitModelViewerList[i].gameObject.SetActive(true);
                return m_SpawnedUnitModelViewerList[i];
            }
        }

        return SpawnUnitModelViewer();
    }

    public List<TG_UnitModelViewer> GetListOfFreeModelViewer(int count)
    {
        List<TG_UnitModelViewer> freeModelViewerList = new List<TG_UnitModelViewer>();
        for(int i = 0; i < count; i++)
        {
            // Each call activates the viewer it returns, so the loop yields count distinct viewers
            // and spawns new ones once the inactive ones run out.
            freeModelViewerList.Add(GetFreeModelViewer());
        }

        return freeModelViewerList;
    }
    
    public void HideAllUnitModelViewer()
    {
        for(int i = 0; i < m_SpawnedUnitModelViewerList.Count; i++)
        {
            // Deactivation makes every viewer free again; none are destroyed.
            m_SpawnedUnitModelViewerList[i].gameObject.SetActive(false);
        }
    }
}
