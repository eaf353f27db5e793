/*
 * Refreshes the active relics of both the player and enemy relic persistents, once on entering the
 * state and again on every update.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UpdateRelics ", menuName = "BehaviorTree/BattleManager/Action/UpdateRelics")]
public class TG_SO_UpdateRelics : TG_SO_StateAction
{
    [SerializeField] TG_SO_RelicPersistents m_PlayerRelicPersistents;
    [SerializeField] TG_SO_RelicPersistents m_EnemyRelicPersistents;

    public override void StartAction(TG_StateController controller)
    {
        // Either reference may be left unassigned in the asset; the Unity null check then skips
        // that side, so one side can be refreshed alone.
        if(m_PlayerRelicPersistents)
        {
            m_PlayerRelicPersistents.UpdateActiveRelics();
        }

        if(m_EnemyRelicPersistents)
        {
            m_EnemyRelicPersistents.UpdateActiveRelics();
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {
        if(m_PlayerRelicPersistents)
        {
            m_PlayerRelicPersistents.UpdateActiveRelics();
        }

        if(m_EnemyRelicPersistents)
        {
            m_EnemyRelicPersistents.UpdateActiveRelics();
        }
    }
}
