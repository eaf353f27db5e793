/*
 * Perk definition asset holding display data, a list of requirement conditions and a list of
 * effects. IsRequirementsMeets combines the conditions. The Start, Update and End methods each
 * make one call to the matching hook on every effect, in list order.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "PerkData", menuName = "Data/Card/PerkData/Container", order = 1)]
public class TG_SO_PerkData : ScriptableObject
{
    #region --VARIABLES--

    /// <summary>
    /// AddPerk in TG_SO_PerkPersistent compares this ID string to decide whether the perk is
    /// already active.
    /// </summary>
    [SerializeField] private string m_PerkID;
    [SerializeField] private string m_PerkName;
    [SerializeField] private Sprite m_PerkIcon;
    [SerializeField, TextArea] private string m_PerkDesc;
    /// <summary>
    /// When true, TG_SO_PerkPersistent adds another controller even if a perk with the same ID is
    /// active.
    /// </summary>
    [SerializeField] private bool m_IsStackable;
    [SerializeField] private bool m_UpdateEffects;
    /// <summary>
    /// Odin shows the tick field only when m_UpdateEffects is on.
    /// </summary>
    [SerializeField, ShowIf("m_UpdateEffects", true)] private float m_PerkUpdateTick;

    [SerializeField] private List<TG_SO_PerkCondition> m_RequirementList = new List<TG_SO_PerkCondition>();
    [SerializeField] private List<TG_SO_PerkEffect> m_PerkEffectList = new List<TG_SO_PerkEffect>();

    #endregion
            
    #region --PROPERTIE--

    public string PerkID
    {
        get => m_PerkID;
        private set => m_PerkID = value;
    }

    public string PerkName
    {
        get => m_PerkName;
        private set => m_PerkName = value;
    }

    public Sprite PerkIcon
    {
        get => m_PerkIcon;
        private set => m_PerkIcon = value;
    }
    public string PerkDesc
    {
        get => m_PerkDesc;
        private set => m_PerkDesc = value;
    }

    /// <summary>
    /// Unlike the other properties, this setter is public, so code can change stacking on the asset
    /// itself at runtime.
    /// </summary>
    public bool IsStackable
    {
        get => m_IsStackable;
        set => m_IsStackable = value;
    }

    public List<TG_SO_PerkCondition> RequirementList
    {
        get => m_RequirementList;
        private set => m_RequirementList = value;
    }

    public List<TG_SO_PerkEffect> PerkEffectList
    {
        get => m_PerkEffectList;
        private set => m_PerkEffectList = value;
    }

    public float PerkUpdateTick
    {
        get => m_PerkUpdateTick;
        private set => m_PerkUpdateTick = value;
    }

    public bool UpdateEffects
    {
        get => m_UpdateEffects;
        private set => m_UpdateEffects = value;
    }
    
    #endregion

    #region --METHODS--

    /// <summary>
    /// All conditions must pass. The loop returns false at the first failing one and skips the
    /// rest, and an empty requirement list returns true.
    /// </summary>
    public bool IsRequirementsMeets(TG_PerkController perkController)
    {
        for (int i = 0; i < m_RequirementList.Count; i++)
        {
            if (!m_RequirementList[i].IsConditionMeet(perkController))
            {
                return false;
            }
        }
		
        return true;
    }
    
    public void StartPerkEffects(TG_PerkController perkController)
    {
        for (int i = 0; i < PerkEffectList.Count; i++)
        {
            PerkEffectList[i].OnStart(perkController);
        }
    }
    
    public void UpdatePerkEffects(TG_PerkController perkController)
    {
        for (int i = 0; i < PerkEffectList.Count; i++)
        {
            PerkEffectList[i].OnUpdate(perkController);
        }
    }
    
    public void EndPerkEffects(TG_PerkController perkController)
    {
        for (int i = 0; i < PerkEffectList.Count; i++)
        {
            PerkEffectList[i].OnEnd(perkController);
        }
    }
    
    #endregion
}
