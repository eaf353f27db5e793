/*
 * Holds sprites assigned in the inspector, grouped under headers for card frames, four rarity
 * icons and disabled states. Each sprite is exposed through a public get/set property that wraps
 * its private serialized field.
 */
using UnityEngine;

/// <summary>
/// Creates assets from the Data/Card menu; the default file name ends with a space.
/// </summary>
[CreateAssetMenu(fileName = "CardUISettings ", menuName = "Data/Card/CardUISettings")]
public class TG_SO_CardUISettings : ScriptableObject {

    [Header("Card Frame Sprites")]
    [SerializeField] private Sprite m_NotLeveledUpFrame;
    [SerializeField] private Sprite m_LeveledUpFrame;

    [Header("Card Rarity Sprites")]
    [SerializeField] private Sprite m_RarityIcon1;
    [SerializeField] private Sprite m_RarityIcon2;
    [SerializeField] private Sprite m_RarityIcon3;
    [SerializeField] private Sprite m_RarityIcon4;

    [Header("Disabled Sprites")]
    [SerializeField] private Sprite m_SoldOut;
    [SerializeField] private Sprite m_MaxUpgrade;
    [SerializeField] private Sprite m_Silence;
    [SerializeField] private Sprite m_NoMana;

    /// <summary>
    /// The setters are public and this is a shared asset, so a sprite swapped by any caller is seen
    /// by every reader of these properties.
    /// </summary>
    public Sprite NotLeveledUpFrame { get => m_NotLeveledUpFrame; set => m_NotLeveledUpFrame = value; }
    public Sprite LeveledUpFrame { get => m_LeveledUpFrame; set => m_LeveledUpFrame = value; }
    public Sprite RarityIcon1 { get => m_RarityIcon1; set => m_RarityIcon1 = value; }
    public Sprite RarityIcon2 { get => m_RarityIcon2; set => m_RarityIcon2 = value; }
    public Sprite RarityIcon3 { get => m_RarityIcon3; set => m_RarityIcon3 = value; }
    public Sprite RarityIcon4 { get => m_RarityIcon4; set => m_RarityIcon4 = value; }
    public Sprite SoldOut { get => m_SoldOut; set => m_SoldOut = value; }
    public Sprite Silence { get => m_Silence; set => m_Silence = value; }
    public Sprite NoMana { get => m_NoMana; set => m_NoMana = value; }
    public Sprite MaxUpgrade { get => m_MaxUpgrade; set => m_MaxUpgrade = value; }
}
