/*
 * Represents a serializable numeric range with helpers for random picks, midpoint, componentwise
 * multiplication and a membership test.
 */
using UnityEngine;

[System.Serializable]
public class TG_MinMax
{
    public float minValue;
    public float maxValue;

    public TG_MinMax(){}
    public TG_MinMax(float minValue, float maxValue)
    {
        this.minValue = minValue;
        this.maxValue = maxValue;
    }

    public static TG_MinMax Multiply(TG_MinMax a, TG_MinMax b)
    {
        // Multiplies bound by bound: (2, 4) × (3, 5) gives (6, 20).
        return new TG_MinMax(a.minValue * b.minValue, a.maxValue * b.maxValue);
    }

    public float GetRandomValue()
    {
        return Random.Range(minValue, maxValue);
    }

    public float GetRoundedRandomValue()
    {
        // `Mathf.Round` rounds .5 to the nearest even number, so 2.5 gives 2.
        return Mathf.Round(Random.Range(minValue, maxValue));
    }

    public float GetMidValue()
    {
        return (minValue + maxValue)/2;
    }

    /// <summary>
    /// The range is half-open: with min 0 and max 10, 0 is inside but 10 is not.
    /// </summary>
    public bool CheckIfNumberIsBetweenMinMax(int number)
    {
        if (number >= minValue && number < maxValue)
            return true;
        else
            return false;
    }
}
