/*
 * Card data asset for a squad: a list of unit types with counts, plus training time, experience,
 * archetype, faction and upgrade-tree data. Most stat helpers sum one unit stat weighted by each
 * member's count, so they return squad totals rather than per-unit values. Dividing a total by
 * GetMemberCount gives the average, as the spawn effect's radius does.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_SquadData", menuName = "Data/Squad")]
public class TG_SO_SquadData : TG_SO_CardData
{
    [BoxGroup("SquadData/MEMBERS")]
    [ListDrawerSettings(ListElementLabelName = "m_UnitName")]
    public List<TG_SquadMember> m_SquadMembers = new List<TG_SquadMember>();

    [BoxGroup("SquadData")]
    [BoxGroup("SquadData/STATS")]
    [LabelWidth(120)]
    [SerializeField] private int   m_ExpToLevelUp;
    [BoxGroup("SquadData/STATS")]
    [LabelWidth(120)]
    [SerializeField] private float m_TrainingTime;
    
    [BoxGroup("SquadData/TYPE INFO")]
    [LabelWidth(120)]
    [SerializeField] private TG_SO_UnitArchetype    m_Archetype;
    [BoxGroup("SquadData/TYPE INFO")]
    [LabelWidth(120)]
    [SerializeField] private TG_SO_Factions         m_Faction;

    [BoxGroup("SquadData/TROOP TREES")]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "m_CardName")]
    private List<TG_SO_SquadData> m_SquadUpgradeFrom;
    [BoxGroup("SquadData/TROOP TREES")]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "m_CardName")]
    private List<TG_SO_SquadData> m_SquadUpgradeChoiceData;

    public TG_SO_UnitArchetype Archetype { get => m_Archetype; set => m_Archetype = value; }
    public TG_SO_Factions Faction { get => m_Faction; set => m_Faction = value; }
    public float TrainingTime { get => m_TrainingTime; set => m_TrainingTime = value; }
    public List<TG_SquadMember> SquadMembers { get => m_SquadMembers; set => m_SquadMembers = value; }
    public List<TG_SO_SquadData> SquadUpgradeChoiceData { get => m_SquadUpgradeChoiceData; set => m_SquadUpgradeChoiceData = value; }
    public List<TG_SO_SquadData> SquadUpgradeFrom { get => m_SquadUpgradeFrom; set => m_SquadUpgradeFrom = value; }
    public int ExpToLevelUp { get => m_ExpToLevelUp; set => m_ExpToLevelUp = value; }

    /// <summary>
    /// Counts individual units, not list entries: members with counts 3 and 2 give 5.
    /// </summary>
    public int GetMemberCount()
    {
        int result = 0;
        foreach(TG_SquadMember member in SquadMembers)
        {
            result += member.m_Count;
        }
        return result;
    }

    public float GetTotalHealth()
    {
        float value = 0;
        foreach(TG_SquadMember member in m_SquadMembers)
        {
            // e.g. 3 units with 100 health and 2 with 250 give 300 + 500 = 800.
            value += (member.m_UnitData.UnitStats.HealthPoint * member.m_Count);
        }
        return value;
    }
    
    public float GetTotalArmor()
    {
        float value = 0;
        foreach(TG_SquadMember member in m_SquadMembers)
        {
            value += (member.m_UnitData.UnitStats.Armor * member.m_Count);
        }
        return value;
    }

    public TG_MinMax GetTotalDamage()
    {
        float minValue = 0;
        float maxValue = 0;
        foreach (TG_SquadMember member in m_SquadMembers)
        {
            // Min and max are summed separately, so the range runs from every unit rolling its
            // lowest damage to every unit rolling its highest.
            minValue += (member.m_UnitData.NormalAttackBehavior.Damage.minValue * member.m_Count);
            maxValue += (member.m_UnitData.NormalAttackBehavior.Damage.maxValue * member.m_Count);
        }
        return new TG_MinMax(minValue, maxValue);
    }

    public float GetAverageAttackAnimTime()
    {
        float attackAnimTime = 0;
        float attackDuration = 0;
        foreach (TG_SquadMember member in m_SquadMembers)
        {
            attackAnimTime += (member.m_UnitData.NormalAttackBehavior.AttackAnimTime * member.m_Count);
            // Each member's duration is derived from the squad's total attack speed rather than
            // its own, and that total is recomputed on every pass of the loop.
            attackDuration += (member.m_UnitData.NormalAttackBehavior.GetAttackDurationMod(GetTotalAttackSpeed()) * member.m_Count);
        }

        float animTime = attackAnimTime / GetMemberCount();
        float speed    = attackDuration / GetMemberCount();

        // Both averages share one divisor, so the result equals the weighted anim-time sum over
        // the weighted duration sum; e.g. sums of 2 and 4 give 0.5 for any member count.
        return animTime / speed;
    }

    public float GetTotalAttackSpeed()
    {
        float value = 0;
        foreach (TG_SquadMember member in SquadMembers)
        {
            value += (member.m_UnitData.NormalAttackBehavior.AttackSpeed * member.m_Count);
        }
        return value;
    }

    public int GetTotalHitsPerAttack()
    {
        int value = 0;
        foreach (TG_SquadMember member in SquadMembers)
        {
            value += (member.m_UnitData.NormalAttackBehavior.HitsPerAttack * member.m_Count);
        }
        return value;
    }

    public float GetTotalMoveSpeed()
    {
        float value = 0;
        foreach (TG_SquadMember member in SquadMembers)
        {
            value += (member.m_UnitData.UnitStats.MoveSpeed * member.m_Count);
        }
        return value;
    }

    /// <summary>
    /// The spawn effect divides this total by GetMemberCount to get its radius.
    /// </summary>
    public float GetTotalAttackRange()
    {
        float value = 0;
        foreach (TG_SquadMember member in SquadMembers)
        {
            value += (member.m_UnitData.NormalAttackBehavior.AttackRange * member.m_Count);
        }
        return value;
    }

    public float GetTotalCriticalChance()
    {
        float value = 0;
        foreach (TG_SquadMember member in SquadMembers)
        {
            value += (member.m_UnitData.NormalAttackBehavior.CriticalRate * member.m_Count);
        }
        return value;
    }

    /// <summary>
    /// Odin shows this as an inspector button. It copies the first member's head sprite into the
    /// card icon and falls back to the body sprite when there is no head sprite, so the squad needs
    /// at least one member.
    /// </summary>
    [HorizontalGroup("SquadData/Split", LabelWidth = 1)]
    [VerticalGroup("SquadData/Split/ICON")]
    [Button("Get Icon")]
    public void GetIconFromUnitSprite()
    {
        CardIcon = m_SquadMembers[0].m_UnitData.HeadSprite;
        if (CardIcon == null)
        {
            CardIcon = m_SquadMembers[0].m_UnitData.BodySprite;
        }
    }

    public List<TG_SO_SquadData> GetUpgradeChoices()
    {
        // Returns null instead of an empty list when the squad has no upgrade choices.
        if (SquadUpgradeChoiceData.Count <= 0)
            return null;
        return SquadUpgradeChoiceData;
    }

    public bool IsContainTowerUnits()
    {
        // Returns at the first tower member; the spawn effects use this to snap summoned squads to
        // a grid cell center.
        for(int i =0; i < m_SquadMembers.Count; ++i)
        {
            if(m_SquadMembers[i].m_UnitData.IsTower)
            {
                return true;
            }
        }
        return false;
    }
}
