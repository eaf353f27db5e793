/*
 * Holds one ability's data as an asset: its texts, the conditions that must hold before it
 * triggers, and the effects it runs. IsRequirementsMeets first rejects a dead unit unless the
 * ability allows invoking on death, then tests each condition in order. The start, update and end
 * methods forward each call to every effect in list order. The asset keeps no per-user state, so
 * every user of the same asset shares its lists.
 */
using System.Collections.Generic;

using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Ability's data storage
/// </summary>
[CreateAssetMenu(fileName = "AbilityData", menuName = "Data/Ability/Container")] //Creation Menu
public class TG_SO_Ability : ScriptableObject
{
    #region Variable_Flag
    //----------
    [SerializeField] private string m_AbilityID;
    [SerializeField] private string m_AbilityName;
    [SerializeField, TextArea] private string m_Description;
    /// <summary>
    /// When false, a dead TG_Unit never meets the requirements.
    /// </summary>
    [SerializeField] private bool m_InvokeOnDead;
    
    /// <summary>
    /// Every condition in this list must pass; with an empty list, only the death check remains.
    /// </summary>
    [SerializeField] private List<TG_SO_AbilityCondition> m_RequirementList = new List<TG_SO_AbilityCondition>();
    [SerializeField] private List<TG_SO_AbilityEffect> m_EffectList = new List<TG_SO_AbilityEffect>();

    [SerializeField] private GameObject m_AbilityVfx;

    //  Properties -----------------------------------------------------------
    
    public string AbilityID { get { return m_AbilityID; } }
    public string AbilityName { get { return m_AbilityName; } }
    public string Description { get { return m_Description; } }
    
    /// <summary>
    /// Returns the live list, so any change made through it alters the asset for every user.
    /// </summary>
    public List<TG_SO_AbilityEffect> EffectList { get { return m_EffectList; } }
    
    public GameObject AbilityVfx { get { return m_AbilityVfx; } private set { m_AbilityVfx = value; } }

    // Methods ---------------------------------------------------------------

    /// <summary>
    /// Initialize the values of this data
    /// </summary>
    public void InitializeData(string id, string name, string desc, List<TG_SO_AbilityCondition> requirements, List<TG_SO_AbilityEffect> effects)
    {
        // The given lists are stored themselves rather than copied, so later changes by the caller
        // show up here. The death flag and the VFX keep their current values.
        m_AbilityID = id;
        m_AbilityName = name;
        m_Description = desc;
        m_RequirementList = requirements;
        m_EffectList = effects;
    }

    /// <summary>
    /// Check if all the requirement to trigger this ability is meets
    /// </summary>
    public bool IsRequirementsMeets(TG_IHaveAbilities abilityUser, float lastTimeSinceAbilityInvoked)
    {
        #region Dead Check
        // This is an exact type test, so a subclass of TG_Unit or any other kind of user skips the
        // death check.
        if(abilityUser.GetType() == typeof(TG_Unit))
        {
            TG_Unit unit = (TG_Unit)abilityUser;
            if(!m_InvokeOnDead && unit.IsDead)
            {
                return false;
            }
        }
        #endregion
        #region Conditions Check

        // Stops at the first failing condition, so the conditions after it are not evaluated.
        for(int i = 0; i < m_RequirementList.Count; i++)
        {
            if(!m_RequirementList[i].IsConditionMeet(abilityUser, lastTimeSinceAbilityInvoked))
            {
                return false;
            }
        }

        #endregion

        return true;
    }

    /// <summary>
    /// Start all the effects containing in this data
    /// </summary>
    public void StartEffects(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // On start, each effect receives both the user and the controller; update and end pass
        // only the user.
        for (int i = 0; i < m_EffectList.Count; i++)
        {
            m_EffectList[i].OnStart(abilityUser, abilityController);
        }
    }

    /// <summary>
    /// Updates all the effects containing in this data
    /// </summary>
    public void UpdateEffects(TG_IHaveAbilities abilityUser)
    {
        for (int i = 0; i < m_EffectList.Count; i++)
        {
            m_EffectList[i].OnUpdate(abilityUser);
        }
    }

    /// <summary>
    /// End all the effects containing in this data
    /// </summary>
    public void EndEffects(TG_IHaveAbilities abilityUser)
    {
        for (int i = 0; i < m_EffectList.Count; i++)
        {
            m_EffectList[i].OnEnd(abilityUser);
        }
    }

    //--------
    #endregion
}
