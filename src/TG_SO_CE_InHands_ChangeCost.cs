/*
 * Changes the usage cost of cards of one type in the player's hand, either by a flat amount or by
 * a multiplier. m_InHandOnly sends the change to the in-hand modifier methods instead of the
 * card's general ones. The description shows the value, multiplied by 100 in multiply mode.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "InHands_ChangeCost", menuName = "Data/Card/Effect/InHands_ChangeCost", order = 4)]
public class TG_SO_CE_InHands_ChangeCost : TG_SO_CardEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    /// <summary>
    /// When true, modifiers go through the SaveInHand_ variants instead of the general save
    /// methods.
    /// </summary>
    [SerializeField]
    private bool m_InHandOnly;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    public override void Activate()
    {
        // Cards are taken from the hand at activation time, so cards drawn later are not touched
        // by this effect.
        List<TG_BattleCard> battleCards = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType);

        for (int i = 0; i < battleCards.Count; i++)
        {
            TG_BattleCard battleCard = battleCards[i];

            if (battleCard != null)
            {
                // Only INCREASE and MULTIPLY are handled; any other calculation type leaves costs
                // unchanged.
                switch (m_CalculationType)
                {
                    case TG_StatsModifierCalculationType.INCREASE:
                        if (m_InHandOnly)
                            battleCard.SaveInHand_IncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                        else
                            battleCard.SaveIncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                        break;
                    case TG_StatsModifierCalculationType.MULTIPLY:
                        if (m_InHandOnly)
                            battleCard.SaveInHand_MultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                        else
                            battleCard.SaveMultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                        break;
                }
            }
        }
    }

    public override string ProcessDescription(string description)
    {
        string processedDescription = description;

        float modifiedValue = m_Value;

        // Example: a MULTIPLY value of -0.5 is shown as -50 when it replaces [VALUE].
        if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            modifiedValue *= 100;

        return processedDescription
            .Replace("[VALUE]", modifiedValue.ToString());
    }
}
