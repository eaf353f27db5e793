/*
 * State action that, when its state starts, passes its flag to the isometric camera controller's
 * SetCameraControl. Each asset holds one fixed value, so turning control off and back on takes two
 * assets.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "SetCameraController", menuName = "BehaviorTree/BattleManager/Action/SetCameraController")]
public class TG_SO_SetCameraController : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] bool m_Value;

    #endregion //FIELDS


    #region METHODS

    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.IsometricCameraController.SetCameraControl(m_Value);
    }

    public override void UpdateAction(TG_StateController controller)
    {
        //DoNothing    
    }

    #endregion //METHODS
}
