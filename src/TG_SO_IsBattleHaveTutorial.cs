/*
 * True when the persistent battle setting for showing a tutorial equals m_Value, which defaults to
 * true; the controller argument is not used.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsBattleHaveTutorial", menuName = "BehaviorTree/BattleManager/Condition/IsBattleHaveTutorial")]
public class TG_SO_IsBattleHaveTutorial : TG_SO_Condition
{
    [SerializeField] TG_SO_Persistents m_Persistents;
    [SerializeField] bool m_Value = true;

    public override bool IsConditionMeet(TG_StateController controller)
    {
        if(m_Persistents.battlePersistents.m_ShowTutorialInBattle != m_Value)
        {
            return false;
        }
        return true;
    }


}
