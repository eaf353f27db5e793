/*
 * Perk condition that is met when a configured card effect appears among the player base manager's
 * current card effects. It matches either that exact asset or, with m_CheckAllWithSameType set,
 * any effect of the same runtime type. An empty effect list never meets it.
 */
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "AnyCardEffectPlayed", menuName = "Data/Card/PerkData/Requirements/AnyCardEffectPlayed", order = 1)]
public class TG_SO_PC_AnyCardEffectPlayed : TG_SO_PerkCondition
{
    #region --VARIABLES--

    [SerializeField] private TG_SO_CardEffect m_CardEffect;
    [SerializeField] private bool m_CheckAllWithSameType;

    #endregion

    public override bool IsConditionMeet(TG_PerkController perkController)
    {
        if (m_CheckAllWithSameType)
        {
            for (int i = TG_PlayerBaseManager.Instance.CurrentCardEffects.Count - 1; i >= 0; i--)
            {
                if (TG_PlayerBaseManager.Instance.CurrentCardEffects[i].GetType() ==
                    m_CardEffect.GetType())
                {
                    return true;
                }
            }
        }
        else
        {
            // Contains matches by equality, so here only the configured asset instance itself
            // counts, not another asset of the same class.
            return TG_PlayerBaseManager.Instance.CurrentCardEffects.Contains(m_CardEffect);
        }
        
        return false;
    }
}
