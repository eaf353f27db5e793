/*
 * Runs the commander picker of a new run. InitCommander builds one toggle button per commander,
 * reusing earlier buttons, and picks the first playable unlocked commander. SelectCommander then
 * loads that commander's level, its skins, and the decks and relics unlocked at that level.
 * UpdateChosenLoadout shows the current skin, deck and relic from three wrapping indices that the
 * prev/next buttons move. The Chosen* properties hold the loadout for whoever starts the run, and
 * the starter deck button previews it in the main menu inventory.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Commander choice of a new run: commander, skin, starter deck and starter relic unlocked at the commander's level.
/// </summary>
public class TG_CommanderSelectionUI : MonoBehaviour
{
    [Header("Scriptable Object")]
    [SerializeField] private TG_SO_CommanderManager m_CommanderManager;
    /// <summary>
    /// Source of each commander's skin ids, button card icons and portrait sprites.
    /// </summary>
    [SerializeField] private TG_SO_CommanderSkinDatabase m_CommanderSkinDatabase;

    [Header("Commander List")]
    [SerializeField] private GameObject m_CommanderButtonPrefab;
    /// <summary>
    /// Parent of the instantiated commander buttons; when a later list is shorter, the extra
    /// buttons are hidden rather than destroyed.
    /// </summary>
    [SerializeField] private Transform m_CommanderButtonHolder;
    /// <summary>
    /// Keeps one commander toggle on at a time across the pooled buttons.
    /// </summary>
    [SerializeField] private ToggleGroup m_CommanderToggleGroup;

    [Header("Commander Info")]
    [SerializeField] private Image m_CommanderPortraitImage;
    [SerializeField] private Text m_CommanderNameText;
    [SerializeField] private Text m_CommanderDescText;
    [SerializeField] private Text m_CommanderLevelText;
    /// <summary>
    /// Shown only for a commander that can't be started; lists its unmet requirements one per line.
    /// </summary>
    [SerializeField] private Text m_UnlockRequirementText;

    [Header("Skin")]
    [SerializeField] private Button m_PrevSkinButton;
    [SerializeField] private Button m_NextSkinButton;

    [Header("Starter Deck")]
    [SerializeField] private Button m_PrevDeckButton;
    [SerializeField] private Button m_NextDeckButton;
    [SerializeField] private Text m_DeckNameText;

    [Header("Starter Relic")]
    [SerializeField] private Button m_PrevRelicButton;
    [SerializeField] private Button m_NextRelicButton;
    [SerializeField] private Image m_RelicIconImage;
    [SerializeField] private Text m_RelicNameText;

    [Header("Navigation")]
    [SerializeField] private Button m_StartGameButton; public Button StartGameButton { get => m_StartGameButton; private set => m_StartGameButton = value; }
    [SerializeField] private Button m_BackButton; public Button BackButton { get => m_BackButton; private set => m_BackButton = value; }
    /// <summary>
    /// Interactable only for a startable commander; opens the starter deck preview.
    /// </summary>
    [SerializeField] private Button m_StarterDeckButton; public Button StarterDeckButton { get => m_StarterDeckButton; private set => m_StarterDeckButton = value; }
    /// <summary>
    /// Shown only for a startable commander; moves the controller state to scenario selection.
    /// </summary>
    [SerializeField] private Button m_ContinueButton; public Button ContinueButton { get => m_ContinueButton; private set => m_ContinueButton = value; }

    [Header("Chosen")]
    [SerializeField, ReadOnly] private TG_SO_CommanderData m_ChosenCommanderData; public TG_SO_CommanderData ChosenCommanderData { get => m_ChosenCommanderData; private set => m_ChosenCommanderData = value; }
    /// <summary>
    /// Empty string when the commander has no skins.
    /// </summary>
    [SerializeField, ReadOnly] private string m_ChosenSkinID; public string ChosenSkinID { get => m_ChosenSkinID; private set => m_ChosenSkinID = value; }
    /// <summary>
    /// Null when no deck is unlocked at the commander's current level.
    /// </summary>
    [SerializeField, ReadOnly] private TG_SO_DeckData m_ChosenDeckData; public TG_SO_DeckData ChosenDeckData { get => m_ChosenDeckData; private set => m_ChosenDeckData = value; }
    /// <summary>
    /// Null when no relic is unlocked at the commander's current level.
    /// </summary>
    [SerializeField, ReadOnly] private TG_SO_RelicData m_ChosenRelicData; public TG_SO_RelicData ChosenRelicData { get => m_ChosenRelicData; private set => m_ChosenRelicData = value; }
    /// <summary>
    /// Zero-based level computed from the commander's exp; the label shows it plus one.
    /// </summary>
    [ReadOnly] public int currentCommanderLevel;

    /// <summary>
    /// Copy of the list given to InitCommander; index i matches button i for every visible button.
    /// </summary>
    private List<TG_SO_CommanderData> m_CommanderDataList = new List<TG_SO_CommanderData>();
    private List<TG_CommanderButton> m_CommanderButtonList = new List<TG_CommanderButton>();
    /// <summary>
    /// -1 until a commander is selected; InitCommander resets it so the default commander gets
    /// selected again.
    /// </summary>
    private int m_ChosenCommanderIndex = -1;

    /// <summary>
    /// Option lists for the chosen commander, rebuilt by SelectCommander on each commander change.
    /// </summary>
    private List<string> m_SkinIDList = new List<string>();
    private List<TG_SO_DeckData> m_DeckList = new List<TG_SO_DeckData>();
    private List<TG_SO_RelicData> m_RelicList = new List<TG_SO_RelicData>();
    /// <summary>
    /// Positions in the skin, deck and relic lists; reset to 0 per commander and kept in range by
    /// Cycle.
    /// </summary>
    private int m_SkinIndex, m_DeckIndex, m_RelicIndex;

    /// <summary>
    /// Wires the listeners once. The lambdas read the lists and indices at click time, so they
    /// follow whichever commander is selected then.
    /// </summary>
    private void Awake()
    {
        // The generic click sound is added before each button's own action, so it runs first in
        // the listener order.
        StartGameButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        BackButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        StarterDeckButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        StarterDeckButton.onClick.AddListener(ShowStarterDeck);
        ContinueButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        ContinueButton.onClick.AddListener(ContinueToScenario);

        // Prev and next wrap around: with 3 skins, prev from index 0 gives (0 - 1 + 3) % 3 = 2,
        // and next from 2 gives 0.
        m_PrevSkinButton.onClick.AddListener(() => { m_SkinIndex = Cycle(m_SkinIndex, -1, m_SkinIDList.Count); UpdateChosenLoadout(); });
        m_NextSkinButton.onClick.AddListener(() => { m_SkinIndex = Cycle(m_SkinIndex, 1, m_SkinIDList.Count); UpdateChosenLoadout(); });
        m_PrevDeckButton.onClick.AddListener(() => { m_DeckIndex = Cycle(m_DeckIndex, -1, m_DeckList.Count); UpdateChosenLoadout(); });
        m_NextDeckButton.onClick.AddListener(() => { m_DeckIndex = Cycle(m_DeckIndex, 1, m_DeckList.Count); UpdateChosenLoadout(); });
        m_PrevRelicButton.onClick.AddListener(() => { m_RelicIndex = Cycle(m_RelicIndex, -1, m_RelicList.Count); UpdateChosenLoadout(); });
        m_NextRelicButton.onClick.AddListener(() => { m_RelicIndex = Cycle(m_RelicIndex, 1, m_RelicList.Count); UpdateChosenLoadout(); });
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void InitCommander(List<TG_SO_CommanderData> commanderDataList)
    {
        // Copied so later changes to the caller's list can't shift the indices the button
        // callbacks capture.
        m_CommanderDataList = new List<TG_SO_CommanderData>(commanderDataList);

        // Grows the button pool to the commander count; buttons made by an earlier call are
        // reused.
        while (m_CommanderButtonList.Count < m_CommanderDataList.Count)
        {
            m_CommanderButtonList.Add(Instantiate(m_CommanderButtonPrefab, m_CommanderButtonHolder, false).GetComponent<TG_CommanderButton>());
        }

        int defaultIndex = -1;
        for (int i = 0; i < m_CommanderButtonList.Count; i++)
        {
            // Surplus buttons from a longer earlier list are hidden; SetCommanderButtonNavigation
            // skips them.
            if (i >= m_CommanderDataList.Count)
            {
                m_CommanderButtonList[i].gameObject.SetActive(false);
                continue;
            }

            // Copied into a local so each callback captures its own index rather than the shared
            // loop variable.
            int commanderIndex = i;
            TG_SO_CommanderData commanderData = m_CommanderDataList[i];
            List<string> skinIDs = m_CommanderSkinDatabase.GetAllSkinIDListForCommander(commanderData.commanderID);
            // The button shows the card icon of the commander's first skin, or no sprite when it
            // has none.
            Sprite buttonSprite = skinIDs.Count > 0 ? m_CommanderSkinDatabase.GetCardIconForSkin(commanderData.commanderID, skinIDs[0]) : null;
            bool isUnlocked = commanderData.IsUnlocked();

            m_CommanderButtonList[i].gameObject.SetActive(true);
            m_CommanderButtonList[i].Init(m_CommanderToggleGroup, () => OnCommanderToggled(commanderIndex), buttonSprite, commanderData.isPlayable, isUnlocked);

            // The default is the first playable, unlocked commander in list order.
            if (defaultIndex < 0 && commanderData.isPlayable && isUnlocked) defaultIndex = i;
        }

        // Reset so the check below can tell whether the toggle callback reached SelectCommander.
        m_ChosenCommanderIndex = -1;
        if (m_CommanderDataList.Count > 0)
        {
            // Falls back to the first commander when none can be started; it is still shown, with
            // its unmet requirements.
            int chosenIndex = defaultIndex >= 0 ? defaultIndex : 0;
            m_CommanderButtonList[chosenIndex].InvokeButtonFunctions();
            // Already on from an earlier visit: the toggle raised nothing
            if (m_ChosenCommanderIndex != chosenIndex) SelectCommander(chosenIndex);
        }
    }

    /// <summary>
    /// Toggle callback. It also ignores a repeat of the current commander, so that commander's
    /// skin, deck and relic choices aren't reset to index 0.
    /// </summary>
    private void OnCommanderToggled(int commanderIndex)
    {
        // The toggle group also reports the toggle it switches off
        if (!m_CommanderButtonList[commanderIndex].Togggle.isOn || commanderIndex == m_ChosenCommanderIndex) return;
        SelectCommander(commanderIndex);
    }

    /// <summary>
    /// Rebuilds everything that depends on the commander: level, option lists, texts and start
    /// buttons, and then the loadout view.
    /// </summary>
    private void SelectCommander(int commanderIndex)
    {
        m_ChosenCommanderIndex = commanderIndex;
        ChosenCommanderData = m_CommanderDataList[commanderIndex];
        string commanderID = ChosenCommanderData.commanderID;

        // The commander manager looks up the exp stored for this id and turns it into a level.
        currentCommanderLevel = m_CommanderManager.GetCommanderLevel(m_CommanderManager.GetCommanderExps(commanderID));

        // Skins have no level gate, unlike decks and relics.
        m_SkinIDList = m_CommanderSkinDatabase.GetAllSkinIDListForCommander(commanderID);

        m_DeckList.Clear();
        foreach (TG_SO_CommanderData.CommanderDeck commanderDeck in ChosenCommanderData.GetCommanderDeckList())
        {
            // Decks unlock by level: at current level 2, entries with levels 0 to 2 are kept in
            // list order, and entries with a null deck are dropped.
            if (commanderDeck.level <= currentCommanderLevel && commanderDeck.deck != null) m_DeckList.Add(commanderDeck.deck);
        }

        m_RelicList.Clear();
        foreach (TG_SO_CommanderData.CommanderRelic commanderRelic in ChosenCommanderData.GetCommanderRelicList())
        {
            // Relics use the same level gate and null check as decks.
            if (commanderRelic.level <= currentCommanderLevel && commanderRelic.relicData != null) m_RelicList.Add(commanderRelic.relicData);
        }

        // Each newly chosen commander starts on its first skin, deck and relic.
        m_SkinIndex = 0;
        m_DeckIndex = 0;
        m_RelicIndex = 0;

        m_CommanderNameText.text = TG_Localizer.GetCommanderName(commanderID);
        m_CommanderDescText.text = TG_Localizer.GetCommanderDesc(commanderID);
        // The stored level is zero-based, so level 0 is shown as 1.
        m_CommanderLevelText.text = (currentCommanderLevel + 1).ToString();

        // A locked or unplayable commander can still be browsed; only starting, continuing and the
        // deck preview are blocked.
        bool canStart = ChosenCommanderData.isPlayable && ChosenCommanderData.IsUnlocked();
        m_UnlockRequirementText.gameObject.SetActive(!canStart);
        // The text is set even while hidden; it is empty when every requirement passes.
        m_UnlockRequirementText.text = GetUnlockRequirementText(ChosenCommanderData);
        StartGameButton.gameObject.SetActive(canStart);
        ContinueButton.gameObject.SetActive(canStart);
        StarterDeckButton.interactable = canStart;

        UpdateChosenLoadout();
    }

    /// <summary>
    /// Joins the texts of the unmet requirements, one per line. A null list or null entries add
    /// nothing, so an empty string means all requirements are met.
    /// </summary>
    private string GetUnlockRequirementText(TG_SO_CommanderData commanderData)
    {
        List<string> requirementTexts = new List<string>();
        if (commanderData.unlockingRequirements != null)
        {
            foreach (TG_SO_GlobalDataRequirement requirement in commanderData.unlockingRequirements)
            {
                if (requirement != null && !requirement.CheckRequirement()) requirementTexts.Add(requirement.GetRequirementText());
            }
        }
        return string.Join("\n", requirementTexts);
    }

    /// <summary>
    /// Reads the three indices into the Chosen* properties and refreshes the view; prev/next
    /// buttons appear only when there are two or more options.
    /// </summary>
    private void UpdateChosenLoadout()
    {
        string commanderID = ChosenCommanderData.commanderID;

        // With no skins the id is empty, and the portrait lookup receives that empty id.
        ChosenSkinID = m_SkinIDList.Count > 0 ? m_SkinIDList[m_SkinIndex] : "";
        m_CommanderPortraitImage.sprite = m_CommanderSkinDatabase.GetStaticSpriteForSkin(commanderID, ChosenSkinID);
        m_PrevSkinButton.gameObject.SetActive(m_SkinIDList.Count > 1);
        m_NextSkinButton.gameObject.SetActive(m_SkinIDList.Count > 1);

        ChosenDeckData = m_DeckList.Count > 0 ? m_DeckList[m_DeckIndex] : null;
        // Deck names are localized under the Commander Info category.
        m_DeckNameText.text = ChosenDeckData != null ? TG_Localizer.GetTranslation("Commander Info/" + ChosenDeckData.deckLocID) : "";
        m_PrevDeckButton.gameObject.SetActive(m_DeckList.Count > 1);
        m_NextDeckButton.gameObject.SetActive(m_DeckList.Count > 1);

        ChosenRelicData = m_RelicList.Count > 0 ? m_RelicList[m_RelicIndex] : null;
        m_RelicIconImage.sprite = ChosenRelicData != null ? ChosenRelicData.RelicIcon : null;
        m_RelicNameText.text = ChosenRelicData != null ? TG_Localizer.GetRelicName(ChosenRelicData.RelicID) : "";
        m_PrevRelicButton.gameObject.SetActive(m_RelicList.Count > 1);
        m_NextRelicButton.gameObject.SetActive(m_RelicList.Count > 1);
    }

    /// <summary>
    /// Steps the index once in either direction. Adding count keeps the sum non-negative before the
    /// modulo, so step -1 from 0 with count 4 gives 3. A count of 0 returns 0.
    /// </summary>
    private int Cycle(int index, int direction, int count)
    {
        if (count <= 0) return 0;
        return (index + direction + count) % count;
    }

    /// <summary>
    /// From the commander list to the scenario / deck column
    /// </summary>
    private void ContinueToScenario()
    {
        // Does nothing when there is no controller input manager.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.SELECT_SCENARIO);
            // Focus moves to the starter deck button only for a joystick; other input keeps its
            // selection.
            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                StarterDeckButton.Select();
            }
        }
    }

    /// <summary>
    /// Shows the chosen starter deck and relic in the inventory (closed again by TG_MainMenu.HideInventory)
    /// </summary>
    private void ShowStarterDeck()
    {
        // Nothing to preview when no deck is unlocked.
        if (ChosenDeckData == null) return;

        // The inventory UI comes from the main menu singleton, so this preview works only while
        // that menu exists.
        TG_PlayerInventoryUI playerInventoryUI = MyTools_GenericSingleton<TG_MainMenu>.Instance.playerInventoryUI;
        playerInventoryUI.ShowInventoryUI();
        // A copy of the deck's card list is passed, so the inventory can't change the deck asset's
        // own list.
        playerInventoryUI.AssignDeck(new List<TG_SO_CardData>(ChosenDeckData.CardDataList));

        // Holds the chosen relic, or stays empty when none is unlocked.
        List<TG_SO_RelicData> starterRelics = new List<TG_SO_RelicData>();
        if (ChosenRelicData != null) starterRelics.Add(ChosenRelicData);
        playerInventoryUI.AssignRelic(starterRelics);

        playerInventoryUI.StartPreviewDeck();
    }

    /// <summary>
    /// Links the visible commander toggles left to right with explicit navigation, leaving the ends
    /// without a neighbour, and sends down to the continue button. Call it after InitCommander so
    /// hidden buttons are left out.
    /// </summary>
    public void SetCommanderButtonNavigation()
    {
        List<TG_CommanderButton> activeButtons = new List<TG_CommanderButton>();
        foreach (TG_CommanderButton commanderButton in m_CommanderButtonList)
        {
            if (commanderButton.gameObject.activeSelf) activeButtons.Add(commanderButton);
        }

        for (int i = 0; i < activeButtons.Count; i++)
        {
            Navigation nav = new Navigation();
            nav.mode = Navigation.Mode.Explicit;
            if (i > 0) nav.selectOnLeft = activeButtons[i - 1].Togggle;
            if (i < activeButtons.Count - 1) nav.selectOnRight = activeButtons[i + 1].Togggle;
            nav.selectOnDown = ContinueButton;
            activeButtons[i].Togggle.navigation = nav;
        }
    }

    public void SelectCommanderDefault()
    {
        // Focuses the chosen commander's toggle, or the first button before any choice is made.
        int index = m_ChosenCommanderIndex >= 0 ? m_ChosenCommanderIndex : 0;
        // Guards against an empty button list when InitCommander has not built any buttons.
        if (index < m_CommanderButtonList.Count)
        {
            m_CommanderButtonList[index].Togggle.Select();
        }
    }
}
