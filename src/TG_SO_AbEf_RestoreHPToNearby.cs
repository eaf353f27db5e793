/*
 * Ability effect that restores m_HealAmount health to every non-destroyed unit in a runtime set
 * within m_Radius of the caster; the HealAmount property lets other code change the amount at
 * runtime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RestoreHPToNearby", menuName = "Data/Ability/Effect/RestoreHPToNearby")]
public class TG_SO_AbEf_RestoreHPToNearby : TG_SO_AbilityEffect
{
    [SerializeField]
    private float m_Radius;
    [SerializeField]
    private TG_SO_UnitRuntimeSets m_UnitRuntimeSets;
    [SerializeField]
    private int m_HealAmount;

    /// <summary>
    /// Writing this changes the shared asset, so every unit using this effect heals by the new
    /// amount.
    /// </summary>
    public int HealAmount { get => m_HealAmount; set => m_HealAmount = value; }

    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit caster = (TG_Unit)abilityUser;
        for (int i = m_UnitRuntimeSets.Count - 1; i >= 0; --i)
        {
            TG_Unit member = m_UnitRuntimeSets.GetObject(i);
            // Unity's bool conversion skips entries that are null or already destroyed before
            // their position is read.
            if (member)
            {
                Vector3 memberPos = member.GetPosition();
                // Check if this member is in the designated area
                if (Vector3.Distance(caster.GetPosition(), memberPos) <= m_Radius)
                {
                    member.RestoreHealth(m_HealAmount);
                }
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
