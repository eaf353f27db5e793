/*
 * Applies a flat or multiplicative modifier for one chosen stat to every squad card in the
 * player's hand, then refreshes each card's squad UI. ProcessDescription shows the value,
 * multiplied by 100 in multiply mode.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "InHandSquad_ModifyStats", menuName = "Data/Card/Effect/InHandSquad_ModifyStats", order = 5)]
public class TG_SO_CE_InHandSquad_ModifyStats : TG_SO_CardEffect
{
    [SerializeField]
    private TG_StatsType m_StatsType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    public override void Activate()
    {
        // Only SQUAD cards from the hand are selected, and the TG_SquadCardUI cast below relies on
        // that.
        List<TG_BattleCard> battleCards = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, TG_CardType.SQUAD);
        for (int i = 0; i < battleCards.Count; i++)
        {
            TG_BattleCard battleCard = battleCards[i];

            if (battleCard != null)
            {
                // A calculation type other than INCREASE or MULTIPLY leaves the card's stats as
                // they are.
                if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                    battleCard.SaveSquadIncreaseStatMod(m_Value, m_StatsType);
                else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                    battleCard.SaveSquadMultiplyStatMod(m_Value, m_StatsType);
            }
            ((TG_SquadCardUI)battleCard.CardUI).UpdateStatsUI(battleCard);
        }
    }

    public override string ProcessDescription(string description)
    {
        string processedDescription = description;

        float modifiedValue = m_Value;

        // Multiply values are scaled by 100 for display, so 0.25 becomes 25.
        if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            modifiedValue *= 100;

        return processedDescription
            .Replace("[VALUE]", modifiedValue.ToString());
    }
}
