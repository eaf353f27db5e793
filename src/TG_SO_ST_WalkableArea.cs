/*
 * Targeting rule that accepts a point only if the A* graph has a path from the node nearest to it
 * to the node nearest the first enemy base, so at least one ENEMY_BASE building must be in the
 * set.
 */
using UnityEngine;
using Pathfinding;

[CreateAssetMenu(fileName = "WalkableArea", menuName = "Data/Spell/Targeting/WalkableArea")]
public class TG_SO_ST_WalkableArea : TG_SO_SpellTargeting
{
    [SerializeField] private TG_SO_BuildingRuntimeSets m_EnemyBuildingRuntimeSets;

    public override bool IsPointTargetable(Vector3 hitPoint)
    {
        TG_Building enemyBase = m_EnemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
        GraphNode hitPointNode = AstarPath.active.GetNearest(hitPoint).node;
        GraphNode enemyNode = AstarPath.active.GetNearest(enemyBase.GetPosition()).node;
        return PathUtilities.IsPathPossible(hitPointNode, enemyNode);
    }
}
