/*
 * Pairs an integer weight with the numeric range that weight occupies. A roll counts as landing on
 * this entry when it falls inside that range.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[System.Serializable]
public class TG_WeightRandom
{
    [SerializeField] private int m_Weight = 0;
    [SerializeField, ReadOnly] TG_MinMax m_WeightRange = new TG_MinMax();

    public int Weight { get => m_Weight; }
    public TG_MinMax WeightRange { get => m_WeightRange; }

    public TG_WeightRandom(int m_Weight, TG_MinMax m_WeightRange)
    {
        this.m_Weight = m_Weight;
        this.m_WeightRange = m_WeightRange;
    }

    public bool IsValueInRange(int value)
    {
        // The range is half-open: for a range of 10 to 25, rolls 10 and 24 match but 25 does not.
        return m_WeightRange.CheckIfNumberIsBetweenMinMax(value);
    }
}
