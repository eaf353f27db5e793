/*
 * Runs one pooled land mine. Init places and shows the mine, then registers it in a shared runtime
 * set. While it lives, Update fires its data's effects at its position once per tick interval
 * until the lifetime runs out. The mine then deactivates itself, and OnDisable takes it back out
 * of the set.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_LandMineController : MonoBehaviour
{
    [SerializeField]
    TG_SO_LandMineRuntimeSets m_LandMineRuntimeSets;

    [SerializeField]
    Transform m_RadiusRenderer;

    [SerializeField] 
    TG_SO_LandMineData m_LandMineData;
    
    #region Setting Variables
    
    [SerializeField, ReadOnly]
    private float m_UpdateTickCounter;

    [SerializeField, ReadOnly]
    private float m_LifeTimeCounter;
    
    #endregion

    public void Init(TG_SO_LandMineData landMineData, Vector3 spawnPosition)
    {
        m_LandMineData = landMineData;
        transform.position = spawnPosition;
        // The renderer is scaled to the diameter, so an EffectRadius of 3 gives a local scale of
        // (6, 6, 6).
        m_RadiusRenderer.localScale = Vector3.one * (m_LandMineData.EffectRadius * 2);
        m_UpdateTickCounter = 0f;
        m_LifeTimeCounter = 0f;
        gameObject.SetActive(true);
        
        m_LandMineRuntimeSets.Add(this);
    }

    private void OnDisable()
    {
        m_LandMineRuntimeSets.Remove(this);
    }

    private void Update()
    {
        if (m_LifeTimeCounter < m_LandMineData.LifeTime)
        {
            m_LifeTimeCounter += Time.deltaTime;
            // The counter is checked before it grows, and the firing frame adds no time. With
            // UpdateTick 0 the effects fire every frame.
            if (m_UpdateTickCounter >= m_LandMineData.UpdateTick)
            {
                m_LandMineData.ExecuteEffects(transform.position);
                m_UpdateTickCounter = 0f;
            }
            else
            {
                m_UpdateTickCounter += Time.deltaTime;
            }
        }
        else
        {
            // Deactivating runs OnDisable, which removes the mine from the runtime set so the pool
            // can reuse it.
            gameObject.SetActive(false);
        }
    }

    private void FixedUpdate()
    {
        // This keeps the indicator in step if EffectRadius changes on the shared data after Init.
        if (m_RadiusRenderer.localScale != Vector3.one * (m_LandMineData.EffectRadius * 2))
        {
            m_RadiusRenderer.localScale = Vector3.one * (m_LandMineData.EffectRadius * 2);
        }
    }
}
