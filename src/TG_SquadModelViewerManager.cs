/*
 * Singleton that hands out squad model viewers. It reuses inactive ones before instantiating new
 * ones from a prefab under itself. On every scene load it deactivates all of them, so they become
 * free again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Sirenix.OdinInspector;

public class TG_SquadModelViewerManager : MyTools_GenericSingleton<TG_SquadModelViewerManager>
{
    [SerializeField] [ReadOnly] private List<TG_SquadModelViewer> m_SpawnedSquadModelViewerList = new List<TG_SquadModelViewer>(); 
    [SerializeField] private GameObject m_SquadModelViewerPrefab;
    [SerializeField] private float m_SpawnPosY;
    [SerializeField] private float m_SpawnDistanceX;
    
    private bool isInitialized;

	public override void Awake()
	{		
        base.Awake();
        // The flag stops OnSceneLoaded from being subscribed twice if Awake runs again on this
        // instance.
        if(!isInitialized)
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            isInitialized = true;
        }
	}

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        HideAllSquadModelViewer();
    }

    public TG_SquadModelViewer SpawnSquadModelViewer()
    {
        float spawnPosX = 0f;
        GameObject squadModelViewerObj = Instantiate(m_SquadModelViewerPrefab, transform, false);
        Transform squadModelViewerTrans = squadModelViewerObj.transform;
        // New viewers are laid out in a row by spawn order: the nth, counting from 0, goes at
        // world x = n * m_SpawnDistanceX. For example, the third with spacing 10 goes at x = 20,
        // at height m_SpawnPosY.
        spawnPosX += (m_SpawnDistanceX * m_SpawnedSquadModelViewerList.Count); 
        squadModelViewerTrans.position = new Vector3(spawnPosX, m_SpawnPosY);

        TG_SquadModelViewer squadModelViewerComponent = squadModelViewerObj.GetComponent<TG_SquadModelViewer>();
        m_SpawnedSquadModelViewerList.Add(squadModelViewerComponent);
        return squadModelViewerComponent;
    }

    /// <summary>
    /// Returns the first inactive viewer after activating it, so being active marks it as taken. A
    /// new viewer is instantiated only when every listed one is active.
    /// </summary>
    public TG_SquadModelViewer GetFreeSquadModelViewer()
    {
        for(int i = 0; i < m_SpawnedSquadModelViewerList.Count; i++)
        {
            if(!m_SpawnedSquadModelViewerList[i].gameObject.activeInHierarchy)
            {
                m_SpawnedSquadModelViewerList[i].gameObject.SetActive(true);
                return m_SpawnedSquadModelViewerList[i];
            }
        }

        return SpawnSquadModelViewer();
    }

    /// <summary>
    /// Deactivating a viewer is what frees it; the list keeps every viewer ever spawned.
    /// </summary>
    public void HideAllSquadModelViewer()
    {
        for(int i = 0; i < m_SpawnedSquadModelViewerList.Count; i++)
        {
            m_SpawnedSquadModelViewerList[i].gameObject.SetActive(false);
        }
    }
}
