/*
 * Spell effect that asks the land mine manager for random positions within the spell radius,
 * passing the mine's own effect radius, and spawns one mine at each position.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnLandMine", menuName = "Data/Spell/Effect/SpawnLandMine")]
public class TG_SO_SE_SpawnLandMine : TG_SO_SpellEffect
{
    [SerializeField] private TG_SO_LandMineData m_LandMineData;
    [SerializeField] private int m_LandMineCount;

    public override void InvokeEffect(Vector3 spawnPoint)
    {
        List<Vector3> landMineDroppedPosList = MyTools_GenericSingleton<TG_LandMineManager>.Instance.GetRandomLandMinePos(spawnPoint, this.GetRadius(), m_LandMineData.EffectRadius, m_LandMineCount);
        // Relies on the returned list holding at least m_LandMineCount positions.
        for (int i = 0; i < m_LandMineCount; i++)
        {
            MyTools_GenericSingleton<TG_LandMineManager>.Instance.SpawnLandMine(m_LandMineData, landMineDroppedPosList[i]);
        }
    }

    /// <summary>
    /// This override marks no targets while aiming.
    /// </summary>
    public override void MarkTargetsInRadius(Vector3 spellPos)
    {

    }
}
