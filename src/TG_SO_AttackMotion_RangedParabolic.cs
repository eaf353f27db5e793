/*
 * Moves a projectile along an arc by stepping an unarced point toward the target and adding a
 * parabolic height to it each frame. The arc peaks at half the start-to-target distance. Homing
 * moves the target and recomputes that distance but keeps the peak height set at start.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RangedParabolic", menuName = "Unit/AttackMotion/Parabolic")]
public class TG_SO_AttackMotion_RangedParabolic : TG_SO_AttackMotion
{
    public override void StartMotion(TG_Projectile projectile)
    {
        // Start, target, distance and arc height are stored on the projectile because
        // MoveParabolic reads them every frame.
        projectile.OriginalPosition = projectile.GetPosition();
        projectile.TargetPosition = projectile.Target.GetPosition();
        projectile.DistanceToTarget = Vector3.Distance(projectile.OriginalPosition, projectile.TargetPosition);
        projectile.RealVectorWithoutArc = projectile.OriginalPosition;
        projectile.ArcHeight = projectile.DistanceToTarget / 2;

        MoveParabolic(projectile);
    }

    public override void UpdateMotion(TG_Projectile projectile)
    {
        if (projectile.IsInitialized)
        {
            if (projectile.IsHoming)
            {
                projectile.TargetPosition = projectile.Target.GetPosition();
                projectile.DistanceToTarget = Vector3.Distance(projectile.OriginalPosition, projectile.TargetPosition);
            }

            MoveParabolic(projectile);
        }
    }

    public void MoveParabolic(TG_Projectile projectile)
    {
        // Steps the straight-line point by at most one frame of travel; MoveTowards stops exactly
        // at the target.
        Vector3 newVectorWithoutArc = Vector3.MoveTowards(projectile.RealVectorWithoutArc, projectile.TargetPosition, projectile.Speed * Time.deltaTime);

        float distanceFromOriginalToCurrent = Vector3.Distance(newVectorWithoutArc, projectile.OriginalPosition);
        float distanceFromCurrentToTarget = Vector3.Distance(newVectorWithoutArc, projectile.TargetPosition);

        // The base height blends linearly from start y to target y by the fraction of distance
        // covered.
        float linearLerp = Mathf.Lerp(projectile.OriginalPosition.y, projectile.TargetPosition.y, distanceFromOriginalToCurrent / projectile.DistanceToTarget);

        // ArcHeight*d1*d2/(D²/4) is zero at both ends and ArcHeight at the midpoint; with D 10 and
        // ArcHeight 5, at d1 2.5 and d2 7.5 the offset is 5*2.5*7.5/25 = 3.75.
        float parabolicNumeratorPart = projectile.ArcHeight *
                                        distanceFromOriginalToCurrent *
                                        distanceFromCurrentToTarget;

        float parabolicDenominatorPart = (0.25f * projectile.DistanceToTarget * projectile.DistanceToTarget);
        float parabolicYHeight = 0;

        parabolicYHeight = parabolicNumeratorPart / parabolicDenominatorPart;

        Vector3 projectileVectorWithArc = new Vector3(newVectorWithoutArc.x,
                                                        linearLerp + parabolicYHeight,
                                                        newVectorWithoutArc.z);

        //without arc y only
        projectile.RealVectorWithoutArc = new Vector3(newVectorWithoutArc.x,
                                                        linearLerp,
                                                        newVectorWithoutArc.z);


        // Facing the new point before moving there aligns the projectile with its direction of
        // travel.
        projectile.transform.LookAt(projectileVectorWithArc, Vector3.up);
        projectile.transform.position = projectileVectorWithArc;

        // MoveTowards lands exactly on the target, so the remaining distance reaching zero marks
        // arrival.
        if (distanceFromCurrentToTarget <= 0)
        {
            projectile.IsTargetReached = true;
        }
    }
}
