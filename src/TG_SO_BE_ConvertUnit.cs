/*
 * A buff effect that, when applied, may convert a unit to another unit runtime set and reverts the
 * conversion when the buff ends. The success chance is either the fixed inspector value or, when
 * the HP-based flag is set, proportional to how much health the unit has lost. A failed roll only
 * logs a warning.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "ConvertUnit", menuName = "Data/Buff/Effect/ConvertUnit")]
public class TG_SO_BE_ConvertUnit : TG_SO_BuffEffect
{
    [SerializeField]
    private TG_SO_UnitRuntimeSets m_ConvertToSet;
    [SerializeField]
    private bool m_ConvertChanceBasedOnUnitHp;
    [SerializeField]
    [HideIf("m_ConvertChanceBasedOnUnitHp", true)]
    [Range(0, 1)]
    private float m_ConvertChance;

    public override void StartEffect(TG_Unit unit)
    {
        if (m_ConvertChanceBasedOnUnitHp)
        {
            // Random.Range with ints excludes the upper bound, so the +1 makes the roll run from 0
            // to max health inclusive. For example, with max 100 and current 30, the missing
            // health is 70, so 71 of the 101 possible rolls (0–70) convert, about 70%. At full
            // health only a roll of 0 succeeds.
            int m_RandomValue = UnityEngine.Random.Range(0, unit.GetMaxHealth() + 1);

            if (m_RandomValue <= unit.GetMaxHealth() - unit.GetCurrentHealth())
            {
                unit.Convert(m_ConvertToSet);
            }
            else
            {
                Debug.LogWarning("Convert Failed");
            }
        }
        else
        {
            // The float overload of Random.Range includes both ends, so a chance of 1 always
            // succeeds.
            if (UnityEngine.Random.Range(0.0f, 1.0f) <= m_ConvertChance)
            {
                unit.Convert(m_ConvertToSet);
            }
            else
            {
                Debug.LogWarning("Convert Failed");
            }
        }
    }

    public override void UpdateEffect(TG_Unit unit)
    {

    }

    public override void EndEffect(TG_Unit unit)
    {
        // Runs whenever the buff ends, whether or not StartEffect actually converted the unit.
        unit.RestoreFromConvert();
    }
}
