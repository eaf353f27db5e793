/*
 * Abstract base for perk effect assets. It defines start, update and end hooks that subclasses
 * implement, and exposes the localization, tooltip and reset settings from the inspector as
 * read-only properties.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class TG_SO_PerkEffect : ScriptableObject
{
    #region --VARIABLES--

    [SerializeField] private string m_LocalizationID;
    /// <summary>
    /// Defaults to true. Each subclass decides whether to read it, as ModifyPlayerBaseHealth does
    /// in OnEnd.
    /// </summary>
    [SerializeField] private bool m_ResetEffectOnEnd = true;
    [SerializeField] private bool showTooltip;

    #endregion

    #region --PROPERTIES--

    public bool ResetEffectOnEnd
    {
        get => m_ResetEffectOnEnd;
        private set => m_ResetEffectOnEnd = value;
    }

    public string LocalizationID
    {
        get => m_LocalizationID;
        private set => m_LocalizationID = value;
    }
    public bool ShowTooltip
    {
        get => showTooltip;
        private set => showTooltip = value;
    }

    #endregion

    // Called when the perk effect start
    public abstract void OnStart(TG_PerkController perkController);
    
    // Called when the effect is still active
    public abstract void OnUpdate(TG_PerkController perkController);
    
    // Called when the perk effect end
    public abstract void OnEnd(TG_PerkController perkController);
}
