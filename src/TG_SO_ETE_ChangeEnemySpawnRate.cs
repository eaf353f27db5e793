/*
 * Acts as a timed enrage effect that shifts the shared chunk-time modifier by a fixed amount.
 * Execute adds m_Value to the additive or multiplicative slot chosen by m_CalculationType, and End
 * subtracts the same value. A matched Execute/End pair therefore leaves the modifier where it
 * started.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChangeEnemySpawnRate", menuName = "Data/Enrage/Effects/ChangeEnemySpawnRate", order = 1)]
public class TG_SO_ETE_ChangeEnemySpawnRate : TG_SO_EnrageTimerEffect
{
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField] private float m_Value;

    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod;

    public override void Execute()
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

    /// <summary>
    /// Must mirror Execute exactly. Calling End without a prior Execute, or twice, moves the
    /// modifier below its starting value.
    /// </summary>
    public override void End()
    {
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                m_GlobalStatsMod.IncreaseChunkTimeMod -= m_Value;
                break;

            case TG_StatsModifierCalculationType.MULTIPLY:
                m_GlobalStatsMod.MultiplyChunkTimeMod -= m_Value;
                break;
        }
    }
}
