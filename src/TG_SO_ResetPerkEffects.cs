/*
 * State action that, when its state starts, deactivates all perks through the configured perk
 * persistent asset; updates do nothing. The asset must be assigned for the call to succeed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ResetPerkEffects", menuName = "BehaviorTree/BattleManager/Action/ResetPerkEffects")]
public class TG_SO_ResetPerkEffects : TG_SO_StateAction
{
    #region FIELDS

    [SerializeField] TG_SO_PerkPersistent m_PerkPersistenst = default;

    #endregion //FIELDS

    public override void StartAction(TG_StateController controller)
    {
        var battleSceneManager = (TG_BattleSceneManager)controller;
        m_PerkPersistenst.DeactivateAllPerks();
    }

    public override void UpdateAction(TG_StateController controller)
    {
    }
}
