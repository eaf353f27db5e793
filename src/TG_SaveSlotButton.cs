/*
 * Drives one save slot entry on the main menu. Awake hooks the main and delete buttons so that
 * selecting them with a controller reports this slot to the controller input manager. Init fills
 * the panel from a run's game data, where null means an empty slot. It toggles the empty and
 * filled panels, the delete and mod buttons, and the commander, scenario, sector and version
 * texts. Init can be called again to refresh the slot.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One save slot of the main menu: load / new game, delete and module list of the saved run.
/// </summary>
public class TG_SaveSlotButton : MonoBehaviour
{
    [Header("Buttons")]
    [SerializeField] private Button m_MainButton; public Button MainButton { get => m_MainButton; private set => m_MainButton = value; }
    [SerializeField] private Button m_DeleteButton; public Button DeleteButton { get => m_DeleteButton; private set => m_DeleteButton = value; }
    [SerializeField] private Button m_ModButton; public Button ModButton { get => m_ModButton; private set => m_ModButton = value; }

    [Header("Slot Info")]
    [SerializeField] private Text m_SlotNumberText;
    [SerializeField] private Text m_CommanderNameText;
    [SerializeField] private Text m_ScenarioTitleText;
    [SerializeField] private Text m_SectorText;
    [SerializeField] private Text m_VersionText;
    [SerializeField] private GameObject m_EmptySlotPanel;
    [SerializeField] private GameObject m_FilledSlotPanel;

    private int m_SlotIndex;
    public int SlotIndex { get => m_SlotIndex; private set => m_SlotIndex = value; }

    private TG_GameData m_GameData;
    public TG_GameData GameData { get => m_GameData; private set => m_GameData = value; }

    private void Awake()
    {
        // Whichever of its buttons the pad selects, the controller manager keeps this slot for the X (delete) shortcut
        AddSelectHandler(MainButton);
        AddSelectHandler(DeleteButton);
    }

    private void AddSelectHandler(Button button)
    {
        if (button == null) return;
        // An existing TG_ButtonDeselect is reused, and one is added only when the button has none.
        // The mod button is not hooked up.
        TG_ButtonDeselect buttonDeselect = button.GetComponent<TG_ButtonDeselect>();
        if (buttonDeselect == null) buttonDeselect = button.gameObject.AddComponent<TG_ButtonDeselect>();
        buttonDeselect.SetOnSelectAction(() =>
        {
            // The manager is looked up at the moment of selection, so a slot built before the
            // manager exists still reports to it later.
            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
            {
                MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.SetSelectedSaveSlot(this);
            }
        });
    }

    public void Init(int slotIndex, TG_GameData gameData, string languageCode)
    {
        SlotIndex = slotIndex;
        GameData = gameData;

        // Slot numbers are shown 1-based, so index 0 appears as "1".
        if (m_SlotNumberText != null) m_SlotNumberText.text = (slotIndex + 1).ToString();

        bool isFilled = gameData != null;
        if (m_EmptySlotPanel != null) m_EmptySlotPanel.SetActive(!isFilled);
        if (m_FilledSlotPanel != null) m_FilledSlotPanel.SetActive(isFilled);
        // DeleteButton is used without a null check, so it must be assigned in the inspector.
        DeleteButton.gameObject.SetActive(isFilled);

        if (!isFilled)
        {
            // An empty slot returns here, and its info texts keep whatever they showed before.
            if (ModButton != null) ModButton.gameObject.SetActive(false);
            return;
        }

        // The mod button appears only when the run has at least one DLC module or mod module.
        if (ModButton != null) ModButton.gameObject.SetActive(gameData.GetDLCModuleList().Count > 0 || gameData.GetModModuleList().Count > 0);
        if (m_CommanderNameText != null) m_CommanderNameText.text = TG_Localizer.GetCommanderName(gameData.CommanderID);
        if (m_ScenarioTitleText != null)
        {
            string scenarioTitle = gameData.CurrentScenarioTitleTextContent != null ? gameData.CurrentScenarioTitleTextContent.GetContent(languageCode) : "";
            // The ID is shown when the title content is missing or its text for this language is
            // empty.
            m_ScenarioTitleText.text = string.IsNullOrEmpty(scenarioTitle) ? gameData.CurrentScenarioID : scenarioTitle;
        }
        if (m_SectorText != null) m_SectorText.text = gameData.CurrentSectorNum.ToString();
        if (m_VersionText != null) m_VersionText.text = gameData.versionNumber;
    }
}
