/*
 * True when the battle scene manager's paused flag equals m_Value, so one asset can test either
 * paused or unpaused.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsBattlePaused", menuName = "BehaviorTree/BattleManager/Condition/IsBattlePaused")]
public class TG_SO_IsBattlePaused : TG_SO_Condition
{
    [SerializeField] bool m_Value;


    public override bool IsConditionMeet(TG_StateController controller)
    {
        return ((TG_BattleSceneManager)controller).IsPaused == m_Value;
    }
}
