/*
 * Ability effect that asks the land mine manager for m_LandMineCount random positions around the
 * caster and spawns one mine of m_LandMineData at each position.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnLandMine", menuName = "Data/Ability/Effect/SpawnLandMine")]
public class TG_SO_AbEf_SpawnLandMine : TG_SO_AbilityEffect
{
    [SerializeField]
    private TG_SO_LandMineData m_LandMineData;
    [SerializeField]
    private float m_SpawnAreaRadius;
    [SerializeField]
    private int m_LandMineCount = 1;

    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit unit = (TG_Unit)abilityUser;
        // The caster's position at cast time is used as the centre. The mine data's EffectRadius
        // is passed along with the spawn area radius.
        Vector3 epicenter = unit.GetPosition();
        // Get all possible spawning spot
        List<Vector3> landMinesPos = TG_LandMineManager.Instance.GetRandomLandMinePos(
            epicenter, m_SpawnAreaRadius, m_LandMineData.EffectRadius, m_LandMineCount);
        // Spawn each land mine
        for (int i = 0; i < m_LandMineCount; ++i)
        {
            // The returned list is indexed up to m_LandMineCount, so this relies on the manager
            // returning at least that many positions; a count of 0 spawns nothing.
            TG_LandMineManager.Instance.SpawnLandMine(m_LandMineData, landMinesPos[i]);
        }
        // Reset timer
        abilityController.LastTimeSinceAbilityInvoked = 0;
    }

    public override void OnUpdate(TG_IHaveAbilities abilityUser)
    {
        // NO UPDATE
    }

    public override void OnEnd(TG_IHaveAbilities abilityUser)
    {
        // NO END STEPS
    }
}
