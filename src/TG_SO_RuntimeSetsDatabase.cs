/*
 * Groups the player and enemy unit sets and the player, enemy and neutral building sets into one
 * asset so they can be reset together.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RuntimeSetsDatabase", menuName = "RuntimeSets/Database")]
public class TG_SO_RuntimeSetsDatabase : ScriptableObject
{
    public TG_SO_UnitRuntimeSets playerUnitRuntimeSets;
    public TG_SO_UnitRuntimeSets enemyUnitRuntimeSets;

    public TG_SO_BuildingRuntimeSets playerBuildingRuntimeSets;
    public TG_SO_BuildingRuntimeSets enemyBuildingRuntimeSets;
    public TG_SO_BuildingRuntimeSets neutralBuildingRuntimeSets;

    /// <summary>
    /// All five fields must be assigned; a missing one throws and leaves the later sets unreset.
    /// </summary>
    public void ResetAll()
    {
        playerUnitRuntimeSets.Reset();
        enemyUnitRuntimeSets.Reset();
        playerBuildingRuntimeSets.Reset();
        enemyBuildingRuntimeSets.Reset();
        neutralBuildingRuntimeSets.Reset();
    }
}
