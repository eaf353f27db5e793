/*
 * Asset that keeps the list of active perk controllers. It invokes m_OnPerkCountChange when
 * AddPerk adds a controller or DeactivateAllPerks removes one. AddPerk creates one controller per
 * accepted perk, UpdateActivePerks advances all of them, and DeactivateAllPerks deactivates and
 * removes them.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_PerkPersistent", menuName = "Persistents/Perk", order = 0)]
public class TG_SO_PerkPersistent : ScriptableObject
{
    #region --VARIABLES--

    [SerializeField, ReadOnly] private List<TG_PerkController> m_ActivePerks = new List<TG_PerkController>();
    public Action m_OnPerkCountChange;

    #endregion

    #region --PROPERTIES--

    public List<TG_PerkController> ActivePerks
    {
        get => m_ActivePerks;
        private set => m_ActivePerks = value;
    }
    
    #endregion

    #region --METHODS--

    [Button("Reset Data")]
    public void Reset()
    {
        // Replaces the list without deactivating any perk or invoking m_OnPerkCountChange.
        ActivePerks = new List<TG_PerkController>();
    }


    public void DeactivateAllPerks()
    {
        // Walks backward so RemoveAt never shifts an entry not yet visited. Listeners are invoked
        // once per removed perk.
        for (int i = ActivePerks.Count - 1; i >= 0; i--)
        {
            m_ActivePerks[i].DeactivatePerk();
            m_ActivePerks.RemoveAt(i);
            m_OnPerkCountChange?.Invoke();
        }
        m_ActivePerks.Clear();
    }
    
    public void UpdateActivePerks()
    {
        // Backward order keeps the indexes valid if an update removes its own entry from this
        // list.
        for (int i = ActivePerks.Count - 1; i >= 0; i--)
        {
            ActivePerks[i].UpdatePerk();
        }
    }

    /// <summary>
    /// A new controller is added when no active perk shares the ID, or when the perk is stackable.
    /// A repeated add of a non-stackable perk is ignored and listeners are not notified.
    /// </summary>
    public void AddPerk(TG_SO_PerkData perkData)
    {
        if (!IsPerkExisted(perkData.PerkID))
        {
            TG_PerkController newPerkController = new TG_PerkController(perkData);
            m_ActivePerks.Add(newPerkController);
            m_OnPerkCountChange?.Invoke();
        }
        else
        {
            if (perkData.IsStackable)
            {
                TG_PerkController newPerkController = new TG_PerkController(perkData);
                m_ActivePerks.Add(newPerkController);
                m_OnPerkCountChange?.Invoke();
            }
        }
    }

    public int GetPerksAmount()
    {
        return ActivePerks.Count;
    }

    private bool IsPerkExisted(string perkID)
    {
        for (int i = 0; i < m_ActivePerks.Count; i++)
        {
            if (m_ActivePerks[i].PerkData.PerkID == perkID)
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
