/*
 * State action that starts the battle ambient sound when its state starts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayBattleAmbient", menuName = "BehaviorTree/BattleManager/Action/PlayBattleAmbient")]
public class TG_SO_PlayBattleAmbient : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        // Skipped when the audio manager instance is null, so the action does nothing rather than
        // throwing.
        if (MyTools_GenericSingleton<TG_AudioManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayBattleAmbient();
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
