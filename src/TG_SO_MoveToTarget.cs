/*
 * On entering a state, sends the unit toward its current target's transform once; later updates do
 * not issue the move again.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MoveToTarget", menuName = "BehaviorTree/Unit/Action/MoveToTarget")]
public class TG_SO_MoveToTarget : TG_SO_StateAction
{

    public override void StartAction(TG_StateController controller)
    {
        TG_Unit unitController = (TG_Unit)controller;

        // With no current target, the unit gets no move order.
        if (unitController.GetCurrentTarget() != null)
        {
            Transform targetTransform = unitController.GetCurrentTarget().GetTransform();
            unitController.MoveToTarget(targetTransform);
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }

}
