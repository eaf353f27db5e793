/*
 * Replays the gains recorded by TG_CommanderLevelUp as a stepped animation, keeping its own
 * displayed level and experience that catch up to the real values in small ticks. Init copies the
 * starting values and subscribes to the source's events, and either event simply starts the
 * animation. Update then advances the display every m_UpdateTimer seconds by at most
 * m_ExpUpdateTick. Its own events tell the progress UI and the reward list when the displayed
 * level, experience or cap changes, so they follow the animation rather than the instant result.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public class TG_CommanderLevelUpAnimated : MonoBehaviour
{
    private TG_CommanderLevelUp m_CommanderLevelUp;

    /// <summary>
    /// Set by the source's events; cleared once the display reaches the target or the cap.
    /// </summary>
    private bool m_IsAnimating;

    [ReadOnly]
    [SerializeField]
    private int m_Level;

    [ReadOnly]
    [SerializeField]
    private int m_Exp;

    [SerializeField] private float m_UpdateTimer = .02f;
    [SerializeField] private int m_ExpUpdateTick = 100;
    /// <summary>
    /// Countdown to the next tick, reset to m_UpdateTimer at Init and on each tick, so the first
    /// tick waits a full interval.
    /// </summary>
    private float m_UpdateTimerCounter;

    public event EventHandler OnExpChanged;
    public event EventHandler OnLevelChanged;
    public event EventHandler OnMaxLevelReached;

    public void Init(TG_CommanderLevelUp commanderLevelUp)
    {
        m_CommanderLevelUp = commanderLevelUp;
        m_UpdateTimerCounter = m_UpdateTimer;

        m_Level = m_CommanderLevelUp.CurrentLevel;
        m_Exp = m_CommanderLevelUp.CurrentExp;

        m_CommanderLevelUp.OnExpChanged += CommanderLevelUp_OnExpChanged;
        m_CommanderLevelUp.OnLevelChanged += CommanderLevelUp_OnLevelChanged;
    }

    private void OnDisable()
    {
        m_CommanderLevelUp.OnExpChanged -= CommanderLevelUp_OnExpChanged;
        m_CommanderLevelUp.OnLevelChanged -= CommanderLevelUp_OnLevelChanged;
    }

    private void CommanderLevelUp_OnExpChanged(object sender, EventArgs e)
    {
        m_IsAnimating = true;
    }

    private void CommanderLevelUp_OnLevelChanged(object sender, EventArgs e)
    {
        m_IsAnimating = true;
    }

    private void Update()
    {
        if(m_IsAnimating == true)
        {
            m_UpdateTimerCounter -= Time.deltaTime;

            // At most one tick runs per frame, so when frames are longer than m_UpdateTimer the
            // animation moves at frame rate.
            if(m_UpdateTimerCounter <= 0)
            {
                m_UpdateTimerCounter = m_UpdateTimer;
                UpdateAddExperience();
            }
        }
    }

    private void UpdateAddExperience()
    {
        //Gain levels
        if(m_Level < m_CommanderLevelUp.CurrentLevel)
        {
            int _expToAdd = m_ExpUpdateTick;
            // While the display is behind the real level, each tick is clipped to land exactly on
            // the threshold. For example, exp 950 with tick 100 and threshold 1000 adds only 50,
            // and AddExperience then levels up.
            if(m_Exp + m_ExpUpdateTick > m_CommanderLevelUp.GetExpNeededForNextLevel(m_Level))
            {
                _expToAdd = m_CommanderLevelUp.GetExpNeededForNextLevel(m_Level) - m_Exp;
            }

            AddExperience(_expToAdd);
        }

        //Level is same as player level, add remaining exp
        else if(m_Exp < m_CommanderLevelUp.CurrentExp)
        {
            int _expToAdd = m_ExpUpdateTick;
            // On the final level, ticks stop exactly at the real CurrentExp.
            if(m_Exp + m_ExpUpdateTick > m_CommanderLevelUp.CurrentExp)
            {
                _expToAdd = m_CommanderLevelUp.CurrentExp - m_Exp;
            }

            AddExperience(_expToAdd);
        }

        //Exp reached, stop updating
        else
        {
            m_IsAnimating = false;
        }
    }

    private void AddExperience(int exp)
    {
        m_Exp += exp;

        if (m_Exp >= m_CommanderLevelUp.GetExpNeededForNextLevel(m_Level))
        {
            m_Level++;
            // Displayed experience restarts at zero after a level-up. The clipping in
            // UpdateAddExperience keeps m_Exp from passing the threshold, so no remainder is lost.
            m_Exp = 0;

            OnLevelChanged?.Invoke(this, EventArgs.Empty);
        }

        OnExpChanged?.Invoke(this, EventArgs.Empty);

        // Checked after the events fire, so listeners see the new level first and then switch to
        // the max display.
        if (m_CommanderLevelUp.IsMaxLevel(m_Level))
        {
            m_Exp = 0;
            m_IsAnimating = false;
            OnMaxLevelReached?.Invoke(this, EventArgs.Empty);
        }
    }

    public int GetLevel()
    {
        return m_Level;
    }

    public float GetExperienceNormalized()
    {
        if(m_CommanderLevelUp.IsMaxLevel(m_Level))
        {
            return 1;
        }

        float maxExp = m_CommanderLevelUp.GetExpNeededForNextLevel(m_Level);
        // maxExp is a float, so the integer m_Exp is not truncated and the fill ranges from 0 to
        // 1.
        return m_Exp / maxExp;
    }

    public int GetCurrentExp()
    {
        return m_Exp;
    }

    public int GetTotalExpForNextLevel()
    {
        return m_CommanderLevelUp.GetExpNeededForNextLevel(m_Level);
    }
}
