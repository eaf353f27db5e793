/*
 * State action, listed in the menu as the battle start camera, that plays the opening camera
 * sequence. The sequence uses the map's middle position, the first player base, the first enemy
 * base and the enemy villages.
 */
using Sirenix.OdinInspector;
using Rensarex.FFT.IsometricCamera;
using UnityEngine;

[CreateAssetMenu(fileName = "PlayBattleStartCamera", menuName = "BehaviorTree/BattleManager/Action/PlayBattleStartCamera")]
public class TG_SO_PlayCinematicCamera : TG_SO_StateAction
{
    [SerializeField] TG_SO_BuildingRuntimeSets m_PlayerBuildingRuntimeSets;
    [SerializeField] TG_SO_BuildingRuntimeSets m_EnemyBuildingRuntimeSets;
    
    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        var cam = battleSceneManager.IsometricCamera;
        var middlePos = battleSceneManager.MapManager.GetMidPos();
        // Both base lookups take element 0, so each building set must already hold its base when
        // the state starts or the indexer throws.
        var playerBase = m_PlayerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];
        var enemyBase = m_EnemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
        var villages = m_EnemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE);
        
        cam.PlayCinematicCamera_BattleStart(middlePos, playerBase, enemyBase, villages);
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
