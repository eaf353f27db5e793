/*
 * Checks whether one chosen stat of a unit passes a comparison against a set threshold, as one
 * requirement an ability tests before it triggers. IsConditionMeet picks the threshold, asks
 * GetStats for the unit's value and applies the chosen comparison. GetStats returns either the raw
 * current stat or its ratio to a reference value, and it uses the same percentage flag that chose
 * the threshold, so both sides of the comparison are measured the same way.
 */
using UnityEngine;
using Sirenix.OdinInspector;



[CreateAssetMenu(fileName = "CurrentStats", menuName = "Data/Ability/Requirement/CurrentStats")] //Creation Menu
public class TG_SO_AC_CurrentStats : TG_SO_AbilityCondition
{
    #region Variable_Flag
    //----------
    [SerializeField] private TG_StatsType m_StatsType;
    [SerializeField] private TG_ValueComparisonType m_ValueComparisonType;
    [SerializeField] private bool m_IsUsingPercentage;
    /// <summary>
    /// Used only when the percentage flag is set: 0.25 means a quarter of the reference stat.
    /// </summary>
    [SerializeField, ShowIf("m_IsUsingPercentage", true), Range(0f, 1f)] private float m_PercentageValue;
    [SerializeField, HideIf("m_IsUsingPercentage", true)] private float m_Value;
    // Methods ---------------------------------------------------------------
    
    public override bool IsConditionMeet(TG_IHaveAbilities abilityUser, float lastTimeSinceAbilityInvoked)
    {
        // The ability user must be a TG_Unit, because any other implementer makes this cast throw.
        TG_Unit unit = (TG_Unit)abilityUser;
        float value;
        // The slider value is a ratio and the plain value is an absolute stat, and GetStats
        // returns the matching kind.
        float compValue = m_IsUsingPercentage ? m_PercentageValue : m_Value;

        value = GetStats(unit);

        // Compares in the order value then threshold. For example, health 30 of 120 gives a ratio
        // of 0.25; with a threshold of 0.25, EQUAL_LESS returns true and LESS_THAN returns false.
        switch (m_ValueComparisonType)
        {
            case TG_ValueComparisonType.EQUAL:
                if (value == compValue) return true;
                break;
            case TG_ValueComparisonType.EQUAL_LESS:
                if (value <= compValue) return true;
                break;
            case TG_ValueComparisonType.EQUAL_MORE:
                if (value >= compValue) return true;
                break;
            case TG_ValueComparisonType.LESS_THAN:
                if (value < compValue) return true;
                break;
            case TG_ValueComparisonType.MORE_THAN:
                if (value > compValue) return true;
                break;
            // A comparison type not listed here never meets the condition.
            default:
                return false;
        }

        return false;
    }

    //Custom----------
    private float GetStats(TG_Unit unit)
    {
        // Both values stay 0 for a stat type that is not handled below, so such a stat compares as
        // 0.
        float valueToCompare = 0f;
        float percentageValue = 0f;

        switch (m_StatsType)
        {
            case TG_StatsType.ARMOR:
                valueToCompare = unit.GetArmor();
                // Armor is measured against the base armor in the unit data, so a buffed armor of
                // 15 over a base of 10 gives 1.5, which is above the slider's 0 to 1 range.
                percentageValue = unit.GetArmor() / unit.UnitData.UnitStats.Armor;
                break;
            case TG_StatsType.ATTACK_COUNT_BEFORE_REST:
                valueToCompare = unit.GetAttackCountBeforeRest();
                // The float cast keeps the division fractional even when both counts are integers,
                // so 3 of 4 yields 0.75 rather than 0.
                percentageValue = (float)unit.GetAttackCountBeforeRest() / unit.UnitData.NormalAttackBehavior.AttackCountBeforeRest;
                break;
            case TG_StatsType.ATTACK_RANGE:
                valueToCompare = unit.GetAttackRange();
                percentageValue = unit.GetAttackRange() / unit.UnitData.NormalAttackBehavior.AttackRange;
                break;
            case TG_StatsType.ATTACK_SPEED:
                valueToCompare = unit.GetAttackSpeed();
                percentageValue = unit.GetAttackSpeed() / unit.UnitData.NormalAttackBehavior.AttackSpeed;
                break;
            case TG_StatsType.CRITICAL_MULTIPLIER:
                valueToCompare = unit.GetCritDamageMultiplier();
                percentageValue = unit.GetCritDamageMultiplier() / unit.UnitData.NormalAttackBehavior.CritDamageMultiplier;
                break;
            case TG_StatsType.CRITICAL_RATE:
                valueToCompare = unit.GetCriticalRate();
                percentageValue = unit.GetCriticalRate() / unit.UnitData.NormalAttackBehavior.CriticalRate;
                break;
            case TG_StatsType.CURRENT_HEALTH:
                valueToCompare = unit.GetCurrentHealth();
                // Current health is measured against the unit's current max health, not the base
                // value from the unit data.
                percentageValue = (float)unit.GetCurrentHealth() / unit.GetMaxHealth();
                break;
            case TG_StatsType.DAMAGE:
                valueToCompare = unit.GetDamage();
                // Damage is compared against the midpoint of the base damage range.
                percentageValue = unit.GetDamage() / (float)unit.UnitData.NormalAttackBehavior.Damage.GetMidValue();
                break;
            case TG_StatsType.HITS_PER_ATTACK:
                valueToCompare = unit.GetHitsPerAttack();
                percentageValue = (float)unit.GetHitsPerAttack() / unit.UnitData.NormalAttackBehavior.HitsPerAttack;
                break;
            case TG_StatsType.MAX_HEALTH:
                valueToCompare = unit.GetMaxHealth();
                // Max health is instead measured against the base health point value in the unit
                // stats.
                percentageValue = (float)unit.GetMaxHealth() / unit.UnitData.UnitStats.HealthPoint;
                break;
            case TG_StatsType.MOVE_SPEED:
                valueToCompare = unit.GetMoveSpeed();
                percentageValue = unit.GetMoveSpeed() / unit.UnitData.UnitStats.MoveSpeed;
                break;
            case TG_StatsType.REST_TIME:
                valueToCompare = unit.GetRestTime();
                percentageValue = unit.GetRestTime() / unit.UnitData.NormalAttackBehavior.RestTime;
                break;
            case TG_StatsType.VIEW_DISTANCE:
                valueToCompare = unit.GetViewDistance();
                percentageValue = unit.GetViewDistance() / unit.UnitData.UnitStats.ViewDistance;
                break;
            default:
                break;
        }

        // The same flag that chose the threshold also picks which value is returned.
        if (m_IsUsingPercentage) return percentageValue;
        return valueToCompare;
    }

    //--------------
    #endregion
}
