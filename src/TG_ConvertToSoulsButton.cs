/*
 * Drives a button whose label shows a soul amount after global stat modifiers. Start routes
 * pointer enter, pointer exit and click into three optional Actions that the owner assigns, and
 * adds a generic click sound. UpdateButtonText sums the player and enemy modifiers, clamps the
 * result, writes it into a localized label and colors the text by whether it beats, matches or
 * falls short of the base amount.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_ConvertToSoulsButton : MonoBehaviour
{
    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;

    public Button button;
    public Text buttonText;

    [SerializeField]
    private Color m_DefColor;
    [SerializeField]
    private Color m_BetterColor;
    [SerializeField]
    private Color m_WorstColor;

    [SerializeField]
    private EventTrigger eventTrigger;

    [HideInInspector]
    public Action mouseEnterAction;
    [HideInInspector]
    public Action mouseExitAction;

    [HideInInspector]
    public Action mouseClickAction;

    private void Start()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;
        // The entries are built in Start, so eventTrigger must be assigned by then; the lambdas
        // ignore the event data and only forward to OnEnter or OnExit.
        entry.callback.AddListener((eventData) => { OnEnter(); });
        eventTrigger.triggers.Add(entry);

        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerExit;
        entry2.callback.AddListener((eventData) => { OnExit(); });
        eventTrigger.triggers.Add(entry2);

        button.onClick.AddListener(OnClick);

        // Listeners run in the order added, so the assigned click Action fires before the sound.
        button.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
    }

    public void OnEnter()
    {
        if (mouseEnterAction != null)
            mouseEnterAction.Invoke();
    }

    public void OnExit()
    {
        if (mouseExitAction != null)
            mouseExitAction.Invoke();
    }

    public void OnClick()
    {
        if (mouseClickAction != null)
            mouseClickAction.Invoke();
    }

    public void UpdateButtonText(int souls)
    {
        int modifiedRewardPoints = souls;

        // If either mod set blocks soul gain the amount is 0, which takes the worse color whenever
        // souls is above 0 and the default color when it is 0.
        if(!(m_PlayerGlobalStatsMod.CanGainSoul && m_EnemyGlobalStatsMod.CanGainSoul))
        {
            modifiedRewardPoints = 0;
        }
        else
        {
            // V2 - Add reward increase/multiply mods
            var soulGainIncreaseMod = m_PlayerGlobalStatsMod.SoulGainIncreaseMod + m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
            var soulGainMultiplyMod = m_PlayerGlobalStatsMod.SoulGainMultiplyMod + m_EnemyGlobalStatsMod.SoulGainMultiplyMod;

            // Example: souls 100, summed increase 20 and summed multiplier 1 give 100 + 20 + 120 *
            // 1 = 240; the result is held to 0..10000 before the int cast.
            modifiedRewardPoints = (int)Mathf.Clamp(souls + soulGainIncreaseMod + ((souls + soulGainIncreaseMod) * soulGainMultiplyMod), 0, 10000);
        }

        string label = TG_Localizer.GetTranslation("GeneralUI/convertToXSouls", "");

        // Only the [X] placeholder is swapped, so a translation without it shows no number.
        label = label.Replace("[X]", modifiedRewardPoints.ToString());

        buttonText.text = label;

        if (modifiedRewardPoints == souls)
        {
            buttonText.color = m_DefColor;
        }
        else if (modifiedRewardPoints > souls)
        {
            buttonText.color = m_BetterColor;
        }
        else if (modifiedRewardPoints < souls)
        {
            buttonText.color = m_WorstColor;
        }
    }
}
