/*
 * On entering a state, shows the battle end UI in its winning or losing form, according to this
 * asset's m_IsPlayerWinning flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShowBattleEndUI", menuName = "BehaviorTree/BattleManager/Action/ShowBattleEndUI")]
public class TG_SO_ShowBattleEndUI : TG_SO_StateAction
{
    [SerializeField] private bool m_IsPlayerWinning;

    public override void StartAction(TG_StateController controller)
    {
        TG_BattleSceneManager battleController = (TG_BattleSceneManager)controller;
        battleController.BattleEndUI.Show(m_IsPlayerWinning);
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }
}
