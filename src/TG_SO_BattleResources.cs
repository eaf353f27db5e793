/*
 * Mana pool for a battle. Its current value and its "max reached" flag live on the asset itself,
 * so Init has to be called to start a battle from zero. The maximum is the base value, adjusted by
 * the global stat modifiers when a modifier asset is assigned.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "BattleResources", menuName = "Persistents/BattleResources")]
public class TG_SO_BattleResources : ScriptableObject
{
    [SerializeField] private float m_BaseMaxMana = 100f;
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod;

    [SerializeField, ReadOnly] private float m_CurrentMana;
    [SerializeField, ReadOnly] private bool m_MaxManaReached;

    public float BaseMaxMana { get => m_BaseMaxMana; set => m_BaseMaxMana = value; }
    public TG_SO_GlobalStatsMod GlobalStatsMod { get => m_GlobalStatsMod; set => m_GlobalStatsMod = value; }
    public bool MaxManaReached { get => m_MaxManaReached; private set => m_MaxManaReached = value; }

    public void Init()
    {
        m_CurrentMana = 0f;
        MaxManaReached = false;
    }

    /// <summary>
    /// Mana stays within 0 and the current maximum, and a negative amount spends it. Once the
    /// maximum is reached, MaxManaReached stays true even after mana is spent. Only Init clears it.
    /// </summary>
    public void AddMana(float amount)
    {
        float maxMana = GetMaxMana();
        m_CurrentMana = Mathf.Clamp(m_CurrentMana + amount, 0f, maxMana);
        if (m_CurrentMana >= maxMana)
            MaxManaReached = true;
    }

    public float GetCurrentMana()
    {
        // The maximum can drop when modifiers change. With 100 stored and the maximum now 80, this
        // reports 80.
        return Mathf.Min(m_CurrentMana, GetMaxMana());
    }

    public float GetMaxMana()
    {
        if (m_GlobalStatsMod == null)
            return m_BaseMaxMana;
        // Without a modifier asset the base maximum is used unchanged. Otherwise both the increase
        // and the multiply modifiers are applied to the base maximum.
        return TG_Stat.GetModifiedStats(m_GlobalStatsMod.MaxManaIncreaseMod, m_GlobalStatsMod.MaxManaMultiplyMod, m_BaseMaxMana);
    }
}
