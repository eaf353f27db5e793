/*
 * Relic condition asset that holds only when the relic controller's count of played cards of the
 * chosen type exactly equals m_CardsAmount, so a count above the target does not match.
 */
using UnityEngine;

[CreateAssetMenu(fileName ="EveryCardsPlayed",menuName ="Data/Relic/Condition/EveryCardsPlayed")]
public class TG_SO_RC_EveryCardsPlayed : TG_SO_RelicCondition
{
    [SerializeField] private TG_CardType m_CardType = default;
    [SerializeField] private int m_CardsAmount = default;

    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        if (relicController.GetCardsPlayed(m_CardType) == m_CardsAmount)
        {
            return true;
        }
        return false;
    }
}
