/*
 * Shows the animated commander progress as a level label, a "current/needed" experience text and a
 * fill bar. It redraws from TG_CommanderLevelUpAnimated's getters whenever that component raises
 * an event. Init draws the starting state before subscribing, so it must run after the animated
 * component's Init, whose fields those getters read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class TG_CommanderLevelUpUI : MonoBehaviour
{
    private TG_CommanderLevelUpAnimated m_CommanderLevelUpAnimated;

    [SerializeField] private Text m_LevelText;
    [SerializeField] private Text m_ExpText;
    [SerializeField] private Image m_ExpBarImage;

    public void Init(TG_CommanderLevelUpAnimated commanderLevelUpAnimated)
    {
        m_CommanderLevelUpAnimated = commanderLevelUpAnimated;

        SetLevelNumber(m_CommanderLevelUpAnimated.GetLevel());
        SetExpBarSize(m_CommanderLevelUpAnimated.GetExperienceNormalized());
        SetExpText(m_CommanderLevelUpAnimated.GetCurrentExp(), m_CommanderLevelUpAnimated.GetTotalExpForNextLevel());

        m_CommanderLevelUpAnimated.OnExpChanged += CommanderLevelUpAnimated_OnExpChanged;
        m_CommanderLevelUpAnimated.OnLevelChanged += CommanderLevelUpAnimated_OnLevelChanged;
        m_CommanderLevelUpAnimated.OnMaxLevelReached += CommanderLevelUpAnimated_OnMaxLevelReached;
    }

    private void OnDisable()
    {
        m_CommanderLevelUpAnimated.OnExpChanged -= CommanderLevelUpAnimated_OnExpChanged;
        m_CommanderLevelUpAnimated.OnLevelChanged -= CommanderLevelUpAnimated_OnLevelChanged;
    }

    private void CommanderLevelUpAnimated_OnExpChanged(object sender, EventArgs e)
    {
        SetExpBarSize(m_CommanderLevelUpAnimated.GetExperienceNormalized());
        SetExpText(m_CommanderLevelUpAnimated.GetCurrentExp(), m_CommanderLevelUpAnimated.GetTotalExpForNextLevel());
    }

    private void CommanderLevelUpAnimated_OnLevelChanged(object sender, EventArgs e)
    {
        SetLevelNumber(m_CommanderLevelUpAnimated.GetLevel());
    }

    private void CommanderLevelUpAnimated_OnMaxLevelReached(object sender, EventArgs e)
    {
        // All three displays are overwritten; the experience text is cleared because there is no
        // next threshold to show.
        m_LevelText.text = "Lv. MAX";
        m_ExpBarImage.fillAmount = 1;
        m_ExpText.text = string.Empty;
    }

    private void SetLevelNumber(int levelNumber)
    {
        // The internal level starts at 0, so level 0 is shown as "Lv.1".
        m_LevelText.text = "Lv." + (levelNumber + 1);
    }

    private void SetExpBarSize(float expNormalized)
    {
        m_ExpBarImage.fillAmount = expNormalized;
    }

    private void SetExpText(int currentExp, int totalExp)
    {
        // For example, 40 and 200 produce "40/200".
        m_ExpText.text = currentExp.ToString() + "/" + totalExp.ToString();
    }
}
