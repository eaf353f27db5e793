/*
 * Relic condition that checks whether the card the player base manager singleton last recorded as
 * played has the configured card type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsCardTypePlayed", menuName = "Data/Relic/Condition/IsCardTypePlayed")]
public class TG_SO_RC_IsCardTypePlayed : TG_SO_RelicCondition
{
    [SerializeField] private TG_CardType m_CardType;
    public override bool IsConditionMeet(TG_RelicController relicController)
    {
        TG_BattleCard currentCard = MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.CurrentCardPlayed;

        // With no current card the condition is simply not met.
        if (currentCard != null)
        {
            if (currentCard.CardType == m_CardType)
                return true;
            else
                return false;
        }
        else return false;
    }
}
