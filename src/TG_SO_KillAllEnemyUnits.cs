/*
 * State action that, when its state starts, deals each unit in the configured enemy set damage
 * equal to that unit's maximum health, with neutral allegiance. Nothing happens on update.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "KillAllEnemyUnits", menuName = "BehaviorTree/BattleManager/Action/KillAllEnemyUnits")]
public class TG_SO_KillAllEnemyUnits : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] TG_SO_UnitRuntimeSets m_EnemyRuntimeSets;

    #endregion //FIELDS

    public override void StartAction(TG_StateController controller)
    {
        for (int i = 0; i < m_EnemyRuntimeSets.Count; i++)
        {
            var enemy = m_EnemyRuntimeSets.GetObject(i);
            enemy.TakeDamage(enemy.GetMaxHealth(), TG_Allegiance.NEUTRAL, true, true);
        }
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
