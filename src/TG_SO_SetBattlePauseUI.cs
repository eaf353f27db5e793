/*
 * State action that shows or hides the battle pause UI when its state starts, depending on a flag
 * set on the asset.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "SetBattlePauseUI", menuName = "BehaviorTree/BattleManager/Action/SetBattlePauseUI")]
public class TG_SO_SetBattlePauseUI : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] bool m_Show;

    #endregion //FIELDS


    #region METHODS

    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        if (m_Show)
        {
            // Showing passes the manager's PauseState as it is at this moment, so a change made
            // afterwards is not picked up by this call.
            battleSceneManager.BattlePauseUI.Show(battleSceneManager.PauseState);
        }
        else
        {
            battleSceneManager.BattlePauseUI.Hide();
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {
        //DoNothing    
    }

    #endregion //METHODS
}
