/*
 * Holds the shared stats for an attack asset and turns a target type plus the attacker's
 * allegiance into the runtime sets that an attack may hit. Subclasses implement PlayAttackSequence
 * to build and start a tween sequence. The target-set getters read runtimeSetsDatabase, so that
 * reference has to be set on the asset before they run. GetAttackDurationMod scales the total of
 * cast, animation and cooldown time by an attack speed given as a percentage.
 */
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public abstract class TG_SO_Attack : ScriptableObject
{
    #region Fields
    /// <summary>
    /// Divisor that turns an attack speed into a multiplier in GetAttackDurationMod, so an attack
    /// speed of 100 gives a factor of 1 and 50 gives 0.5.
    /// </summary>
    public const float ATTACK_SPEED_RATIO = 100;

    [Header("Stats")]
    [SerializeField] private TG_MinMax m_Damage;

    [SerializeField] private float m_CriticalRate;

    [SerializeField] private float m_CritDamageMultiplier;

    [SerializeField] private int m_HitsPerAttack;

    [SerializeField] private float m_HitDelay;

    /// <summary>
    /// Cooldown, animation time and cast time are summed in GetAttackDurationMod, so the defaults
    /// of 1 and 2 give a base time of 3 when cast time stays 0.
    /// </summary>
    [SerializeField] private float m_AttackCooldown = 1;

    [SerializeField] private float m_AttackAnimTime = 2;

    [SerializeField] private int m_AttackCountBeforeRest;

    [SerializeField] private float m_RestTime;

    [SerializeField] private float m_AttackRange = 2;

    [SerializeField] private bool m_IgnoreArmor;

    [Header("Attack Speed Components")]
    [SerializeField] private float m_AttackSpeed = 0;

    [SerializeField] private float m_CastTime = 0;

    [Header("Effects")]
    [SerializeField] private List<TG_SO_AttackEffect> m_OnHitEffects= null;
    [SerializeField] private List<TG_SO_AttackEffect> m_OnTargetKilledEffects= null;
    [SerializeField] private List<TG_SO_AttackEffectRange> m_AttackEffectRanges= null;

    [Header("Target Properties")]
    [SerializeField] private TG_TargetType targetTo;
    [SerializeField] private bool m_IncludeSelf;
    #endregion

    #region Structs or Enums
    /// <summary>
    /// HOSTILES and FRIENDLIES are relative to the attacker's allegiance, while ALL ignores it.
    /// </summary>
    public enum TG_TargetType
    {
        HOSTILES,
        FRIENDLIES,
        ALL
    }
    #endregion

    #region Properties
    public TG_MinMax Damage { get => m_Damage; set => m_Damage = value; }
    public float CriticalRate { get => m_CriticalRate; set => m_CriticalRate = value; }
    public float CritDamageMultiplier { get => m_CritDamageMultiplier; set => m_CritDamageMultiplier = value; }
    public float CastTime { get => m_CastTime; set => m_CastTime = value; }
    public int HitsPerAttack { get => m_HitsPerAttack; set => m_HitsPerAttack = value; }
    public float HitDelay { get => m_HitDelay; set => m_HitDelay = value; }
    public float AttackCooldown { get => m_AttackCooldown; set => m_AttackCooldown = value; }
    public float AttackAnimTime { get => m_AttackAnimTime; set => m_AttackAnimTime = value; }
    public float AttackSpeed { get => m_AttackSpeed; set => m_AttackSpeed = value; }
    public int AttackCountBeforeRest { get => m_AttackCountBeforeRest; set => m_AttackCountBeforeRest = value; }
    public float RestTime { get => m_RestTime; set => m_RestTime = value; }
    public float AttackRange { get => m_AttackRange; set => m_AttackRange = value; }
    public bool IgnoreArmor { get => m_IgnoreArmor; set => m_IgnoreArmor = value; }
    public List<TG_SO_AttackEffect> OnHitEffects { get => m_OnHitEffects; set => m_OnHitEffects = value; }
    public List<TG_SO_AttackEffect> OnTargetKilledEffects { get => m_OnTargetKilledEffects; set => m_OnTargetKilledEffects = value; }
    public List<TG_SO_AttackEffectRange> AttackEffectRanges { get => m_AttackEffectRanges; set => m_AttackEffectRanges = value; }

    public TG_TargetType TargetTo { get => targetTo; set => targetTo = value; }
    #endregion

    #region Methods
    /// <summary>
    /// Builds a new list on every call, so callers may change it freely. For HOSTILES or
    /// FRIENDLIES, an allegiance other than PLAYER or ENEMY falls through to default and gives an
    /// empty list. Example: TargetTo HOSTILES with a PLAYER attacker gives only the enemy unit set.
    /// </summary>
    public List<TG_SO_UnitRuntimeSets> GetTargetUnitRuntimeSet(TG_Allegiance attackerAllegiance)
    {
        List<TG_SO_UnitRuntimeSets> list = new List<TG_SO_UnitRuntimeSets>();

        switch (TargetTo)
        {
            case TG_TargetType.HOSTILES:

                // The inner switch picks the opposite side's set for hostiles; the FRIENDLIES
                // branch below picks the attacker's own side.
                switch (attackerAllegiance)
                {
                    case TG_Allegiance.PLAYER:
                        list.Add(runtimeSetsDatabase.enemyUnitRuntimeSets);
                        break;
                    case TG_Allegiance.ENEMY:
                        list.Add(runtimeSetsDatabase.playerUnitRuntimeSets);
                        break;
                    default:
                        break;
                }

                break;
            case TG_TargetType.FRIENDLIES:
                switch (attackerAllegiance)
                {
                    case TG_Allegiance.PLAYER:
                        list.Add(runtimeSetsDatabase.playerUnitRuntimeSets);
                        break;
                    case TG_Allegiance.ENEMY:
                        list.Add(runtimeSetsDatabase.enemyUnitRuntimeSets);
                        break;
                    default:
                        break;
                }

                break;
            // Both unit sets are added whatever the allegiance, and there is no neutral unit set
            // to include.
            case TG_TargetType.ALL:
                list.Add(runtimeSetsDatabase.playerUnitRuntimeSets);
                list.Add(runtimeSetsDatabase.enemyUnitRuntimeSets);
                break;
            default:
                break;
        }

        return list;
    }

    /// <summary>
    /// Same mapping as the unit version, except that neutral buildings count as hostile to both
    /// PLAYER and ENEMY but are never friendly. Example: an ENEMY attacker targeting HOSTILES gets
    /// the player set followed by the neutral set.
    /// </summary>
    public List<TG_SO_BuildingRuntimeSets> GetTargetBuildingRuntimeSet(TG_Allegiance attackerAllegiance)
    {
        List<TG_SO_BuildingRuntimeSets> list = new List<TG_SO_BuildingRuntimeSets>();

        switch (TargetTo)
        {
            case TG_TargetType.HOSTILES:

                switch (attackerAllegiance)
                {
                    case TG_Allegiance.PLAYER:
                        // Neutral buildings are added after the opposing side's set, so list order
                        // is opposing side first, then neutral.
                        list.Add(runtimeSetsDatabase.enemyBuildingRuntimeSets);
                        list.Add(runtimeSetsDatabase.neutralBuildingRuntimeSets);
                        break;
                    case TG_Allegiance.ENEMY:
                        list.Add(runtimeSetsDatabase.playerBuildingRuntimeSets);
                        list.Add(runtimeSetsDatabase.neutralBuildingRuntimeSets);
                        break;
                    default:
                        break;
                }

                break;
            case TG_TargetType.FRIENDLIES:
                switch (attackerAllegiance)
                {
                    case TG_Allegiance.PLAYER:
                        list.Add(runtimeSetsDatabase.playerBuildingRuntimeSets);
                        break;
                    case TG_Allegiance.ENEMY:
                        list.Add(runtimeSetsDatabase.enemyBuildingRuntimeSets);
                        break;
                    default:
                        break;
                }

                break;
            case TG_TargetType.ALL:
                list.Add(runtimeSetsDatabase.playerBuildingRuntimeSets);
                list.Add(runtimeSetsDatabase.enemyBuildingRuntimeSets);
                list.Add(runtimeSetsDatabase.neutralBuildingRuntimeSets);
                break;
            default:
                break;
        }
        return list;

    }

    /// <summary>
    /// Multiplies the base time by the speed as a fraction of ATTACK_SPEED_RATIO. Example: cast 0,
    /// anim 2, cooldown 1 gives 3; at speed 100 the result is 3, and at speed 50 it is 1.5. A speed
    /// of 0 gives 0.
    /// </summary>
    public float GetAttackDurationMod(float currentAttackSpeed)
    {
        float time = CastTime + AttackAnimTime + AttackCooldown;

        return (currentAttackSpeed / ATTACK_SPEED_RATIO * time);
    }

    /// <summary>
    /// Implementations build, start and return a sequence for one attack on target, and the shown
    /// ones call the controller's OnAttackCompleted when it finishes.
    /// </summary>
    public abstract Sequence PlayAttackSequence(TG_StateController stateController, TG_IDamageable target);
    #endregion

    #region Runtime Sets
    /// <summary>
    /// Shared asset that both target getters dereference, so it has to be assigned on each attack
    /// asset.
    /// </summary>
    [Header("Runtime Sets")]
    public TG_SO_RuntimeSetsDatabase runtimeSetsDatabase;
    #endregion
}
