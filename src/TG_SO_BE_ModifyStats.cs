/*
 * A buff effect that saves a stat modifier on the unit when the buff starts and saves the same
 * modifier with its value negated when the buff ends. The inspector chooses the stat, the value,
 * and whether the modifier is an increase or a multiply. Any calculation type other than INCREASE
 * or MULTIPLY does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ModifyStats", menuName = "Data/Buff/Effect/ModifyStats")]
public class TG_SO_BE_ModifyStats : TG_SO_BuffEffect
{
    [SerializeField]
    private TG_StatsType m_StatsType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;

    public override void StartEffect(TG_Unit unit)
    {
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                unit.SaveIncreaseStatMod(m_Value, m_StatsType);
                break;
            case TG_StatsModifierCalculationType.MULTIPLY:
                unit.SaveMultiplyStatMod(m_Value, m_StatsType);
                break;
        }
    }

    public override void UpdateEffect(TG_Unit unit)
    {

    }

    public override void EndEffect(TG_Unit unit)
    {
        // EndEffect must use the same type and stat as StartEffect, so editing these fields on the
        // asset while a buff is active leaves the two calls unmatched.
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
