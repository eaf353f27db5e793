/*
 * Attack-range check for a targeted unit, used by both units and buildings: the straight-line
 * distance must be within attack range, and for ranged attackers a raycast test must also find no
 * obstacle-layer collider in the way. Melee units pass on distance alone, while buildings always
 * get the obstacle test using their attack behavior's ProjectileMotion. The ray shape follows the
 * projectile motion type: a parabolic motion is checked as two straight segments through a raised
 * midpoint, anything else as one direct ray.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTargetUnitWithinAttackRange", menuName = "BehaviorTree/Unit/Condition/IsTargetUnitWithinAttackRange")]
public class TG_SO_IsTargetUnitWithinAttackRange : TG_SO_IsTargetWithinAttackRange
{
    /// <summary>
    /// Layers that block a shot; only the first collider hit by each ray is tested against this
    /// mask.
    /// </summary>
    [SerializeField]
    private LayerMask m_ObstacleLayerMask;

    protected override bool IsTargetWithinAttackRange(TG_StateController controller) {

        if (controller.GetType() == typeof(TG_Unit)) {
            TG_Unit unitController = (TG_Unit)controller;

            if (unitController.TempTargetedUnit) {
                float distToAttack = unitController.GetAttackRange();
                if (Vector3.Distance(unitController.GetPosition(), unitController.TempTargetedUnit.GetPosition()) <= distToAttack) {

                    // Exact type check: only TG_SO_UnitAttackRanged gets the obstacle test, and
                    // any other attack behavior, subclasses included, counts as unobstructed.
                    if (unitController.GetAttackBehavior().GetType() == typeof(TG_SO_UnitAttackRanged)) {
                        TG_SO_UnitAttackRanged rangedAttackSO = (TG_SO_UnitAttackRanged)unitController.GetAttackBehavior();
                        Vector3 attackerPos = unitController.GetPosition();
                        Vector3 targetPos = unitController.TempTargetedUnit.GetPosition();

                        return isAttackCanReachTarget(rangedAttackSO.ProjectileMotion, attackerPos, targetPos);
                    }

                    return true;
                } else {
                    return false;
                }
            } else {
                return false;
            }
        }

        if (controller.GetType() == typeof(TG_Building)) {
            TG_Building buildingController = (TG_Building)controller;

            if (buildingController.TempTargetedUnit) {
                float distToAttack = buildingController.GetAttackRange();
                if (Vector3.Distance(buildingController.GetPosition(), buildingController.TempTargetedUnit.GetPosition()) <= distToAttack) {

                    // Buildings are expected to carry a TG_SO_BuildingAttack behavior; the cast
                    // throws if another type is assigned.
                    TG_SO_BuildingAttack rangedAttackSO = (TG_SO_BuildingAttack)buildingController.GetAttackBehavior();
                    Vector3 attackerPos = buildingController.GetPosition();
                    Vector3 targetPos = buildingController.TempTargetedUnit.GetPosition();
                    return isAttackCanReachTarget(rangedAttackSO.ProjectileMotion, attackerPos, targetPos);
                } else {
                    return false;
                }
            } else {
                return false;
            }
        };

        return false;
    }

    /// <summary>
    /// Returns false only when the first collider a ray hits lies on an obstacle layer; a hit on
    /// any other layer, or no hit at all, lets the shot through.
    /// </summary>
    private bool isAttackCanReachTarget(TG_SO_AttackMotion attackMotion, Vector3 attackerPos, Vector3 targetPos) {

        if (attackMotion.GetType() == typeof(TG_SO_AttackMotion_RangedParabolic)) {
            // The apex is raised by half the attacker-to-target distance above their midpoint; for
            // points 10 apart on flat ground it sits 5 above the halfway point.
            float highArcHeight = Vector3.Distance(attackerPos, targetPos) / 2;
            Vector3 wallCheckPos = (attackerPos + targetPos) * 0.5f;
            wallCheckPos.y += highArcHeight;

            Vector3 attackDirection_Attacker = wallCheckPos - attackerPos;
            Vector3 attackDirection_Attacker_normalised = attackDirection_Attacker / attackDirection_Attacker.magnitude;

            Debug.DrawRay(attackerPos, attackDirection_Attacker_normalised, Color.blue);

            RaycastHit hit;
            // This ray has no length limit, so a collider past the apex along the same line also
            // counts.
            if (Physics.Raycast(attackerPos, attackDirection_Attacker_normalised, out hit)) {
                // Tests whether the hit collider's layer bit is set in the mask.
                if ((m_ObstacleLayerMask.value & (1 << hit.collider.gameObject.layer)) == (1 << hit.collider.gameObject.layer)) {
                    return false;
                }
            }

            Vector3 attackDirection_Target = targetPos - wallCheckPos;
            Vector3 attackDirection_Target_normalised = attackDirection_Target / attackDirection_Target.magnitude;

            Debug.DrawRay(wallCheckPos, attackDirection_Target_normalised, Color.blue);

            if (Physics.Raycast(wallCheckPos, attackDirection_Target_normalised, out hit)) {
                if ((m_ObstacleLayerMask.value & (1 << hit.collider.gameObject.layer)) == (1 << hit.collider.gameObject.layer)) {
                    return false;
                } else {
                    return true;
                }
            } else {
                return true;
            }

        } else {
            Vector3 attackDirection = targetPos - attackerPos;
            float attackDistance = attackDirection.magnitude;
            Vector3 attackDirection_normalised = attackDirection / attackDistance;

            Debug.DrawRay(attackerPos, attackDirection_normalised, Color.blue);

            RaycastHit hit;
            if (Physics.Raycast(attackerPos, attackDirection_normalised, out hit)) {
                if ((m_ObstacleLayerMask.value & (1 << hit.collider.gameObject.layer)) == (1 << hit.collider.gameObject.layer)) {
                    return false;
                } else {
                    return true;
                }
            } else {
                return true;
            }
        }
    }
}
