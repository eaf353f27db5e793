/*
 * Stores mulligan pricing settings: a cooldown, a cooldown price and a normal price, each paired
 * with an incremental value, plus a flag for reducing the cooldown price. The values are
 * serialized for editing in the inspector and read through properties whose setters are private,
 * so only the constructor changes them after load.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_MulliganParameter", menuName = "Data/MulliganParameter")]
public class TG_SO_MulliganParameter : ScriptableObject {

    [SerializeField]
    private string m_ID;

    //Cooldown Mulligan
    [SerializeField]
    private float m_Cooldown;
    [SerializeField]
    private float m_CooldownIncrementalValue;

    [SerializeField]
    private int m_CooldownPrice;
    [SerializeField]
    private int m_CooldownPriceIncrementalValue;

    //Normal Mulligan
    [SerializeField]
    private int m_NormalPrice;
    [SerializeField]
    private int m_NormalPriceIncrementalValue;

    //Parameters
    [SerializeField]
    bool m_ReduceCooldownPrice;

    /// <summary>
    /// Parameterless constructor; Unity creates ScriptableObject instances through CreateInstance
    /// and asset loading, not through the constructor below.
    /// </summary>
    public TG_SO_MulliganParameter() { }

    /// <summary>
    /// Sets every serialized field through the private setters, so an instance built this way
    /// carries the same set of values as one filled in from the inspector.
    /// </summary>
    public TG_SO_MulliganParameter(string iD, float cooldown, float cooldownIncrementalValue, int cooldownPrice, int cooldownPriceIncrementalValue, int normalPrice, int normalPriceIncrementalValue, bool reduceCooldownPrice) {
        ID = iD;
        Cooldown = cooldown;
        CooldownIncrementalValue = cooldownIncrementalValue;
        CooldownPrice = cooldownPrice;
        CooldownPriceIncrementalValue = cooldownPriceIncrementalValue;
        NormalPrice = normalPrice;
        NormalPriceIncrementalValue = normalPriceIncrementalValue;
        ReduceCooldownPrice = reduceCooldownPrice;
    }

    /// <summary>
    /// The ID is an inspector-set string; nothing in this class enforces that it is unique.
    /// </summary>
    public string ID { get => m_ID; private set => m_ID = value; }

    public float Cooldown { get => m_Cooldown; private set => m_Cooldown = value; }
    public float CooldownIncrementalValue { get => m_CooldownIncrementalValue; private set => m_CooldownIncrementalValue = value; }
    public int CooldownPrice { get => m_CooldownPrice; private set => m_CooldownPrice = value; }
    public int CooldownPriceIncrementalValue { get => m_CooldownPriceIncrementalValue; private set => m_CooldownPriceIncrementalValue = value; }
    public int NormalPrice { get => m_NormalPrice; private set => m_NormalPrice = value; }
    public int NormalPriceIncrementalValue { get => m_NormalPriceIncrementalValue; private set => m_NormalPriceIncrementalValue = value; }
    public bool ReduceCooldownPrice { get => m_ReduceCooldownPrice; private set => m_ReduceCooldownPrice = value; }
}
