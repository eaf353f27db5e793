/*
 * State action that chooses battle music from the type of the last event stored in the persistents
 * asset. Elite and boss battles get their own tracks, while normal battles and any other event
 * type get the normal battle track.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayBattleMusic", menuName = "BehaviorTree/BattleManager/Action/PlayBattleMusic")]
public class TG_SO_PlayBattleMusic : TG_SO_StateAction
{
    [SerializeField] TG_SO_Persistents m_Persistents;

    public override void StartAction(TG_StateController controller)
    {
        // m_Persistents must be assigned on the asset, since its event data is read before any
        // music call.
        switch (m_Persistents.eventPersistents.lastEventType)
        {
            case TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE:
                MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayNormalBattleBgm();
                break;
            case TG_EventPersistents.EVENTTYPE.ELITE_BATTLE:
                MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayEliteBattleBgm();
                break;
            case TG_EventPersistents.EVENTTYPE.BOSS_BATTLE:
                MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayBossBattleBgm();
                break;
            default:
                MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayNormalBattleBgm();
                break;
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
