/*
 * Keeps one pooled TG_PerkUI icon per active perk in the persistent perk asset. Icons are built on
 * Start and rebuilt whenever the asset raises its perk-count event. That event is subscribed only
 * while this component is enabled. Each rebuild also wires the perk controllers' callbacks to the
 * new icons.
 */
using MyTools;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class TG_PerkUIManager : MonoBehaviour
{
    [SerializeField]
    private TG_SO_PerkPersistent m_PerkPersistent;

    private TG_ObjectPooler m_PerkUIPooler = new TG_ObjectPooler();
    [AssetsOnly]
    [SerializeField]
    private GameObject m_PerkUIPrefab;
    [SerializeField]
    private Transform m_PerkUIHolder;

    [SerializeField, ReadOnly]
    private List<TG_PerkUI> m_ActivePerkUIList = new List<TG_PerkUI>();

    private void Awake()
    {
        // Prepares two icon instances under the holder before any perks are shown.
        this.m_PerkUIPooler.PoolObject(this.m_PerkUIPrefab, this.m_PerkUIHolder, 2);
    }

    private void Start()
    {
        this.DisplayPerkIcons();
    }

    private void OnEnable()
    {
        m_PerkPersistent.m_OnPerkCountChange += this.OnPerkCountChange;
    }

    private void OnDisable()
    {
        m_PerkPersistent.m_OnPerkCountChange -= this.OnPerkCountChange;
    }

    private void OnPerkCountChange()
    {
        DisplayPerkIcons();
    }

    /// <summary>
    /// Rebuilds everything instead of diffing: old icons are deactivated and forgotten, then one
    /// icon is fetched per active perk in list order.
    /// </summary>
    private void DisplayPerkIcons()
    {
        // RESET

        // Remove perk ui that is no longer activated
        for (int i = 0; i < this.m_ActivePerkUIList.Count; i++)
        {
            this.m_ActivePerkUIList[i].gameObject.SetActive(false);
        }

        // Reset the active perk UI list
        this.m_ActivePerkUIList.Clear();

        // SETUP

        // Create perk ui base on activated perk count
        for (int i = 0; i < this.m_PerkPersistent.ActivePerks.Count; i++)
        {
            TG_SO_PerkData perkData = this.m_PerkPersistent.ActivePerks[i].PerkData;

            GameObject go = this.m_PerkUIPooler.GetPooledObject();
            // Resets scale because a reused pooled object could carry a scale from earlier use.
            go.transform.localScale = Vector3.one;

            TG_PerkUI perkUI = go.GetComponent<TG_PerkUI>();

            perkUI.Init(perkData, this.m_PerkPersistent.ActivePerks[i].IsPerkEffectInvoked);

            go.SetActive(true);

            this.m_ActivePerkUIList.Add(perkUI);

            // Plain assignment replaces any earlier handlers, so each controller only signals the
            // icon from the latest rebuild.
            this.m_PerkPersistent.ActivePerks[i].PerkActivationAnim = perkUI.PlayPerkActivationAnim;
            this.m_PerkPersistent.ActivePerks[i].PerkDeactivationAnim = perkUI.PlayPerkDeactivationAnim;
            this.m_PerkPersistent.ActivePerks[i].UpdateTickAct = perkUI.UpdatePerkTimer;
        }
    }

    /// <summary>
    /// Hides or shows the holder and so all perk icons at once, without changing the active list.
    /// </summary>
    public void SetVisibility(bool value)
    {
        this.m_PerkUIHolder.gameObject.SetActive(value);
    }
}
