/*
 * Runs one buff on a unit. The constructor copies the buff's duration and sets each effect's tick
 * timer from that effect's UpdateTick. StartBuff starts every effect and fills the icon.
 * UpdateBuff subtracts Time.deltaTime on each call, ticks effects and ends the buff when time runs
 * out. EndBuff ends the effects and hides and drops the icon. Infinite buffs never count down and
 * run until EndBuff is called from outside.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_BuffController
{
    [ReadOnly] [ShowInInspector] private TG_SO_BuffData m_BuffData;
    [ReadOnly] [ShowInInspector] private float m_DurationCounter;
    [ReadOnly] [ShowInInspector] private TG_BuffIcon m_BuffIcon;
    /// <summary>
    /// Holds one countdown per effect, in the same order as BuffData.BuffEffects, so the two
    /// indexes must stay matched.
    /// </summary>
    [ReadOnly] [ShowInInspector] private List<float> m_EffectTickCounter = new List<float>();

    public TG_BuffController(TG_SO_BuffData m_BuffData, TG_BuffIcon buffIcon)
    {
        this.m_BuffData = m_BuffData;
        this.m_DurationCounter = m_BuffData.BuffDuration;
        this.m_BuffIcon = buffIcon;
        this.m_EffectTickCounter = new List<float>();
        for (int iTickCounter = 0; iTickCounter < m_BuffData.BuffEffects.Count; iTickCounter++)
        {
            this.m_EffectTickCounter.Add(m_BuffData.BuffEffects[iTickCounter].UpdateTick);
        }
    }
    
    public TG_SO_BuffData BuffData { get { return m_BuffData; } }

    public float DurationCounter { get { return m_DurationCounter; } }

    public void ResetBuffDuration()
    {
        m_DurationCounter = m_BuffData.BuffDuration;
    }

    public void StartBuff(TG_Unit unitController)
    {
        for (int iBuff = 0; iBuff < m_BuffData.BuffEffects.Count; iBuff++)
        {
            // If the unit is dead, the loop stops, and no later effect starts on it.
            if (unitController.IsDead)
            {
                break;
            }

            m_BuffData.BuffEffects[iBuff].StartEffect(unitController);
        }

        if (m_BuffIcon)
        {
            m_BuffIcon.Init(m_BuffData.BuffIcon);
        }
    }

    public void UpdateBuff(TG_Unit unitController)
    {
        // Infinite Duration
        if (m_BuffData.IsInfinteDurationBuff)
        {
            UpdateBuffEffects(unitController);

            if (m_BuffIcon)
            {
                // Infinite buffs report a 1 of 1 ratio, so the overlay fill stays at 0.
                m_BuffIcon.UpdateBuffDurationVfx(1, 1);
            }
        }
        else
        {
            // Example: a 5 second buff at 0.02 seconds per frame goes from 5 to 4.98. Effects tick
            // while the counter is above 0, and the call that takes it to 0 or below ends the buff
            // instead.
            m_DurationCounter -= Time.deltaTime;

            // Comparing to zero, for plus effect (make it before the duration end)
            if (m_DurationCounter > 0)
            {
                UpdateBuffEffects(unitController);

                // UI update
                if (m_BuffIcon)
                {
                    m_BuffIcon.UpdateBuffDurationVfx(m_DurationCounter, m_BuffData.BuffDuration);
                }
            }
            else
            {
                // Ends the buff
                EndBuff(unitController);
            }
        }
    }

    public void EndBuff(TG_Unit unitController)
    {
        m_DurationCounter = 0;

        for (int iBuff = 0; iBuff < m_BuffData.BuffEffects.Count; iBuff++)
        {
            if (unitController.IsDead)
            {
                break;
            }

            m_BuffData.BuffEffects[iBuff].EndEffect(unitController);
        }

        // UI
        if (m_BuffIcon)
        {
            m_BuffIcon.SetIconVisibility(false);
            // Dropping the reference makes later calls on this controller skip the icon.
            m_BuffIcon = null;
        }
    }

    private void UpdateBuffEffects(TG_Unit unitController)
    {
        for (int iBuff = 0; iBuff < m_BuffData.BuffEffects.Count; iBuff++)
        {
            if (unitController.IsDead)
            {
                break;
            }

            m_EffectTickCounter[iBuff] -= Time.deltaTime;

            if (m_EffectTickCounter[iBuff] <= 0)
            {
                // Example: with an UpdateTick of 1, the effect fires on the frame the timer
                // reaches 0 and the timer resets to 1; any overshoot below 0 is dropped, not
                // carried over.
                m_EffectTickCounter[iBuff] = m_BuffData.BuffEffects[iBuff].UpdateTick;

                m_BuffData.BuffEffects[iBuff].UpdateEffect(unitController);
            }
        }
    }
}
