/*
 * Relic definition asset that bundles identity and display data, shop and draft settings, a list
 * of condition assets and a list of effect assets. IsRequirementsMeets requires every condition to
 * pass, and the three effect methods forward a controller to each effect's OnStart, OnUpdate or
 * OnEnd in list order. UpdateEffects, UpdateTick and ActiveTime are stored and exposed but not
 * read by any method in this class.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "RelicData", menuName = "Data/Relic/Container")]
public class TG_SO_RelicData : ScriptableObject
{
    /// <summary>
    /// The first attribute opens the outer Odin box group, and the identifier fields nest inside
    /// its Identifier box.
    /// </summary>
    [BoxGroup("Relic Data"), BoxGroup("Relic Data/Identifier"), SerializeField] private string m_RelicID;
    [BoxGroup("Relic Data/Identifier"), SerializeField] private int m_RelicTier;
    [BoxGroup("Relic Data/Identifier"), SerializeField] private string m_RelicName;
    [BoxGroup("Relic Data/Identifier"), SerializeField] private Sprite m_RelicIcon;
    [BoxGroup("Relic Data/Identifier"), SerializeField, TextArea()] private string m_RelicDesc;

    /// <summary>
    /// An empty list means no requirements: IsRequirementsMeets then returns true.
    /// </summary>
    [BoxGroup("Relic Data/Behavior"), SerializeField] private List<TG_SO_RelicCondition> m_RequirementList = new List<TG_SO_RelicCondition>();
    [BoxGroup("Relic Data/Behavior"), SerializeField] private List<TG_SO_RelicEffect> m_RelicEffects;
    [BoxGroup("Relic Data/Behavior"), SerializeField] private bool m_UpdateEffects = false;
    [BoxGroup("Relic Data/Behavior"), SerializeField, ShowIf("m_UpdateEffects", true)] private float m_UpdateTick;
    /// <summary>
    /// Defaults to -1; this class only stores it and exposes it through ActiveTime.
    /// </summary>
    [BoxGroup("Relic Data/Behavior"), SerializeField] private float m_ActiveTime = -1;

    /// <summary>
    /// Public serialized flag that the Odin HideIf conditions on the shop and draft fields below
    /// refer to.
    /// </summary>
    [SerializeField] public bool m_EnemyOnlyRelic;

    [BoxGroup("Relic Data/Shop Properties", order: 10), SerializeField, HideIf("m_EnemyOnlyRelic", CardOwnership.COMM_SPECIFIC)] private int m_RelicShopCost;
    [BoxGroup("Relic Data/Shop Properties", order: 10), SerializeField, HideIf("m_EnemyOnlyRelic", CardOwnership.COMM_SPECIFIC)] private bool m_AppearInShop;

    [BoxGroup("Relic Data/Draft Properties", order: 10), SerializeField, HideIf("m_EnemyOnlyRelic", CardOwnership.COMM_SPECIFIC)] private PoolTypes m_PoolType;
    [BoxGroup("Relic Data/Draft Properties", order: 10), SerializeField, HideIf("m_EnemyOnlyRelic", CardOwnership.COMM_SPECIFIC)] private CardOwnership m_CardOwnership;
    /// <summary>
    /// Shown only for COMM_SPECIFIC ownership; the relic database compares it with the run's
    /// commander ID when building pools.
    /// </summary>
    [BoxGroup("Relic Data/Draft Properties", order: 10), SerializeField, ShowIf("m_CardOwnership", CardOwnership.COMM_SPECIFIC)] private string ownerCommanderID;

    public CardOwnership Card_Ownership { get => m_CardOwnership; set => m_CardOwnership = value; }
    public PoolTypes Pool_Type { get => m_PoolType; set => m_PoolType = value; }
    public string OwnerCommanderID { get => ownerCommanderID; set => ownerCommanderID = value; }

    /// <summary>
    /// Parameter names shadow the fields, hence the this. prefixes; tier, shop visibility, draft
    /// and update settings keep their field defaults.
    /// </summary>
    public TG_SO_RelicData(string m_RelicID, string m_RelicName, Sprite m_RelicIcon, string m_RelicDesc, int m_RelicShopCost, List<TG_SO_RelicCondition> m_RequirementList, List<TG_SO_RelicEffect> m_RelicEffects)
    {
        this.m_RelicID = m_RelicID;
        this.m_RelicName = m_RelicName;
        this.m_RelicIcon = m_RelicIcon;
        this.m_RelicDesc = m_RelicDesc;
        this.m_RelicShopCost = m_RelicShopCost;
        this.m_RequirementList = m_RequirementList;
        this.m_RelicEffects = m_RelicEffects;
    }

    public string RelicID { get => m_RelicID; private set => m_RelicID = value; }
    public int RelicTier { get => m_RelicTier; set => m_RelicTier = value; }
    public string RelicName { get => m_RelicName; private set => m_RelicName = value; }
    public Sprite RelicIcon { get => m_RelicIcon; private set => m_RelicIcon = value; }
    public string RelicDesc { get => m_RelicDesc; private set => m_RelicDesc = value; }
    public int RelicShopCost { get => m_RelicShopCost; private set => m_RelicShopCost = value; }

    /// <summary>
    /// Private, so other types reach conditions and effects only through the methods below.
    /// </summary>
    private List<TG_SO_RelicCondition> RequirementList { get => m_RequirementList; set => m_RequirementList = value; }
    private List<TG_SO_RelicEffect> RelicEffects { get => m_RelicEffects; set => m_RelicEffects = value; }

    public bool AppearInShop { set => m_AppearInShop = value; get => m_AppearInShop; }
    public bool UpdateEffects { get => m_UpdateEffects; private set => m_UpdateEffects = value; }
    public float UpdateTick { get => m_UpdateTick; private set => m_UpdateTick = value; }
    public float ActiveTime { get => m_ActiveTime; set => m_ActiveTime = value; }

    /// <summary>
    /// Conditions run in list order and the loop stops at the first that fails, so later ones are
    /// not evaluated; all must pass for true.
    /// </summary>
    public bool IsRequirementsMeets(TG_RelicController relicController)
    {
        for (int i = 0; i < m_RequirementList.Count; i++)
        {
            if (!m_RequirementList[i].IsConditionMeet(relicController))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Effects start in list order; an exception from one stops those after it.
    /// </summary>
    public void StartRelicEffects(TG_RelicController relicController)
    {
        for (int i = 0; i < RelicEffects.Count; i++)
        {
            RelicEffects[i].OnStart(relicController);
        }
    }
    /// <summary>
    /// Same ordering as StartRelicEffects, calling OnUpdate.
    /// </summary>
    public void UpdateRelicEffects(TG_RelicController relicController)
    {
        for (int i = 0; i < RelicEffects.Count; i++)
        {
            RelicEffects[i].OnUpdate(relicController);
        }
    }
    /// <summary>
    /// Same ordering again, calling OnEnd on each effect.
    /// </summary>
    public void EndRelicEffects(TG_RelicController relicController)
    {
        for (int i = 0; i < RelicEffects.Count; i++)
        {
            RelicEffects[i].OnEnd(relicController);
        }
    }
}
