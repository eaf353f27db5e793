/*
 * Relic effect that changes usage cost for one card type, either per card in the player's hand or
 * for all cards of that type through the global stats mod. In-hand mode writes to each card, using
 * the in-hand save methods when m_ResetAfterCardDiscarded is on and the card's lasting save
 * methods otherwise. OnStart and OnUpdate both call ModifyCost; OnEnd, with ResetEffectOnEnd,
 * undoes only the global mode.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "ChangeCardCost", menuName = "Data/Relic/Effect/ChangeCardCost")]
public class TG_SO_RE_ChangeCardCost : TG_SO_RelicEffect
{
    [SerializeField]
    private TG_CardType m_CardType;
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;
    [SerializeField]
    private float m_Value;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobatStatsMod;
    [SerializeField]
    private bool m_InHandOnly;

    /// <summary>
    /// Shown in the inspector only when m_InHandOnly is set, and read only on the in-hand path.
    /// </summary>
    [SerializeField, ShowIf("m_InHandOnly", true)]
    private bool m_ResetAfterCardDiscarded;

    public override void OnStart(TG_RelicController relicController)
    {
        ModifyCost();
    }

    public override void OnUpdate(TG_RelicController relicController)
    {
        ModifyCost();
    }

    public override void OnEnd(TG_RelicController relicController)
    {
        if (ResetEffectOnEnd)
        {
            ResetStats();
        }
    }

    private void ModifyCost()
    {
        if (m_InHandOnly)
        {
            // The hand is read again on every call, so a +1 cost applied on start and on one
            // update leaves a card held throughout at +2.
            var cardList = TG_BattleCard.GetCardsByType(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand, m_CardType);
            for (int i = 0; i < cardList.Count; i++)
            {
                TG_BattleCard card = cardList[i] as TG_BattleCard;
                // Null entries in the filtered list are skipped.
                if (card == null) continue;

                if (m_ResetAfterCardDiscarded)
                {
                    if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                    {
                        // Chosen when m_ResetAfterCardDiscarded is set; the else branch uses the
                        // card's lasting save methods for the same stat.
                        card.SaveInHand_IncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                    }
                    else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                    {
                        card.SaveInHand_MultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                    }
                }
                else
                {
                    if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
                    {
                        card.SaveIncreaseStatMod(m_Value, TG_StatsType.USAGE_COST);
                    }
                    else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
                    {
                        card.SaveMultiplyStatMod(m_Value, TG_StatsType.USAGE_COST);
                    }
                }
            }
        }
        else
        {
            // Global mode touches no card directly and records the change for the whole card type
            // in the stats mod.
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobatStatsMod.SaveCardIncreaseStatMod(m_Value, TG_StatsType.USAGE_COST, m_CardType);
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobatStatsMod.SaveCardMultiplyStatMod(m_Value, TG_StatsType.USAGE_COST, m_CardType);
            }
        }
    }

    private void ResetStats()
    {
        // Changes written to cards in hand are not reverted here; only the global modifier is
        // undone, by saving -m_Value for the same stat and card type.
        if (!m_InHandOnly)
        {
            if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
            {
                m_GlobatStatsMod.SaveCardIncreaseStatMod(-m_Value, TG_StatsType.USAGE_COST, m_CardType);
            }
            else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
            {
                m_GlobatStatsMod.SaveCardMultiplyStatMod(-m_Value, TG_StatsType.USAGE_COST, m_CardType);
            }
        }
    }
}
