/*
 * Relic effect asset that records a mana generation rate modifier for one building type on the
 * global stats asset. The calculation type picks the additive or the multiplicative save method.
 * Start and every update record the value again, and end records the negated value when reset is
 * enabled.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="IncreaseManaRegen",menuName ="Data/Relic/Effect/IncreaseManaRegen")]
public class TG_SO_RE_IncreaseManaRegen : TG_SO_RelicEffect
{
    /// <summary>
    /// Defaults to the player base, so an unedited asset targets that building type.
    /// </summary>
    [SerializeField] private TG_BuildingType m_BuildingType = TG_BuildingType.PLAYER_BASE;
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    [SerializeField] private float m_ModValue = default;

    public override void OnStart(TG_RelicController relicController)
    {
        // Calculation types other than INCREASE and MULTIPLY record nothing.
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(m_ModValue, TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(m_ModValue, TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(m_ModValue, TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(m_ModValue, TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobalStatsMod.SaveBuildingIncreaseStatMod(-m_ModValue, TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                // The multiplicative modifier is undone the same way as the additive one, by
                // saving the negated value. A stored 0.2, for example, is followed by a save of
                // -0.2.
                m_GlobalStatsMod.SaveBuildingMultiplyStatMod(-m_ModValue, TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
            }
        }
    }
}
