/*
 * Perk effect that records a unit stat modifier in a shared global stats asset, then refreshes the
 * stat display of each squad card in hand. OnStart and OnUpdate each record m_Value with the store
 * chosen by the calculation type, and OnEnd records -m_Value. All three run the same UI refresh
 * and write a debug log line.
 */
using System.Collections.Generic;
using MyTools;
using UnityEngine;

[CreateAssetMenu(fileName = "Squad_ModifyStats", menuName = "Data/Card/PerkData/Effects/Squad_ModifyStats", order = 1)]
public class TG_SO_PE_Squad_ModifyStats : TG_SO_PerkEffect
{
    #region --VARIABLES--

    [SerializeField] private TG_StatsType m_StatsType = default;
    [SerializeField] private TG_StatsModifierCalculationType m_CalculationType = default;
    [SerializeField] private float m_Value = default;
    /// <summary>
    /// The modifiers are written to this asset, not to individual cards. The loops below only
    /// redraw the squad cards' stats.
    /// </summary>
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobatStatsMod;
    
    #endregion

    public override void OnStart(TG_PerkController perkController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobatStatsMod.SaveUnitIncreaseStatMod(m_Value, m_StatsType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobatStatsMod.SaveUnitMultiplyStatMod(m_Value, m_StatsType);
        }

        //--Update UI--

        // Get all squad cards in hand
        List<TG_BattleCard> squadCardsInHand = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, TG_CardType.SQUAD);

        // GetCardsByType has already filtered the hand to SQUAD cards. Cards whose CardUI is
        // missing are skipped.
        for (int i = 0; i < squadCardsInHand.Count; i++)
        {
            TG_BattleCard iCard = squadCardsInHand[i];

            if (iCard.CardUI)
            {
                ((TG_SquadCardUI)iCard.CardUI).UpdateStatsUI(iCard);
            }
        }
        
        Debug.Log("TG_SO_PE_Squad_ModifyStats Start");
    }

    /// <summary>
    /// Records m_Value again on every call. Counting OnStart, a perk updated n times has recorded
    /// n+1 modifiers, while OnEnd records a single -m_Value.
    /// </summary>
    public override void OnUpdate(TG_PerkController perkController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobatStatsMod.SaveUnitIncreaseStatMod(m_Value, m_StatsType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobatStatsMod.SaveUnitMultiplyStatMod(m_Value, m_StatsType);
        }

        //--Update UI--

        // Get all squad cards in hand
        List<TG_BattleCard> squadCardsInHand = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, TG_CardType.SQUAD);

        for (int i = 0; i < squadCardsInHand.Count; i++)
        {
            TG_BattleCard iCard = squadCardsInHand[i];

            if (iCard.CardUI)
            {
                ((TG_SquadCardUI)iCard.CardUI).UpdateStatsUI(iCard);
            }
        }
        
        Debug.Log("TG_SO_PE_Squad_ModifyStats Update");
    }

    /// <summary>
    /// Runs regardless of ResetEffectOnEnd, which this effect never reads.
    /// </summary>
    public override void OnEnd(TG_PerkController perkController)
    {
        if (m_CalculationType == TG_StatsModifierCalculationType.INCREASE)
        {
            m_GlobatStatsMod.SaveUnitIncreaseStatMod(-m_Value, m_StatsType);
        }
        else if (m_CalculationType == TG_StatsModifierCalculationType.MULTIPLY)
        {
            m_GlobatStatsMod.SaveUnitMultiplyStatMod(-m_Value, m_StatsType);
        }

        //--Update UI--

        // Get all squad cards in hand
        List<TG_BattleCard> squadCardsInHand = TG_BattleCard.GetCardsByType(TG_PlayerBaseManager.Instance.InHand, TG_CardType.SQUAD);

        for (int i = 0; i < squadCardsInHand.Count; i++)
        {
            TG_BattleCard iCard = squadCardsInHand[i];

            if (iCard.CardUI)
            {
                ((TG_SquadCardUI)iCard.CardUI).UpdateStatsUI(iCard);
            }
        }
        
        Debug.Log("TG_SO_PE_Squad_ModifyStats End");
    }
}
