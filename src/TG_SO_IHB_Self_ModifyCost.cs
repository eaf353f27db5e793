/*
 * Provides an in-hand behaviour that changes its owning card's usage cost in proportion to the
 * number of cards in the player's hand. On draw it saves one per-card step for each card counted
 * in hand. After that it adds one step for each later draw and removes one step for each other
 * card discarded. The calculation type decides whether each modifier is stored on the owner as
 * additive or multiplicative.
 */
using UnityEngine;
using Sirenix.OdinInspector;


[CreateAssetMenu(fileName = "Self_ModifyCost", menuName = "Data/Card/InHandBehavior/Self_ModifyCost", order = 1)]
public class TG_SO_IHB_Self_ModifyCost : TG_SO_InHandBehavior
{
    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;

    [SerializeField]
    private float m_CostModForEachCardsInHand = 0;

    [SerializeField]
    private bool m_ExcludeSelf = false;

    /// <summary>
    /// Nothing is reversed here, so the modifiers already saved on the owner stay as they are when
    /// it is discarded.
    /// </summary>
    public override void OnOwnerDiscarded(TG_BattleCard owner)
    {
      
    }

    public override void OnOwnerDrawn(TG_BattleCard owner)
    {
        int cardsInHand = TG_PlayerBaseManager.Instance.GetInHandCardsCount();
        // Lowers the count by one. For example, 4 counted cards become 3, and with a step of -1
        // the owner then saves -3 to its usage cost.
        if(m_ExcludeSelf)
        {
            cardsInHand = cardsInHand - 1;
        }
        Debug.Log("OnDraw cardsInHand : " + cardsInHand);
        float costModValue = m_CostModForEachCardsInHand * cardsInHand;
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            owner.SaveInHand_IncreaseStatMod(costModValue, TG_StatsType.USAGE_COST);
        }
        else if(m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            owner.SaveInHand_MultiplyStatMod(costModValue, TG_StatsType.USAGE_COST);
        }

    }

    /// <summary>
    /// Adds a single step for each newly drawn card, whatever that card's type.
    /// </summary>
    public override void OnNewCardDrawn(TG_BattleCard owner, TG_BattleCard newCardDrawn)
    {
        float costModValue = m_CostModForEachCardsInHand;
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            owner.SaveInHand_IncreaseStatMod(costModValue, TG_StatsType.USAGE_COST);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            owner.SaveInHand_MultiplyStatMod(costModValue, TG_StatsType.USAGE_COST);
        }
    }

    /// <summary>
    /// Saves the negated step, taking back one step for each other card that is discarded.
    /// </summary>
    public override void OnOtherCardDiscarded(TG_BattleCard owner, TG_BattleCard discardedCard)
    {
        float costModValue = m_CostModForEachCardsInHand;
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            owner.SaveInHand_IncreaseStatMod(-costModValue, TG_StatsType.USAGE_COST);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            owner.SaveInHand_MultiplyStatMod(-costModValue, TG_StatsType.USAGE_COST);
        }
    }

 
}
