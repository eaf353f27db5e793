/*
 * Describes one kind of unit as an asset: identity (ID, tier, name, archetype, faction, size, boss
 * and tower flags), base stats, state, attack, ability and death behavior assets, visuals and
 * spawn sounds. Most fields have public setters. The behavior state, sprites, attack animation and
 * animator controller have getters only, so they are set through serialization.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "TG_SO_UnitData", menuName = "Unit/DataContainer")]
public class TG_SO_UnitData : ScriptableObject
{
    [Header("Identifier")]
    [SerializeField] string m_UnitId;
    public string UnitId { get { return m_UnitId; } set { m_UnitId = value; } }
    [SerializeField] private int m_Tier;
    public int Tier { get { return m_Tier; } set { m_Tier = value; } }
    [SerializeField] private string m_UnitName;
    public string UnitName { get { return m_UnitName; } set { m_UnitName = value; } }
    [SerializeField] TG_SO_UnitArchetype m_Archetype;
    public TG_SO_UnitArchetype Archetype { get { return m_Archetype; } set { m_Archetype = value; } }
    [SerializeField] TG_SO_Factions m_Faction;
    public TG_SO_Factions Faction { get { return m_Faction; } set { m_Faction = value; } }
    [SerializeField] private TG_UnitSizeGroup m_UnitSize;
    public TG_UnitSizeGroup UnitSize { get { return m_UnitSize; } set { m_UnitSize = value; } }
    [SerializeField] private bool m_IsBoss;
    public bool IsBoss { get { return m_IsBoss; } set { m_IsBoss = value; } }
    [SerializeField] private bool m_IsTower;
    public bool IsTower { get { return m_IsTower; } set { m_IsTower = value; } }

    [Header("Stats")]
    [SerializeField] private TG_UnitStats m_UnitStats;
    public TG_UnitStats UnitStats { get { return m_UnitStats; } set { m_UnitStats = value; } }

    [Header("Behavior")]
    [SerializeField] private TG_SO_State m_UnitBehavior;
    public TG_SO_State UnitBehavior { get { return m_UnitBehavior; } }
    [SerializeField] private TG_SO_UnitAttack m_NormalAttackBehavior;
    public TG_SO_UnitAttack NormalAttackBehavior { get { return m_NormalAttackBehavior; } set { m_NormalAttackBehavior = value; } }
    [SerializeField] private List<TG_SO_Ability> m_Abilities;
    public List<TG_SO_Ability> Abilities { get { return m_Abilities; } set { m_Abilities = value; } }
    [SerializeField] private TG_SO_UnitDead m_DeadBehavior;
    public TG_SO_UnitDead DeadBehavior { get { return m_DeadBehavior; } set { m_DeadBehavior = value; } }

    [Header("Visual")]
    [SerializeField] private float m_RendererScale = 1;
    public float RendererScale { get { return m_RendererScale; } private set { m_RendererScale = value; } }
    [SerializeField] private Sprite m_HeadSprite;
    public Sprite HeadSprite { get { return m_HeadSprite; } }
    [SerializeField] private Sprite m_HeadBackSprite;
    public Sprite HeadBackSprite { get { return m_HeadBackSprite; } }
    [SerializeField] private Sprite m_bodySprite;
    public Sprite BodySprite { get { return m_bodySprite; } }
    [SerializeField] private Sprite m_BodyBackSprite;
    public Sprite BodyBackSprite { get { return m_BodyBackSprite; } }
    [SerializeField] private Sprite m_ArmLSprite;
    public Sprite ArmLSprite { get { return m_ArmLSprite; } }
    [SerializeField] private Sprite m_ArmRSprite;
    public Sprite ArmRSprite { get { return m_ArmRSprite; } }

    [SerializeField] private TG_SO_AttackAnim m_AttackAnim;
    public TG_SO_AttackAnim AttackAnim { get { return m_AttackAnim; } }

    [SerializeField] private RuntimeAnimatorController m_AnimController;
    public RuntimeAnimatorController AnimController { get { return m_AnimController; } }

    [Header("Audio")]
    [SerializeField] private List<AudioClip> m_SpawnSfxList = new List<AudioClip>();
    /// <summary>
    /// Picks a clip at random on every read, so two reads can return different clips. The int form
    /// of Random.Range excludes its max, so with three clips the index is 0, 1 or 2. Each read also
    /// advances UnityEngine.Random's global state. An empty list gives null.
    /// </summary>
    public AudioClip SpawnSfx
    {
        get
        {
            if (m_SpawnSfxList.Count > 0)
            {
                return m_SpawnSfxList[Random.Range(0, m_SpawnSfxList.Count)];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Unit size categories, listed from smallest to largest.
    /// </summary>
    public enum TG_UnitSizeGroup
    {
        SMALL,
        MEDIUM,
        LARGE,
        VERY_LARGE,
    }
}
