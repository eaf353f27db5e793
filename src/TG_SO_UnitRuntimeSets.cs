/*
 * Set of units for one allegiance, with queries for targeting and collision. It can find the
 * nearest living unit, units within a range, units inside a ground rectangle, and units
 * overlapping a circle. It also keeps a boss death counter and the positions of dead bosses, both
 * cleared by Reset. For the player's set, it reports the unit count to the achievement manager on
 * each add.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_UnitRuntimeSets", menuName = "RuntimeSets/Unit")]
public class TG_SO_UnitRuntimeSets : TG_SO_RuntimeSets<TG_Unit>
{
    [SerializeField]
    private TG_Allegiance m_UnitAllegiance;
    public TG_Allegiance UnitAllegiance => m_UnitAllegiance;

    private int m_BossUnitDeadCounter;
    public int BossUnitDeadCounter { get => m_BossUnitDeadCounter; set => m_BossUnitDeadCounter = value; }

    private List<Vector3> m_DeadBossPositions = new List<Vector3>();
    public List<Vector3> DeadBossPositions { get => m_DeadBossPositions; set => m_DeadBossPositions = value; }

    public override void Reset()
    {
        base.Reset();

        BossUnitDeadCounter = 0;
        DeadBossPositions = new List<Vector3>();
    }

    /// <summary>
    /// The stat is set to Count after the add; a duplicate add leaves Count, and so the reported
    /// value, unchanged.
    /// </summary>
    public override void Add(TG_Unit entity)
    {
        base.Add(entity);

        if (m_UnitAllegiance == TG_Allegiance.PLAYER)
        {
            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.UNITS_IN_BATTLE, this.Count, true);
        }
    }

    /// <summary>
    /// Skips inactive and dead units; returns null when none qualify.
    /// </summary>
    public TG_Unit GetNearestUnit(Vector3 currentPos)
    {
        float minDistance = float.MaxValue;
        TG_Unit nearestUnit = null;

        for (int i = m_EntityList.Count - 1; i >= 0; i--)
        {
            if (m_EntityList[i].gameObject.activeInHierarchy && !m_EntityList[i].IsDead)
            {
                Vector3 unitPos = m_EntityList[i].MyTransform.position;
                float distance = Vector3.Distance(currentPos, unitPos);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestUnit = m_EntityList[i];
                }
            }
        }

        return nearestUnit;
    }

    /// <summary>
    /// Measures center to center with a strict bound and does not skip dead or inactive units. With
    /// checkIfTargetable false, the Targetable flag is ignored too.
    /// </summary>
    public List<TG_Unit> GetUnitsWithinRange(Vector3 currentPos, float range, bool checkIfTargetable = true)
    {
        List<TG_Unit> result = new List<TG_Unit>();

        for (int i = m_EntityList.Count - 1; i >= 0; i--)
        {
            Vector3 unitPos = m_EntityList[i].MyTransform.position;
            float distance = Vector3.Distance(currentPos, unitPos);

            if (distance < range)
            {
                if (!checkIfTargetable || m_EntityList[i].Targetable)
                {
                    result.Add(m_EntityList[i]);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Builds an axis-aligned rectangle on the XZ plane from two corners given in any order; minY
    /// and maxY hold z values, and height is ignored. Example: corners (5,0,2) and (1,0,8) give x
    /// in 1..5 and z in 2..8. A unit at (3,10,4) is included, but one at (1,0,4) is not, because
    /// the bounds are exclusive.
    /// </summary>
    public List<TG_Unit> GetUnitsWithinArea(Vector3 startPos, Vector3 endPos)
    {
        List<TG_Unit> unitInTheArea = new List<TG_Unit>();
        float minX, minY, maxX, maxY;
        if (startPos.x < endPos.x)
        {
            minX = startPos.x;
            maxX = endPos.x;
        }
        else
        {
            minX = endPos.x;
            maxX = startPos.x;
        }

        if (startPos.z < endPos.z)
        {
            minY = startPos.z;
            maxY = endPos.z;
        }
        else
        {
            minY = endPos.z;
            maxY = startPos.z;
        }

        for (int i = 0; i < m_EntityList.Count; i++)
        {
            Vector3 unitPos = m_EntityList[i].transform.position;

            if (unitPos.x > minX && unitPos.x < maxX && unitPos.z > minY && unitPos.z < maxY)
            {
                unitInTheArea.Add(m_EntityList[i]);
            }
        }

        return unitInTheArea;
    }

    /// <summary>
    /// Takes the overlapping units and returns the one with the most negative gap, which is the
    /// deepest overlap. Example: colliderRadius 1, HitboxRadius 0.5 and a center distance of 1.2
    /// give 1.2 - 1.5 = -0.3, a collision.
    /// </summary>
    public TG_Unit GetNearestCollidedUnitByRadius(Vector3 currentPos, float colliderRadius)
    {
        float minDistance = float.MaxValue;
        TG_Unit nearestUnit = null;

        List<TG_Unit> collidedUnits = GetCollidedUnitsByRadius(currentPos, colliderRadius);
        for (int i = 0; i < collidedUnits.Count; i++)
        {
            Vector3 unitPos = collidedUnits[i].MyTransform.position;
            float distance = Vector3.Distance(currentPos, unitPos);
            float sumRadius = colliderRadius + collidedUnits[i].HitboxRadius;
            distance -= sumRadius;

            if (distance <= 0)
            {
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestUnit = collidedUnits[i];
                }
            }
        }

        return nearestUnit;
    }

    /// <summary>
    /// Keeps active, living units whose gap (center distance minus both radii) is zero or less, so
    /// touching counts.
    /// </summary>
    public List<TG_Unit> GetCollidedUnitsByRadius(Vector3 currentPos, float colliderRadius)
    {
        List<TG_Unit> result = new List<TG_Unit>();

        for (int i = m_EntityList.Count - 1; i >= 0; i--)
        {
            if (m_EntityList[i].gameObject.activeInHierarchy && !m_EntityList[i].IsDead)
            {
                Vector3 unitPos = m_EntityList[i].MyTransform.position;
                float distance = Vector3.Distance(currentPos, unitPos);
                float sumRadius = colliderRadius + m_EntityList[i].HitboxRadius;
                distance -= sumRadius;

                if (distance <= 0)
                {
                    result.Add(m_EntityList[i]);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Counts units whose IsDead is false, including inactive ones.
    /// </summary>
    public int GetAmountOfUnitsInBattle()
    {
        int deadCounter = 0;

        for (int i = m_EntityList.Count - 1; i >= 0; i--)
        {
            if(m_EntityList[i].IsDead == false)
            {
                deadCounter++;
            }
        }

        return deadCounter;
    }
}
