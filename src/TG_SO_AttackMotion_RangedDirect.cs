/*
 * Straight-line projectile motion that sets the projectile's velocity toward its target and faces
 * it that way. Homing projectiles re-aim on each update. Arrival is flagged once the projectile is
 * within one frame's travel of the aim point.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RangedDirect", menuName = "Unit/AttackMotion/Direct")]
public class TG_SO_AttackMotion_RangedDirect : TG_SO_AttackMotion
{
    public override void StartMotion(TG_Projectile projectile)
    {
        // The first aim uses the full hitbox height above the target's position; homing updates
        // aim at half that height.
        projectile.TargetPosition = projectile.Target.GetPosition() + new Vector3(0, projectile.Target.GetHitboxHeight(), 0);
        Vector3 targetDirection = projectile.TargetPosition - projectile.GetPosition();
        targetDirection = targetDirection.normalized;
        projectile.MyRigidbody.velocity = targetDirection * projectile.Speed;
        Quaternion rotation = Quaternion.LookRotation(targetDirection, Vector3.up);
        projectile.transform.rotation = rotation;
    }

    public override void UpdateMotion(TG_Projectile projectile)
    {
        if (projectile.IsInitialized)
        {
            if (projectile.IsHoming)
            {
                projectile.TargetPosition = projectile.Target.GetPosition() + new Vector3(0, projectile.Target.GetHitboxHeight() / 2, 0);
                Vector3 targetDirection = projectile.TargetPosition - projectile.GetPosition();
                targetDirection = targetDirection.normalized;
                projectile.MyRigidbody.velocity = targetDirection * projectile.Speed;
                Quaternion rotation = Quaternion.LookRotation(targetDirection, Vector3.up);
                projectile.transform.rotation = rotation;
            }

            // The threshold is one frame of travel, e.g. speed 10 and deltaTime 0.02 give 0.2
            // units; without homing, TargetPosition stays the point set in StartMotion.
            if (Vector3.Distance(projectile.TargetPosition, projectile.GetPosition()) <= projectile.Speed * Time.deltaTime)
            {
                projectile.IsTargetReached = true;
            }
        }
    }
}
