/*
 * State action that sets the enemies manager component's enabled flag when its state starts. A
 * disabled component gets no Update calls, and the setting lasts until something changes it again.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "SetEnemyAI", menuName = "BehaviorTree/BattleManager/Action/SetEnemyAI")]
public class TG_SO_SetEnemyAI : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] bool m_Enable;

    #endregion //FIELDS


    #region METHODS

    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        battleSceneManager.EnemiesManager.enabled = m_Enable;
    }

    public override void UpdateAction(TG_StateController controller)
    {


    }

    #endregion //METHODS
}
