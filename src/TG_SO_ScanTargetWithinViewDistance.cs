/*
 * Base for target-scanning actions: each update, UpdateAction dispatches on the exact controller
 * type to the matching SaveNearestTarget overload, which subclasses implement by storing what the
 * Get methods find. StartAction does nothing.
 */
using UnityEngine;

public abstract class TG_SO_ScanTargetWithinViewDistance : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller) {


    }

    public override void UpdateAction(TG_StateController controller) {

        // Both checks use exact type equality, so other controller types are ignored.
        if(controller.GetType() == typeof(TG_Unit)) {
            TG_Unit unitController = (TG_Unit)controller;
            SaveNearestTarget(unitController);
        }

        if (controller.GetType() == typeof(TG_Building)) {
            TG_Building buildingController = (TG_Building)controller;
            SaveNearestTarget(buildingController);
        }
    }


    protected abstract void SaveNearestTarget(TG_Unit unitController);

    protected abstract void SaveNearestTarget(TG_Building buildingController);



    protected abstract TG_ITargetable GetNearestLivingTargetWithinViewDistance(TG_Unit unitController);

    protected abstract TG_ITargetable GetNearestTargetWithinViewDistance(TG_Building buildingController);
}
