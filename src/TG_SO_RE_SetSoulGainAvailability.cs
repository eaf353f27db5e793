/*
 * Relic effect asset that sets whether soul can be gained by writing m_Value to CanGainSoul on
 * start. Updates change nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="SetSoulGainAvailability",menuName ="Data/Relic/Effect/SetSoulGainAvailability")]
public class TG_SO_RE_SetSoulGainAvailability : TG_SO_RelicEffect
{
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private bool m_Value = default;

    public override void OnStart(TG_RelicController relicController)
    {
        m_GlobalStatsMod.CanGainSoul = m_Value;
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            // Reset writes the opposite of m_Value, not any earlier state, so a false setting ends
            // as true.
            m_GlobalStatsMod.CanGainSoul = !m_Value;
        }
    }
}
