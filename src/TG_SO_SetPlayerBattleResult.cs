/*
 * On entering the state, hides all tooltips and then calls either Win or Lose on the battle scene
 * manager.
 */
using TG.Common;
using UnityEngine;

// ----------------------------------------------
// TG_SO_SetPlayerBattleResult script is TG_SO_StateAction to set the player result on the battle.
// ----------------------------------------------

[CreateAssetMenu(fileName = "SetPlayerBattleResult", menuName = "BehaviorTree/BattleManager/Action/SetPlayerBattleResult")]
public class TG_SO_SetPlayerBattleResult : TG_SO_StateAction
{

    #region Variables
    /// <summary>
    /// Set per asset: true makes StartAction call Win, and false makes it call Lose.
    /// </summary>
    [SerializeField] private bool m_IsPlayerWinning;
    #endregion

    public override void StartAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager)controller;

        // Tooltips are hidden before the result is applied.
        MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();

        if (m_IsPlayerWinning)
        {
            battleController.Win();
            return;
        }
        battleController.Lose();
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
