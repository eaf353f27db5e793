/*
 * State action that makes the player base manager draw its initial cards once when the state
 * starts; it does nothing on update.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DrawStarterCards", menuName = "BehaviorTree/BattleManager/Action/DrawStarterCards")]
public class TG_SO_DrawStarterCards : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DrawsInitialCards();
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
