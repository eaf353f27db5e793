/*
 * A reward choice button that shows either a reward title or the number of souls the reward would
 * give after global stat modifiers. AssignDataToButton fills title, icon, base soul amount, click
 * action, an optional click particle prefab and a language-refresh Action; Init hooks clicks to
 * OnClickButton and Start adds the click sound. While enabled it listens to the settings' language
 * callback and rebuilds its texts when the language changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using MyTools;

public class TG_RewardButton : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;

    public int potentialSoulRewards = 0;
    public Button rewardButton;
    public Text rewardText;
    public Image rewardIcon;
    public Text potentialSoulRewardText;

    [SerializeField]
    private Color m_DefPotentialSoulRewardTextColor;
    [SerializeField]
    private Color m_BetterPotentialSoulRewardTextColor;
    [SerializeField]
    private Color m_WorstPotentialSoulRewardTextColor;

    /// <summary>
    /// Multicast: AssignDataToButton adds with +=, so assigning data again keeps earlier actions
    /// and a click runs all of them in order.
    /// </summary>
    public Action _buttonClickAction;

    #region VFX

    private GameObject m_ClickVfx;

    #endregion

    public bool forcedDraft;

    #endregion

    #region Setting

    [Header("Setting")]
    [SerializeField] private TG_SO_Settings m_Settings;

    private Action _OnLanguageChangeAction;

    protected virtual void OnEnable()
    {
        // Subscribed per enable and removed in OnDisable, so a disabled button does not refresh on
        // language change.
        m_Settings.m_ChangeLanguageCallback += UpdateButtonText;
    }

    protected virtual void OnDisable()
    {
        m_Settings.m_ChangeLanguageCallback -= UpdateButtonText;
        // Clearing the refresh Action means that after a disable and re-enable only the soul text
        // is rebuilt until AssignDataToButton runs again.
        _OnLanguageChangeAction = null;
    }

    public void UpdateButtonText()
    {
        if(_OnLanguageChangeAction != null)
            _OnLanguageChangeAction();

        UpdatePotentialRewardText();
    }

    private void UpdatePotentialRewardText()
    {
        int modifiedRewardPoints = potentialSoulRewards;

        if(!(m_PlayerGlobalStatsMod.CanGainSoul && m_EnemyGlobalStatsMod.CanGainSoul))
        {
            modifiedRewardPoints = 0;
        }
        else
        {
            // V2 - Add reward increase/multiply mods
            var soulGainIncreaseMod = m_PlayerGlobalStatsMod.SoulGainIncreaseMod + m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
            var soulGainMultiplyMod = m_PlayerGlobalStatsMod.SoulGainMultiplyMod + m_EnemyGlobalStatsMod.SoulGainMultiplyMod;

            float baseSouls = potentialSoulRewards + soulGainIncreaseMod;
            // Example: base 50, summed increase 10 and summed multiplier 1 give baseSouls 60 and
            // 60 + 60 = 120, kept within 0..10000 then cast to int; blocked soul gain shows +0.
            modifiedRewardPoints = (int)Mathf.Clamp(baseSouls + (baseSouls * soulGainMultiplyMod), 0, 10000);
        }

        // The soul word is translated on each call, which is why language changes route here.
        potentialSoulRewardText.text = "+" + modifiedRewardPoints.ToString() + " " + TG_Localizer.GetTranslation("Glossary/soul", "");

        if(modifiedRewardPoints == potentialSoulRewards)
        {
            potentialSoulRewardText.color = m_DefPotentialSoulRewardTextColor;
        }
        else if(modifiedRewardPoints > potentialSoulRewards)
        {
            potentialSoulRewardText.color = m_BetterPotentialSoulRewardTextColor;
        }
        else if(modifiedRewardPoints < potentialSoulRewards)
        {
            potentialSoulRewardText.color = m_WorstPotentialSoulRewardTextColor;
        }
    }

    #endregion

    public void UpdateRewardText(string rewardString)
    {
        rewardText.text = rewardString;
    }

    private void Start()
    {
        rewardButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
    }

    public void Init()
    {
        rewardButton.onClick.AddListener(OnClickButton);
    }

    public void AssignDataToButton(string title, Sprite icon, int soulCost, Action buttonAction, Action forcedReward, GameObject clickVfx = null)
    {
        rewardText.text = title;
        rewardIcon.sprite = icon;
        potentialSoulRewards = soulCost;
        _buttonClickAction += buttonAction;
        m_ClickVfx = clickVfx;

        // Kept as the language refresh; it also runs whenever UpdateButtonText is called directly.
        _OnLanguageChangeAction = forcedReward;
        UpdatePotentialRewardText();
    }

    public void SetForced(bool forced)
    {
        forcedDraft = forced;
    }

    public void OnClickButton()
    {
        // Clicks with no assigned action do nothing, VFX included.
        if(_buttonClickAction != null)
        {
            _buttonClickAction();

            // Only play the vfx if this reward prefab has one assigned
            if (m_ClickVfx)
            {
                var vfx = GameObject.Instantiate(m_ClickVfx);
                // The particle prefab needs a ParticleSystem on its root and Camera.main must
                // exist; the mouse screen point is converted to world space through that camera.
                vfx.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                vfx.GetComponent<ParticleSystem>().Play();
            }
        }
    }

    public void ShowPotentialSoulReward()
    {
        // The two texts are toggled as opposites so only one is visible.
        rewardText.gameObject.SetActive(false);
        potentialSoulRewardText.gameObject.SetActive(true);
    }

    public void ShowNormalReward()
    {
        rewardText.gameObject.SetActive(true);
        potentialSoulRewardText.gameObject.SetActive(false);
    }
}
