/*
 * Discard behavior asset whose activation asks the player base manager to destroy the given card,
 * passing false.
 */
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "Destroy", menuName = "Data/Card/DiscardBehavior/Destroy", order = 1)]
public class TG_SO_Destroy : TG_SO_DiscardBehavior
{
    public override void Activate(TG_BattleCard battleCard)
    {
        TG_PlayerBaseManager.Instance.DestroyCard(battleCard, false);
    }
}
