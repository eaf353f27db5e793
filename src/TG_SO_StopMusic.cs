/*
 * On entering a state, stops background music through the audio manager singleton, and does
 * nothing when that instance is missing.
 */
using UnityEngine;
using TG.AudioManager;

[CreateAssetMenu(fileName = "StopMusic", menuName = "BehaviorTree/BattleManager/Action/StopMusic")]
public class TG_SO_StopMusic : TG_SO_StateAction
{
    public override void StartAction(TG_StateController controller)
    {
        if (MyTools_GenericSingleton<TG_AudioManager>.Instance)
        {
            MyTools_GenericSingleton<TG_AudioManager>.Instance.StopBgm();
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {

    }


}
