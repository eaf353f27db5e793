/*
 * On entering a state, runs the unit's death behaviour once. After that, each frame advances the
 * unit's decay by the frame's delta time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ExecuteDead", menuName = "BehaviorTree/Unit/Action/ExecuteDead")]
public class TG_SO_ExecuteDead : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        TG_Unit unitController = (TG_Unit)controller;
        unitController.DeadBehavior();
    }

    public override void UpdateAction(TG_StateController controller)
    {
        TG_Unit unitController = (TG_Unit)controller;
        unitController.Decaying(Time.deltaTime);
    }

}
