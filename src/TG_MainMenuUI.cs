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

    private void Start()
    {
        newGameButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        settingButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        almanacButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        eventEditorButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        creditsButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        exitButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);

        creditsButton.onClick.AddListener(creditUI._ShowCredit);
    }
}
