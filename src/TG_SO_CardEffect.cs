/*
 * The abstract base for card effect assets. It stores a localization ID and a tooltip flag,
 * requires Activate, and has a ProcessDescription hook that returns the description unchanged
 * unless a subclass overrides it.
 */
using UnityEngine;

public abstract class TG_SO_CardEffect : ScriptableObject
{
    [SerializeField]
    [TextArea]
    private string m_Desc;

    [SerializeField]
    private string m_LocalizationID;

    [SerializeField]
    private bool showTooltip;

    public string LocalizationID { get => m_LocalizationID; private set => m_LocalizationID = value; }
    public bool ShowTooltip { get => showTooltip; private set => showTooltip = value; }

    public abstract void Activate();
    /// <summary>
    /// Subclasses override this to replace their own bracketed placeholders with configured values.
    /// </summary>
    public virtual string ProcessDescription(string description)
    {
        return description;
    }
}
