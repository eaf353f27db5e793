/*
 * Provides an in-hand behaviour that applies a mana-generation-rate modifier to one building type
 * through a shared global stats modifier asset. Drawing the owning card saves the configured value
 * as an additive or a multiplicative modifier, depending on the calculation type. Discarding the
 * owner saves the negated value of the same kind. Draws and discards of other cards do nothing.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "ModifyManaGain", menuName = "Data/Card/InHandBehavior/ModifyManaGain", order = 1)]
public class TG_SO_IHB_ModifyManaGain : TG_SO_InHandBehavior
{
   
    
    [SerializeField]
    private TG_BuildingType m_BuildingType = TG_BuildingType.PLAYER_BASE;

    [SerializeField]
    private TG_SO_GlobalStatsMod m_GlobalStatsMod;

    [SerializeField]
    private TG_StatsModifierCalculationType m_CalculationType;


    /// <summary>
    /// Both getters return this same field, so the default of -0.5 applies to either calculation
    /// type. With INCREASE, drawing saves -0.5 and discarding saves +0.5.
    /// </summary>
    [SerializeField]
    private float m_ModValue = -0.5f;

   

    /// <summary>
    /// Only INCREASE and MULTIPLY are handled, so any other calculation type leaves the global
    /// modifiers untouched on both draw and discard.
    /// </summary>
    public override void OnOwnerDiscarded(TG_BattleCard owner)
    {
        if(m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(-GetIncreaseMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
        else if(m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(-GetMultiplyMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
    }

    public override void OnOwnerDrawn(TG_BattleCard owner)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobalStatsMod.SaveBuildingIncreaseStatMod(GetIncreaseMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobalStatsMod.SaveBuildingMultiplyStatMod(GetMultiplyMod(), TG_StatsType.MANA_GENERATION_RATE, m_BuildingType);
        }
    }

    public override void OnNewCardDrawn(TG_BattleCard owner, TG_BattleCard newCardDrawn)
    {

    }

    public override void OnOtherCardDiscarded(TG_BattleCard owner, TG_BattleCard discardedCard)
    {

    }



    public float GetIncreaseMod()
    {
       

        return m_ModValue;
    }

    public float GetMultiplyMod()
    {
       

        return m_ModValue;
    }

}
