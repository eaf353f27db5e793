/*
 * Perk effect that changes the usage cost of cards of one type while the perk runs. With
 * m_InHandOnly set, each OnStart and OnUpdate writes the modifier onto the matching cards
 * currently in hand. The in-hand modifier set is used when m_ResetAfterCardDiscarded is set, and
 * the regular set otherwise. Without m_InHandOnly, the modifier is saved into the shared global
 * stats asset for the card type. When ResetEffectOnEnd is set, OnEnd saves the negated value to
 * the global asset, and only in global mode.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "ChangeCardCost", menuName = "Data/Card/PerkData/Effects/ChangeCardCost", order = 1)]
public class TG_SO_PE_ChangeCardCost : TG_SO_PerkEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    [SerializeField]
    private bool m_InHandOnly;
    /// <summary>
    /// Shown in the inspector only when m_InHandOnly is ticked, the only mode in which it is read.
    /// </summary>
    [ShowIf("m_InHandOnly", true)]
    [SerializeField]
    private bool m_ResetAfterCardDiscarded;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobatStatsMod;

    public override void OnStart(TG_PerkController perkController)
    {
        ModifyCost();
    }

    /// <summary>
    /// Calls the same save methods again with the same value on every update.
    /// </summary>
    public override void OnUpdate(TG_PerkController perkController)
    {
        ModifyCost();
    }

    public override void OnEnd(TG_PerkController perkController)
    {
        if (ResetEffectOnEnd)
            ResetStats();
    }

    private void ModifyCost()
    {
        if (m_InHandOnly)
        {
            List<TG_BattleCard> battleCards = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType);

            for (int i = 0; i < battleCards.Count; i++)
            {
                TG_BattleCard battleCard = battleCards[i];

                if (battleCard != null)
                {
                    if (m_ResetAfterCardDiscarded)
                    {
                        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                            battleCard.SaveInHand_IncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                            battleCard.SaveInHand_MultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                    }
                    else
                    {
                        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                            battleCard.SaveIncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                            battleCard.SaveMultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                    }
                }
            }

        }
        else
        {
            // This path affects the card type through the shared asset rather than through
            // individual cards in hand.
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                m_GlobatStatsMod.SaveCardIncreaseStatMod(m_Value, TG_StatsType.USAGE_COST, m_CardType);

            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                m_GlobatStatsMod.SaveCardMultiplyStatMod(m_Value, TG_StatsType.USAGE_COST, m_CardType);
        }
    }

    private void ResetStats()
    {
        // Only the global-asset change is reversed here. Example: an INCREASE of 2 is answered
        // with a save of -2, once.
        if (!m_InHandOnly)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                m_GlobatStatsMod.SaveCardIncreaseStatMod(-m_Value, TG_StatsType.USAGE_COST, m_CardType);

            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                m_GlobatStatsMod.SaveCardMultiplyStatMod(-m_Value, TG_StatsType.USAGE_COST, m_CardType);
        }
    }
}
