/*
 * Base asset for battle objectives, holding the ID, name, description, icon and localization key
 * shown for an objective. It declares the completion check and completion animation that each
 * concrete objective implements using the battle scene manager. Static helpers find an objective
 * in a list by its exact runtime type.
 */
#region

using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

#endregion

// ====================================================================

public abstract class TG_SO_BattleObjective : ScriptableObject
{
    #region FIELDS

    [SerializeField] string m_ObjectiveID;
    [SerializeField] string m_ObjectiveName;
    [SerializeField, TextArea] string m_ObjectiveDesc;
    [SerializeField] Sprite m_ObjectiveIcon;
    
    [Header("Loacalozation")]
    [SerializeField] string m_LocalizationID;

    #endregion //FIELDS


    #region PROPERTIES

    public string ObjectiveID { get => m_ObjectiveID; private set => m_ObjectiveID = value; }
    public string ObjectiveName { get => m_ObjectiveName; private set => m_ObjectiveName = value; }
    /// <summary>
    /// Returns the translated text when a localization ID is set. If that key has no translation,
    /// it logs a warning and falls back to the serialized description. With no ID set, it returns
    /// the serialized description directly.
    /// </summary>
    public string ObjectiveDesc
    {
        get
        {
            if (m_LocalizationID != string.Empty)
            {
                var localizationText = TG_Localizer.GetTranslation(m_LocalizationID, "");
                if (localizationText == null)
                {
                    Debug.LogWarning($"Battle Objective Localization key : {m_LocalizationID} not found");
                    return m_ObjectiveDesc;
                }

                return localizationText;
            }
            
            return m_ObjectiveDesc;

        }
        private set => m_ObjectiveDesc = value;
    }
    public Sprite ObjectiveIcon { get => m_ObjectiveIcon; private set => m_ObjectiveIcon = value; }
    #endregion //PROPERTIES


    #region METHODS

    /// <summary>
    /// Compares GetType() for equality, so only the exact class matches; a subclass of
    /// objectiveType is not found.
    /// </summary>
    public static bool IsContaintType(List<TG_SO_BattleObjective> objectives, Type objectiveType)
    {
        for (int i = 0; i < objectives.Count; i++)
        {
            if (objectives[i].GetType() == objectiveType)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Same exact-type match, returning the first such objective or null.
    /// </summary>
    public static TG_SO_BattleObjective GetObjectiveByType(List<TG_SO_BattleObjective> objectives, Type objectiveType)
    {
        for (int i = 0; i < objectives.Count; i++)
        {
            if (objectives[i].GetType() == objectiveType)
                return objectives[i];
        }

        return null;
    }

    #endregion //METHODS
    
    
    public abstract bool IsObjectiveCompleted(TG_BattleSceneManager battleSceneManager);
    public abstract void PlayOjectiveCompletedAnim(TG_BattleSceneManager battleSceneManager);

}

// ====================================================================
