/*
 * An asset that defines one buff: its identifiers, display name, icon, description, duration,
 * stacking flag and the list of effect assets it applies. Duration, stacking and effects can only
 * be read from code. All other fields also have public setters.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "BuffData", menuName = "Data/Buff/Container")]
public class TG_SO_BuffData : ScriptableObject
{
    [SerializeField]
    private string m_BuffID;
    [SerializeField]
    private string m_BuffLocalizationID;
    [SerializeField]
    private string m_BuffName;
    [SerializeField]
    private Sprite m_BuffIcon;
    [SerializeField]
    private string m_BuffDesc;
    [SerializeField]
    private bool m_IsInfinteDurationBuff;
    /// <summary>
    /// Odin hides the duration field while the infinite flag is set, but the stored value is kept
    /// and BuffDuration still returns it.
    /// </summary>
    [HideIf("m_IsInfinteDurationBuff", true)]
    [SerializeField]
    private float m_BuffDuration;
    /// <summary>
    /// New assets are stackable unless this is turned off in the inspector.
    /// </summary>
    [SerializeField]
    private bool m_IsStackable = true;
    [SerializeField]
    private List<TG_SO_BuffEffect> m_BuffEffects;

    public string BuffID { get => m_BuffID; set => m_BuffID = value; }
    public string BuffName { get => m_BuffName; set => m_BuffName = value; }
    public Sprite BuffIcon { get => m_BuffIcon; set => m_BuffIcon = value; }
    public string BuffDesc { get => m_BuffDesc; set => m_BuffDesc = value; }
    public float BuffDuration { get => m_BuffDuration; }
    public bool IsInfinteDurationBuff { get => m_IsInfinteDurationBuff; set => m_IsInfinteDurationBuff = value; }
    public bool IsStackable { get => m_IsStackable; }
    /// <summary>
    /// Returns the serialized list itself, not a copy, so changes made by callers alter the asset.
    /// </summary>
    public List<TG_SO_BuffEffect> BuffEffects { get => m_BuffEffects; }
    public string BuffLocalizationID { get => m_BuffLocalizationID; set => m_BuffLocalizationID = value; }
}
