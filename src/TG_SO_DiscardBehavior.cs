/*
 * Abstract base for discard behavior assets. Each subclass implements Activate on a battle card,
 * and the localization ID and tooltip flag set in the inspector are exposed as read-only
 * properties.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public abstract class TG_SO_DiscardBehavior : ScriptableObject
{
    #region --VARIABLES--

    [SerializeField] private string m_LocalizationID;
    [SerializeField] private bool showTooltip;

    #endregion
    
    #region --PROPERTIES--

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
    
    public abstract void Activate(TG_BattleCard battleCard);
}
