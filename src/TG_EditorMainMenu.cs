/*
 * Editor main menu that wires four buttons in Start: the event and scenario buttons open their
 * editor scenes through TG_ChangeScreen, and exit opens the confirmation dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_EditorMainMenu : MonoBehaviour
{
    public Button eventEditorButton;
    public Button scenarioEditorButton;
    public Button unitEditorButton;
    public Button exitButton;

    void Start()
    {
        eventEditorButton.onClick.AddListener(OpenEventEditor);
        scenarioEditorButton.onClick.AddListener(OpenScenarioEditor);
        unitEditorButton.onClick.AddListener(OpenUnitEditor);
        exitButton.onClick.AddListener(QuitGame);
    }

    public void OpenEventEditor()
    {
        // Both transition flags are passed explicitly even though they match ChangeScreen's
        // defaults.
        MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.EVENTEDITOR, withTransitionIn: true, withTransitionOut: true);
    }

    public void OpenScenarioEditor()
    {
        MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.SCENARIOEDITOR, withTransitionIn: true, withTransitionOut: true);
    }

    public void OpenUnitEditor()
    {
    }

    public void QuitGame()
    {
        // Application.Quit is handed to the dialog as its button action rather than called here,
        // so quitting waits on the player's confirmation.
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.SetVisibility(true);
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignContentText(TG_Localizer.GetTranslation("GeneralUI/confirmationtext"));
        MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.AssignButtonsAction(() => { Application.Quit(); });
    }
}
