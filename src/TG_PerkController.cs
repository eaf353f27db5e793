/*
 * Runs one perk's lifecycle on each call to UpdatePerk. When the perk's requirements become true,
 * it starts the effects once. While they stay true and the perk updates, it reapplies effects on a
 * countdown. When they fail, it ends the start plus every update. The optional Action fields let a
 * UI react to activation, deactivation and timer progress without the controller knowing that UI.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[System.Serializable]
public class TG_PerkController
{
    [SerializeField, ReadOnly]
    private TG_SO_PerkData m_PerkData;

    [SerializeField, ReadOnly]
    private bool m_IsPerkEffectInvoked;
    [SerializeField, ReadOnly]
    private float m_LastTimeSincePerkInvoked;

    [ShowInInspector, ReadOnly]
    private float m_PerkUpdateTick;
    [ShowInInspector, ReadOnly]
    private int m_PerkUpdateCounter;

    public System.Action PerkActivationAnim;
    public System.Action PerkDeactivationAnim;

    public System.Action<float, float> UpdateTickAct;

    /// <summary>
    /// Reads PerkUpdateTick from data, so a null data object throws here.
    /// </summary>
    public TG_PerkController(TG_SO_PerkData data)
    {
        this.PerkData = data;

        this.IsPerkEffectInvoked = false;
        this.LastTimeSincePerkInvoked = 0;

        this.PerkUpdateTick = this.PerkData.PerkUpdateTick;
        this.PerkUpdateCounter = 0;
    }

    public TG_SO_PerkData PerkData
    {
        get
        {
            return m_PerkData;
        }

        private set
        {
            m_PerkData = value;
        }
    }

    public bool IsPerkEffectInvoked
    {
        get
        {
            return m_IsPerkEffectInvoked;
        }

        private set
        {
            m_IsPerkEffectInvoked = value;
        }
    }

    public float LastTimeSincePerkInvoked
    {
        get
        {
            return m_LastTimeSincePerkInvoked;
        }

        set
        {
            m_LastTimeSincePerkInvoked = value;
        }
    }

    public float PerkUpdateTick
    {
        get
        {
            return m_PerkUpdateTick;
        }

        set
        {
            m_PerkUpdateTick = value;
        }
    }

    public int PerkUpdateCounter
    {
        get
        {
            return m_PerkUpdateCounter;
        }

        set
        {
            m_PerkUpdateCounter = value;
        }
    }

    /// <summary>
    /// Meant to run once per frame, since the countdown subtracts Time.deltaTime.
    /// </summary>
    public void UpdatePerk()
    {
        if (this.PerkData.IsRequirementsMeets(this))
        {
            if (!IsPerkEffectInvoked)
            {
                this.PerkData.StartPerkEffects(this);
                IsPerkEffectInvoked = true;
                this.PerkActivationAnim?.Invoke();

                // LastTimeSincePerkInvoked restarts at activation and only grows on frames when
                // the requirements are not met.
                this.LastTimeSincePerkInvoked = 0;

                this.PerkUpdateTick = this.PerkData.PerkUpdateTick;
            }
            else
            {
                if (PerkData.UpdateEffects)
                {
                    // With a tick of 2 s and a 0.02 s frame time, the countdown reaches 0 after
                    // about 100 frames, then refills to the full tick.
                    PerkUpdateTick -= Time.deltaTime;

                    if (PerkUpdateTick <= 0)
                    {
                        // Counts each reapplication so DeactivatePerk can undo the same number of
                        // effects.
                        this.PerkUpdateCounter += 1;

                        this.PerkUpdateTick = this.PerkData.PerkUpdateTick;

                        this.PerkData.UpdatePerkEffects(this);

                        this.PerkActivationAnim?.Invoke();
                    }

                    // Reports the remaining and full tick every frame while updating, which is
                    // enough to drive a timer display.
                    this.UpdateTickAct?.Invoke(this.PerkUpdateTick, this.PerkData.PerkUpdateTick);
                }
            }
        }
        else
        {
            this.LastTimeSincePerkInvoked += Time.deltaTime;
            this.DeactivatePerk();
        }
    }

    /// <summary>
    /// Does nothing unless the perk is active. It ends the effects once for the start and once more
    /// for each update, so three updates lead to four EndPerkEffects calls before the counter
    /// resets.
    /// </summary>
    public void DeactivatePerk()
    {
        if (IsPerkEffectInvoked)
        {
            this.PerkData.EndPerkEffects(this);
            for (int i = 0; i < this.PerkUpdateCounter; i++)
            {
                this.PerkData.EndPerkEffects(this);
            }
            this.PerkUpdateCounter = 0;

            this.IsPerkEffectInvoked = false;
            this.PerkDeactivationAnim?.Invoke();
        }
    }
}
