/*
 * Pairs a stat type with a value and offers static helpers over lists of such pairs. Modifier
 * lists accumulate per type through `SaveStatMod`, and `GetModifiedStats` combines additive and
 * multiplicative lists with a base value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TG_Stat
{
    [SerializeField] private TG_StatsType m_StatsType;
    [SerializeField] private float m_Value;

    public TG_Stat() { }

    public TG_Stat(TG_StatsType statsType, float value)
    {
        this.StatsType = statsType;
        this.Value = value;
    }

    public TG_StatsType StatsType { get => m_StatsType; set => m_StatsType = value; }
    public float Value { get => m_Value; set => m_Value = value; }
    #region Static Methods
    /// <summary>
    /// Keeps at most one entry per type when used alone: saving 5 and then 3 for the same type
    /// leaves a single entry of 8.
    /// </summary>
    public static void SaveStatMod(List<TG_Stat> statList, float value, TG_StatsType statsType)
    {
        TG_Stat tg_Stat = GetStatsModByType(statList, statsType);
        if (tg_Stat == null)
        {
            tg_Stat = new TG_Stat(statsType, value);
            statList.Add(tg_Stat);
            return;
        }
        else tg_Stat.Value += value;
    }

    /// <summary>
    /// Sums the first matching entry of each inner list separately for increases and multipliers;
    /// lists without the type add 0. For mana generation rate, a lower value counts as better, so
    /// the result is reduced: (10 - 2) / (1 + 0.6) = 5, clamped at 0.
    /// </summary>
    public static float GetModifiedStats(List<List<TG_Stat>> increaseStatModsList, List<List<TG_Stat>> multiplyStatModsList, float statsValue, TG_StatsType statsType)
    {
        float totalIncreaseStatMod = 0;
        for (int i = 0; i < increaseStatModsList.Count; i++)
        {
            TG_Stat tg_Stat = GetStatsModByType(increaseStatModsList[i], statsType);
            totalIncreaseStatMod += tg_Stat != null ? tg_Stat.Value : 0;
        }

        float totalMultiplyStatMod = 0;
        for (int i = 0; i < multiplyStatModsList.Count; i++)
        {
            TG_Stat tg_Stat = GetStatsModByType(multiplyStatModsList[i], statsType);
            totalMultiplyStatMod += tg_Stat != null ? tg_Stat.Value : 0;
        }

        float finalValue = statsValue;

        if (statsType == TG_StatsType.MANA_GENERATION_RATE)
        {
            finalValue = statsValue - totalIncreaseStatMod;
            finalValue = finalValue / (1 + totalMultiplyStatMod);
            finalValue = Mathf.Max(0, finalValue);
        }
        else
        {
            // For all other types, the result is (base + increase) × (1 + multiplier): base 10,
            // increase 2 and multiplier 0.5 give 12 + 6 = 18.
            finalValue = statsValue + totalIncreaseStatMod;
            finalValue = finalValue + (finalValue * totalMultiplyStatMod);
        }

        return finalValue;
    }

    /// <summary>
    /// Applies the same non-mana formula to single values, without the mana-rate special case.
    /// </summary>
    public static float GetModifiedStats(float increaseStatMod, float multiplyStatMod, float statsValue)
    {
        return statsValue + increaseStatMod + ((statsValue + increaseStatMod) * multiplyStatMod);
    }

    /// <summary>
    /// Returns the first entry of the given type, or null when the list is null or lacks that type.
    /// </summary>
    public static TG_Stat GetStatsModByType(List<TG_Stat> statsMods, TG_StatsType statsType)
    {
        if (statsMods != null)
        {
            for (int i = 0; i < statsMods.Count; i++)
            {
                if (statsMods[i].StatsType == statsType)
                    return statsMods[i];
            }

            return null;
        }

        else
            return null;
    }

    public static Color GetPositiveStatColor()
    {
        return Color.green;
    }

    /// <summary>
    /// Returns a fixed custom color, with full alpha, for stats that got worse.
    /// </summary>
    public static Color GetNegativeStatColor()
    {
        return new Color(1, 0.4196079f, 0.1568628f, 1);
    }

    public static Color GetNeutralStatColor()
    {
        return Color.white;
    }
    #endregion
}
