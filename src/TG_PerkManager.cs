/*
 * Resets the perk asset on Awake, then updates its active perks every frame.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class TG_PerkManager : MonoBehaviour
{
    [SerializeField]
    private TG_SO_PerkPersistent m_PerkPersistent;

    private void Awake()
    {
        m_PerkPersistent.Reset();
    }

    void Update()
    {
        m_PerkPersistent.UpdateActivePerks();
    }
}
