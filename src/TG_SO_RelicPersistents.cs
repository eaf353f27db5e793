/*
 * Keeps the active relic controllers for a run and forwards game events to each of them: cards
 * played, unit deaths, village captures and updates. Adding and removing relics matches them by
 * RelicID and raises m_OnRelicCountChange so that listeners can refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_RelicPersistents", menuName = "Persistents/Relics", order = 0)]
public class TG_SO_RelicPersistents : ScriptableObject
{
    /// <summary>
    /// Raised after a relic is added, and after every RemoveRelic call, even when no relic matched.
    /// </summary>
    public System.Action m_OnRelicCountChange = null;

    [SerializeField]
    private List<TG_RelicController> m_ActiveRelics = new List<TG_RelicController>();

    public List<TG_RelicController> ActiveRelics { 
        get { 
            return m_ActiveRelics; 
        } 
        private set { 
            m_ActiveRelics = value; 
        } 
    }

    /// <summary>
    /// Replaces the list with an empty one; existing controllers are dropped without
    /// DeactivateRelic being called on them.
    /// </summary>
    [Button("Reset Data")]
    public void Reset()
    {
        ActiveRelics = new List<TG_RelicController>();
    }

    public void UpdateActiveRelics()
    {
        // Iterating from the end keeps the remaining indices valid if an update removes its own
        // relic from the list.
        for (int i = ActiveRelics.Count - 1; i >= 0; i--)
        {
            ActiveRelics[i].UpdateRelic();
        }
    }

    public void AddRelic(TG_SO_RelicData relicData, bool canBeStacked = false)
    {
        if (relicData == null)
        {
            Debug.LogError("You try to add null relic you fool!");
        }

        // A stackable relic always gets a new controller, so the same RelicID can appear several
        // times. Otherwise, adding a RelicID that already exists does nothing and raises no event.
        if (canBeStacked)
        {
            TG_RelicController newRelic = new TG_RelicController(relicData);
            ActiveRelics.Add(newRelic);

            m_OnRelicCountChange?.Invoke();
        }
        else
        {
            if (!IsRelicAlreadyExist(relicData))
            {
                TG_RelicController newRelic = new TG_RelicController(relicData);
                ActiveRelics.Add(newRelic);

                m_OnRelicCountChange?.Invoke();
            }
        }
    }

    /// <summary>
    /// Deactivates and removes every controller with the same RelicID, including all stacked
    /// copies; walking backward keeps indices valid while removing.
    /// </summary>
    public void RemoveRelic(TG_SO_RelicData relicData)
    {
        for (int i = ActiveRelics.Count - 1; i >= 0; i--)
        {
            if (ActiveRelics[i].RelicData.RelicID == relicData.RelicID)
            {
                ActiveRelics[i].DeactivateRelic();
                ActiveRelics.RemoveAt(i);
            }
        }

        m_OnRelicCountChange?.Invoke();
    }

    /// <summary>
    /// Counts stacked copies by RelicID; for example, three stacked adds of one relic give 3.
    /// </summary>
    public int GetSimilarRelicCount(TG_SO_RelicData relicData)
    {
        int result = 0;
        for (int i = ActiveRelics.Count - 1; i >= 0; i--)
        {
            if (ActiveRelics[i].RelicData.RelicID == relicData.RelicID)
            {
                result++;
            }
        }
        return result;
    }

    private bool IsRelicAlreadyExist(TG_SO_RelicData relicData)
    {
        for (int i = ActiveRelics.Count - 1; i >= 0; i--)
        {
            if (ActiveRelics[i].RelicData.RelicID == relicData.RelicID)
            {
                return true;
            }
        }
        return false;
    }

    public void RegisterCardsPlayed(TG_CardType cardType)
    {
        for (int i = 0; i < ActiveRelics.Count; i++)
        {
            ActiveRelics[i].RegisterCardsPlayed(cardType);
        }
    }

    public void RegisterDeadUnits(TG_Allegiance allegiance)
    {
        for (int i = 0; i < ActiveRelics.Count; i++)
        {
            // Deaths of any allegiance other than PLAYER or ENEMY are not counted.
            if (allegiance == TG_Allegiance.PLAYER)
            {
                ActiveRelics[i].PlayerUnit_DeadCounter++;
            }
            else if (allegiance == TG_Allegiance.ENEMY)
            {
                ActiveRelics[i].EnemyUnit_DeadCounter++;
            }
        }
    }

    public void RegisterCapturedVillages()
    {
        for (int i = 0; i < ActiveRelics.Count; i++)
        {
            ActiveRelics[i].CapturedVillages++;
        }
    }
    
}
