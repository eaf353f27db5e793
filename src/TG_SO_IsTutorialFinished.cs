/*
 * Treats the tutorial as finished whenever the battle tutorial UI is inactive, including when it
 * was never shown.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "IsTutorialFinished", menuName = "BehaviorTree/BattleManager/Condition/IsTutorialFinished")]
public class TG_SO_IsTutorialFinished : TG_SO_Condition
{
    public override bool IsConditionMeet(TG_StateController controller)
    {
        return !((TG_BattleSceneManager)controller).BattleTutorialUI.IsActive();
    }
}
