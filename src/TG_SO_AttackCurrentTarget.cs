/*
 * Each frame, a unit or building attacks its current target with the frame's delta time, if that
 * target can take damage; entering the state does nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AttackCurrentTarget", menuName = "BehaviorTree/Unit/Action/AttackCurrentTarget")]
public class TG_SO_AttackCurrentTarget : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {

    }

    public override void UpdateAction(TG_StateController controller)
    {
        // The type comparison is exact, so subclasses of TG_Unit or TG_Building fall through and
        // never attack.
        if (controller.GetType() == typeof(TG_Unit))
        {
            TG_Unit unitController = (TG_Unit)controller;

            //Prevent attacking own leader
            if ((Object)unitController.GetCurrentTarget() != unitController.GetLeader())
            {
                // The leader test compares the target as a Unity Object. Targets that do not
                // implement TG_IDamageable are skipped without an attack.
                if (unitController.GetCurrentTarget() is TG_IDamageable iDamageable)
                {
                    unitController.Attack(Time.deltaTime, controller, iDamageable, unitController.GetAttackBehavior());
                }
            }
        }
        else if (controller.GetType() == typeof(TG_Building))
        {
            TG_Building buildingController = (TG_Building)controller;

            if (buildingController.GetCurrentTarget() is TG_IDamageable iDamageable)
            {
                buildingController.Attack(Time.deltaTime, controller, iDamageable, buildingController.GetAttackBehavior());
            }
        }
    }

}
