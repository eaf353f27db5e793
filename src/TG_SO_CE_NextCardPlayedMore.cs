/*
 * Registers a usage-count modifier for the next card of one type on the player base manager. It
 * then hands the manager's modifier data for that type to matching cards already in hand through
 * their Temp_ fields. The save comes first, so the data read afterwards already contains this
 * effect's entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NextCardPlayedMore", menuName = "Data/Card/Effect/NextCardPlayedMore", order = 5)]
public class TG_SO_CE_NextCardPlayedMore : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    /// <summary>
    /// This integer is converted to float when it is passed to the next-card save methods. In
    /// multiply mode it is used as the multiplier itself, for example 2.
    /// </summary>
    [SerializeField]
    private int m_UsageCount;


    public override void Activate()
    {
        switch (m_CalculationType)
        {
            case TG_StatsModifierCalculationType.INCREASE:
                MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SaveNextCardIncreaseStatMod(m_UsageCount, TG_StatsType.USAGE_COUNT, m_CardType);
                break;
            case TG_StatsModifierCalculationType.MULTIPLY:
                MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SaveNextCardMultiplyStatMod(m_UsageCount, TG_StatsType.USAGE_COUNT, m_CardType);
                break;
        }

        // Only cards in hand at activation are updated; their Temp_ field for the chosen
        // calculation type is replaced.
        List<TG_BattleCard> battleCards = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType);

        TG_NextCard_StatsMod statsMod = MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.GetNextCardStatsModListByCardType(m_CardType);

        for (int i = 0; i < battleCards.Count; i++)
        {
            TG_BattleCard battleCard = battleCards[i];

            if (battleCard != null)
            {
                switch (m_CalculationType)
                {
                    case TG_StatsModifierCalculationType.INCREASE:
                        battleCard.Temp_IncreaseStatsMods = statsMod.IncreaseStatsMod;
                        break;
                    case TG_StatsModifierCalculationType.MULTIPLY:
                        battleCard.Temp_MultiplyStatsMods = statsMod.MultiplyStatsMod;
                        break;
                }
            }
        }
    }

    public override string ProcessDescription(string description)
    {
        string processedDescription = description;

        // The description shows the raw count, with no percentage scaling in either mode.
        return processedDescription
            .Replace("[VALUE]", m_UsageCount.ToString());
    }
}
