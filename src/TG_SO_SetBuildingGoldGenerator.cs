/*
 * State action that, when its state starts, passes its m_CanGenerateGold flag to the scene
 * manager's SetBuildingManaGenerator; updates do nothing.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SetBuildingsGoldGenerator ", menuName = "BehaviorTree/BattleManager/Action/SetBuildingsGoldGenerator ")]
public class TG_SO_SetBuildingGoldGenerator : TG_SO_StateAction
{
    #region FIELDS

    /// <summary>
    /// Fixed per asset, so enabling and disabling need separate assets.
    /// </summary>
    [SerializeField] bool m_CanGenerateGold;

    #endregion //FIELDS


    #region METHODS

    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.SetBuildingManaGenerator(m_CanGenerateGold);
    }

    public override void UpdateAction(TG_StateController controller)
    {
        //DoNothing    
    }

    #endregion //METHODS
}
