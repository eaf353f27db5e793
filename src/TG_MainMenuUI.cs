/*
 * Wires the main menu buttons when the screen starts. Every command button and every early-access
 * button plays the generic click sound through the audio manager. Credits and the three
 * early-access buttons also open their panels through the credit and banner UIs. The two external
 * link buttons play their own sound and then open their link. Start assumes the audio manager
 * singleton and every serialized reference are already set.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main menu screen: its command buttons and the panels they open.
/// </summary>
public class TG_MainMenuUI : MonoBehaviour
{
    [Header("Command Buttons")]
    public Button newGameButton;
    public Button settingButton;
    public Button almanacButton;
    public Button eventEditorButton;
    public Button creditsButton;
    public Button exitButton;

    [Header("User Interfaces")]
    public TG_SaveSlotUI saveSlotUI;
    public TG_SettingsUI settingsUI;
    public TG_LoadingScreen loadingScreenUI;
    public TG_BannerTextInfoUI bannerTextInfoUI;
    public TG_CreditUI creditUI;

    [Header("Early Access")]
    public Button earlyAccessButton;
    public Button patchNotesButton;
    public Button roadmapButton;

    [Header("External Links")]
    public TG_OpenLink discordLink;
    public TG_OpenLink storePageLink;

    private void Start()
    {
        // In this method, the new game, settings, almanac, event editor and exit buttons get only
        // the click sound; no listener here gives them an action.
        newGameButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        settingButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        almanacButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        eventEditorButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        creditsButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        exitButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);

        // Unity invokes listeners in the order they are added, so the click sound is played before
        // the credits panel opens.
        creditsButton.onClick.AddListener(creditUI._ShowCredit);

        earlyAccessButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        earlyAccessButton.onClick.AddListener(bannerTextInfoUI.ShowEarlyAccessDisclaimer);
        patchNotesButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        patchNotesButton.onClick.AddListener(bannerTextInfoUI.ShowPatchNotes);
        roadmapButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        roadmapButton.onClick.AddListener(bannerTextInfoUI.ShowRoadmap);

        // Each link object must carry a Button on its own GameObject; on every click, the sound
        // listener runs before the one that opens the link.
        foreach (TG_OpenLink link in new[] { discordLink, storePageLink })
        {
            Button linkButton = link.GetComponent<Button>();
            linkButton.onClick.AddListener(link.PlayButtonAudio);
            linkButton.onClick.AddListener(link._OpenLink);
        }
    }
}
