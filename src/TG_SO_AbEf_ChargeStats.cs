/*
 * Ability effect that applies a flat or multiplicative stat modifier to the caster in OnStart.
 * OnEnd removes it by saving the negated value through the same method.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChargeStats", menuName = "Data/Ability/Effect/ChargeStats")]
public class TG_SO_AbEf_ChargeStats : TG_SO_AbilityEffect
{
    [SerializeField]
    private TG_StatsType m_StatsType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;

    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit unit = (TG_Unit)abilityUser;
        // Only INCREASE and MULTIPLY are handled. Any other calculation type changes no stat, but
        // the ability is still marked invoked and its timer is still reset.
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                unit.SaveIncreaseStatMod(m_Value, m_StatsType);
                break;
            case TG_StatsModifierCalculationType.MULTIPLY:
                unit.SaveMultiplyStatMod(m_Value, m_StatsType);
                break;
        }
        // Reset timer
        abilityController.LastTimeSinceAbilityInvoked = 0;
    }

    public override void OnUpdate(TG_IHaveAbilities abilityUser)
    {
        // NO UPDATE
    }

    /// <summary>
    /// This reverses OnStart, so it should follow exactly one matching OnStart: with INCREASE and
    /// m_Value 5, OnStart saves +5 and OnEnd saves -5.
    /// </summary>
    public override void OnEnd(TG_IHaveAbilities abilityUser)
    {
        TG_Unit unit = (TG_Unit)abilityUser;
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                unit.SaveIncreaseStatMod(-m_Value, m_StatsType);
                break;
            case TG_StatsModifierCalculationType.MULTIPLY:
                unit.SaveMultiplyStatMod(-m_Value, m_StatsType);
                break;
        }
    }
}
