/*
 * Runs a single reusable yes/no dialog as a scene singleton. Callers set the text with
 * `AssignContentText`, store callbacks with `AssignButtonsAction`, then show the panel with
 * `SetVisibility(true)`. Both buttons are wired once in `Start`: each plays the click sound, hides
 * the panel, then runs whatever callback is currently stored.
 */
using System;
using Febucci.UI;
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using UnityEngine.UI;

public class TG_ConfirmationUI : MyTools_GenericSingleton<TG_ConfirmationUI>
{
    [SerializeField] GameObject m_MainPanel;
    [SerializeField] Button m_YesButton;
    public Button YesButton { get => m_YesButton; set => m_YesButton = value; }
    [SerializeField] Button m_NoButton;
    public Button NoButton { get => m_NoButton; set => m_NoButton = value; }
    [SerializeField] Text m_ContentText;

    /// <summary>
    /// Read at click time, not at wiring time, so each new prompt only has to overwrite these
    /// fields.
    /// </summary>
    private Action m_YesButtonAction;
    private Action m_NoButtonAction;

    private void Start()
    {
        // Depends on the audio manager singleton being findable when `Start` runs.
        m_YesButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        // The panel is hidden before the callback runs, so a callback that opens a new prompt
        // stays visible.
        m_YesButton.onClick.AddListener(() =>
        {
            SetVisibility(false);
        });
        m_YesButton.onClick.AddListener(() =>
        {
            m_YesButtonAction?.Invoke();
        });

        m_NoButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_NoButton.onClick.AddListener(() =>
        {
            SetVisibility(false);
        });
        m_NoButton.onClick.AddListener(() =>
        {
            m_NoButtonAction?.Invoke();
        });
    }

    public void SetVisibility(bool isVisible)
    {
        m_MainPanel.SetActive(isVisible);
    }

    /// <summary>
    /// A null `noButtonAction` makes No just close the dialog. `showNoButton` false leaves a
    /// single-button notice. A null yes action is tolerated by the `?.Invoke`.
    /// </summary>
    public void AssignButtonsAction(Action yesButtonAction, bool showNoButton = true, Action noButtonAction = null)
    {
        m_YesButtonAction = yesButtonAction;
        m_NoButtonAction = noButtonAction;
        m_NoButton.gameObject.SetActive(showNoButton);
    }

    public void AssignContentText(string contentText)
    {
        m_ContentText.text = contentText;
    }

    /// <summary>
    /// Reads the panel's own active flag, ignoring whether its parents are active.
    /// </summary>
    public bool CheckIfConfirmationIsActive()
    {
        return m_MainPanel.activeSelf;
    }
}
