/*
 * State action that sets the in-battle UI's visibility from a flag on the asset when its state
 * starts. Every call passes true as the second argument of SetVisibility, and updates do nothing.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "SetBattleUI", menuName = "BehaviorTree/BattleManager/Action/SetBattleUI")]
public class TG_SO_SetBattleUI : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] bool m_Show;

    #endregion //FIELDS


    #region METHODS

    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.BattlingUI.SetVisibility(m_Show, true);
    }

    public override void UpdateAction(TG_StateController controller)
    {
        //DoNothing    
    }

    #endregion //METHODS
}
