/*
 * Configures a land mine with its prefab, radius, tick interval, lifetime and a list of effects.
 * ExecuteEffects passes the mine's position and EffectRadius to each effect in list order, and
 * each effect decides which units it touches.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "LandMineData", menuName = "Data/LandMine/Container")]
public class TG_SO_LandMineData : ScriptableObject
{
    [SerializeField] private string m_DataID;
    [SerializeField] private string m_DataName;

    [SerializeField] private float m_EffectRadius;
    [SerializeField] private float m_UpdateTick;
    [SerializeField] private float m_LifeTime;

    [SerializeField] private GameObject m_Prefab;

    [SerializeField] private List<TG_SO_LandMineEffect> m_LandMineEffects = new List<TG_SO_LandMineEffect>();


    public float EffectRadius { get => m_EffectRadius; private set => m_EffectRadius = value; }
    public float UpdateTick { get => m_UpdateTick; private set => m_UpdateTick = value; }
    public float LifeTime { get => m_LifeTime; private set => m_LifeTime = value; }
    public GameObject Prefab { get => m_Prefab; private set => m_Prefab = value; }

    /// <summary>
    /// Effects run one after another, so an earlier buff can already be present when a later damage
    /// or heal effect applies.
    /// </summary>
    public void ExecuteEffects(Vector3 landMinePos)
    {
        for (int i = 0; i < m_LandMineEffects.Count; ++i)
        {
            m_LandMineEffects[i].InvokeEffect(landMinePos, EffectRadius);
        }
    }
}
