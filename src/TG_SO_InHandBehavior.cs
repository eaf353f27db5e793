/*
 * Declares the four hooks that a card's in-hand behaviour asset implements, each receiving the
 * owning battle card when the owner or another card is drawn or discarded.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class TG_SO_InHandBehavior : ScriptableObject
{
    public abstract void OnOwnerDiscarded(TG_BattleCard owner);

    public abstract void OnOwnerDrawn(TG_BattleCard owner);

    public abstract void OnNewCardDrawn(TG_BattleCard owner, TG_BattleCard newCardDrawn);

    public abstract void OnOtherCardDiscarded(TG_BattleCard owner, TG_BattleCard discardedCard);
}
