/*
 * Lets the player pick a scenario, a seed and the tutorial flag for a new run. The game-mode
 * button toggles between campaign and endless and rebuilds the scenario list from the database.
 * The previous and next buttons cycle through that list with wrap-around, and the chosen entry is
 * exposed in currentSelectedScenario for whoever starts the run. The seed field is kept numeric:
 * when editing ends, anything that does not parse as an int is replaced by a random seed.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scenario, seed and tutorial choice of a new run.
/// </summary>
public class TG_ScenarioSelectionUI : MonoBehaviour
{
    [Header("Scriptable Object")]
    [SerializeField] private TG_SO_ScenarioDatabase m_ScenarioDatabase;
    [SerializeField] private TG_SO_Settings m_Settings;

    [Header("Scenario")]
    [SerializeField] private TG_GameModeButton m_GameModeButton;
    [SerializeField] private Button m_PrevScenarioButton;
    [SerializeField] private Button m_NextScenarioButton;
    [SerializeField] private Text m_ScenarioTitleText;
    [SerializeField] private Text m_ScenarioDescText;

    [Header("Seed")]
    public InputField seedInputField;
    [SerializeField] private Button m_RandomizeSeedButton;

    [Header("Tutorial")]
    public Toggle tutorialToggle;

    [ReadOnly] public TG_Scenario currentSelectedScenario;

    private TG_GameMode m_CurrentGameMode = TG_GameMode.CAMPAIGN;
    private List<TG_Scenario> m_ScenarioList = new List<TG_Scenario>();
    private int m_ScenarioIndex;

    private void Awake()
    {
        // The game-mode button gets no click sound here, unlike the other buttons.
        m_GameModeButton.button.onClick.AddListener(ToggleGameMode);
        m_PrevScenarioButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_PrevScenarioButton.onClick.AddListener(() => ChangeScenario(-1));
        m_NextScenarioButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_NextScenarioButton.onClick.AddListener(() => ChangeScenario(1));
        m_RandomizeSeedButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_RandomizeSeedButton.onClick.AddListener(RandomizeSeed);
        seedInputField.onEndEdit.AddListener(ValidateSeed);
    }

    /// <summary>
    /// Every call starts again from campaign mode and the first scenario.
    /// </summary>
    public void Init()
    {
        m_CurrentGameMode = TG_GameMode.CAMPAIGN;
        RefreshScenarioList();
    }

    public void RandomizeSeed()
    {
        // The int overload excludes the upper bound, giving 0 to 999,999,999, which always fits an
        // int.
        seedInputField.text = Random.Range(0, 1000000000).ToString();
    }

    /// <summary>
    /// The seed must stay a number (it is parsed when the run starts)
    /// </summary>
    private void ValidateSeed(string seedText)
    {
        int seed;
        // Empty text and numbers beyond the int range also fail to parse and are replaced.
        if (!int.TryParse(seedText, out seed))
        {
            RandomizeSeed();
        }
    }

    private void ToggleGameMode()
    {
        m_CurrentGameMode = m_CurrentGameMode == TG_GameMode.CAMPAIGN ? TG_GameMode.ENDLESS : TG_GameMode.CAMPAIGN;
        RefreshScenarioList();
    }

    private void RefreshScenarioList()
    {
        m_ScenarioList.Clear();
        List<string> scenarioIDs = m_ScenarioDatabase.GetAllScenarioIDByGameMode(m_CurrentGameMode);
        // A mode with no scenarios falls back to every scenario in the database.
        if (scenarioIDs.Count == 0)
        {
            scenarioIDs = m_ScenarioDatabase.GetAllScenarioID();
        }
        foreach (string scenarioID in scenarioIDs)
        {
            TG_Scenario scenario = m_ScenarioDatabase.GetScenarioFromPool_All(scenarioID);
            // Tutorial scenarios, and IDs the pool cannot resolve, are left out.
            if (scenario != null && scenario.gameMode != TG_GameMode.Tutorial) m_ScenarioList.Add(scenario);
        }

        m_GameModeButton.ChangeButtonState(m_CurrentGameMode);
        m_ScenarioIndex = 0;
        // Direction 0 shows the entry at index 0 without moving.
        ChangeScenario(0);
    }

    private void ChangeScenario(int direction)
    {
        if (m_ScenarioList.Count == 0)
        {
            currentSelectedScenario = null;
            m_ScenarioTitleText.text = "";
            m_ScenarioDescText.text = "";
            return;
        }

        // Adding Count keeps the result non-negative for direction -1: index 0 of 3 becomes (0 - 1
        // + 3) % 3 = 2.
        m_ScenarioIndex = (m_ScenarioIndex + direction + m_ScenarioList.Count) % m_ScenarioList.Count;
        currentSelectedScenario = m_ScenarioList[m_ScenarioIndex];

        string languageCode = m_Settings.m_CurrentLanguage != null ? m_Settings.m_CurrentLanguage._LangCode : "";
        string title = currentSelectedScenario.title.GetContent(languageCode);
        // An empty localized title falls back to the scenario ID.
        m_ScenarioTitleText.text = string.IsNullOrEmpty(title) ? currentSelectedScenario.scenario_id : title;
        m_ScenarioDescText.text = currentSelectedScenario.desc.GetContent(languageCode);

        // With a single scenario both arrows are disabled.
        bool canCycle = m_ScenarioList.Count > 1;
        m_PrevScenarioButton.interactable = canCycle;
        m_NextScenarioButton.interactable = canCycle;
    }
}
