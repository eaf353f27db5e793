/*
 * Reports whether the battle pause UI is closed, read from the TG_BattleSceneManager passed as
 * controller.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "IsPauseUIClosed", menuName = "BehaviorTree/BattleManager/Condition/IsPauseUIClosed")]
public class TG_SO_IsPauseUIClosed : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        return ((TG_BattleSceneManager)controller).BattlePauseUI.IsPauseUIClosed;
    }
}
