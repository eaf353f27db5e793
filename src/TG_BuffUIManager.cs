/*
 * Fills a pool with buff icon instances under a holder when the object wakes, then hands out
 * pooled icons by their TG_BuffIcon component.
 */
using System;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Sirenix.OdinInspector;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TG_BuffUIManager : MonoBehaviour
{
    [Header("Buff Icon")]
    [SerializeField, AssetsOnly]
    private GameObject m_BuffIconPrefab;
    [SerializeField] private Transform m_BuffIconHolder;
    private TG_ObjectPooler m_BuffIconPooler = new TG_ObjectPooler();
    
    private void Awake()
    {
        m_BuffIconPooler.PoolObject(m_BuffIconPrefab,m_BuffIconHolder);
    }

    public TG_BuffIcon GetPooledBuffIcon()
    {
        // Takes an object from the pool and returns its TG_BuffIcon component, so the icon prefab
        // needs that component.
        return m_BuffIconPooler.GetPooledObject().GetComponent<TG_BuffIcon>();
    }
}
