/*
 * Ability effect that adds one buff to every unit in a runtime set whose distance from the caster
 * is within m_Radius, then resets the ability timer.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GiveBuffToNearby", menuName = "Data/Ability/Effect/GiveBuffsToNearby")]
public class TG_SO_AbEf_GiveBuffToNearby : TG_SO_AbilityEffect
{
    [SerializeField]
    private float m_Radius;
    [SerializeField]
    private TG_SO_UnitRuntimeSets m_UnitRuntimeSets;
    [SerializeField]
    private TG_SO_BuffData m_BuffData;

    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit caster = (TG_Unit)abilityUser;
        // If a call removes the current member from the set, iterating from the end keeps the
        // remaining indices valid.
        for (int i = m_UnitRuntimeSets.Count - 1; i >= 0; --i)
        {
            TG_Unit member = m_UnitRuntimeSets.GetObject(i);
            Vector3 memberPos = member.GetPosition();
            // Check if this member is in the designated area
            if (Vector3.Distance(caster.GetPosition(), memberPos) <= m_Radius)
            {
                member.AddBuff(m_BuffData);
            }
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
