using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "AnySpellCardInHand", menuName = "Data/Card/PerkData/Requirements/AnySpellCardInHand", order = 1)]
public class TG_SO_PC_AnySpellCardInHand : TG_SO_PerkCondition
{
    /// <summary>
    /// Perk condition met when GetCardsByType returns at least one SPELL card from the current
    /// hand.
    /// </summary>
    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        return TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, TG_CardType.SPELL).Count > 0;
    }
}
