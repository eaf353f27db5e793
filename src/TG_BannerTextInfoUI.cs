/*
 * Drives one reusable text panel that shows the early access disclaimer, the patch notes or the
 * roadmap from localization keys. Each Show method activates the panel and fills in the title and
 * body. The OK button or Escape hides it again and plays the generic button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_BannerTextInfoUI : MonoBehaviour
{

    public Button okButton;
    public Text titleTextUI;
    public Text descTextUI;
    public Scrollbar textScrollbar;

    void Start()
    {
        okButton.onClick.AddListener(OnClickOkButton);
        okButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

    }


    /// <summary>
    /// Escape is ignored while a confirmation dialog is active; otherwise invoking onClick runs
    /// every listener, closing the panel and playing the button sound just as a click would.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive())
        {
            okButton.onClick.Invoke();
        }

    }

    public void OnClickOkButton()
    {
        gameObject.SetActive(false);
    }

    public void ShowEarlyAccessDisclaimer()
    {
        gameObject.SetActive(true);

        // Controller state and focus are changed only when a controller manager instance exists;
        // with a joystick, the OK button gets focus so the disclaimer can be dismissed without a
        // pointer.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.DISCLAIMER_SHOW);

            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                okButton.Select();
            }
        }

        titleTextUI.text = TG_Localizer.GetTranslation("Early Access/earlyaccessdisclaimer_title");
        descTextUI.text = TG_Localizer.GetTranslation("Early Access/earlyaccessdisclaimer_desc");
    }

    public void ShowPatchNotes()
    {
        gameObject.SetActive(true);


        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.PATCH_NOTES);

            // For patch notes the scrollbar gets joystick focus instead, so the long text can be
            // scrolled.
            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                textScrollbar.Select();
            }
        }

        titleTextUI.text = TG_Localizer.GetTranslation("Early Access/patchnotes_title");
        descTextUI.text = TG_Localizer.GetTranslation("Early Access/patchnotes_desc");
    }

    public void ShowRoadmap()
    {
        // Unlike the other two, the roadmap sets no controller state and selects nothing.
        gameObject.SetActive(true);

        titleTextUI.text = TG_Localizer.GetTranslation("Early Access/roadmap_title");
        descTextUI.text = TG_Localizer.GetTranslation("Early Access/roadmap_desc");
    }

}
