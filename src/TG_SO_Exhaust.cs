/*
 * Discard behavior asset whose activation asks the player base manager to exhaust the given card,
 * passing false.
 */
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "Exhaust", menuName = "Data/Card/DiscardBehavior/Exhaust", order = 1)]
public class TG_SO_Exhaust : TG_SO_DiscardBehavior
{
    public override void Activate(TG_BattleCard battleCard)
    {
        TG_PlayerBaseManager.Instance.ExhaustCard(battleCard, false);
    }
}
