/*
 * Relic effect that changes the chunk time modifiers in the global stats mod: INCREASE adds to the
 * additive one, MULTIPLY adds to the multiplicative one, and any other calculation type does
 * nothing. OnStart and OnUpdate each add the value again, and OnEnd, with ResetEffectOnEnd,
 * subtracts it once.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IncreaseEnemySpawnRate", menuName = "Data/Relic/Effect/IncreaseEnemySpawnRate")]
public class TG_SO_RE_IncreaseEnemySpawnRate : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;

    public override void OnStart(TG_RelicController relicController)
    {
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                m_GlobalStatsMod.IncreaseChunkTimeMod += m_Value;
                break;
            case TG_StatsModifierCalculationType.MULTIPLY:
                // The multiply case also builds up by addition: two applications of 0.1 raise
                // MultiplyChunkTimeMod by 0.2.
                m_GlobalStatsMod.MultiplyChunkTimeMod += m_Value;
                break;
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                m_GlobalStatsMod.IncreaseChunkTimeMod += m_Value;
                break;
            case TG_StatsModifierCalculationType.MULTIPLY:
                m_GlobalStatsMod.MultiplyChunkTimeMod += m_Value;
                break;
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            switch (m_CalculationType)
            {
                case TG_StatsModifierCalculationType.INCREASE:
                    // Subtracts one application, so after a start and two updates of 0.5 the
                    // modifier stays 1.0 above its earlier value.
                    m_GlobalStatsMod.IncreaseChunkTimeMod -= m_Value;
                    break;
                case TG_StatsModifierCalculationType.MULTIPLY:
                    m_GlobalStatsMod.MultiplyChunkTimeMod -= m_Value;
                    break;
            }
        }
    }
}
