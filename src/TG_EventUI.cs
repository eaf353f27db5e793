/*
 * Drives the event screen for one map node: it shows an event's title, story, image and portrait,
 * builds one button per choice, and shows continue, battle or shop buttons depending on what the
 * event holds. StartEvent is the entry point. It clears the previous screen, fills text and art,
 * builds choices, then (outside editor mode) runs the event's command tags to grant or upgrade
 * rewards. Clicking a choice advances the map node's seed, records the choice index and starts the
 * outcome event through StartEventByID, so events chain by repeated StartEvent calls. Language
 * changes rebuild the texts and choices through the settings callback while the object is enabled.
 * Gamepad selection is re-applied after each rebuild.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class TG_EventUI : MonoBehaviour
{
    /// <summary>
    /// Shared inspector label width for the database fields below, so they all line up in the Odin
    /// box group.
    /// </summary>
    public const int scriptableObjectsLabelWidth = 100;

    [Header("Spine Animations")]
    [SerializeField] private int m_RenderTextureDepth = 16;

    /// <summary>
    /// Looks up event sprites, static portrait sprites and animated-portrait skeleton data by their
    /// string IDs.
    /// </summary>
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_ImageDatabase imageDatabase;

    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_CommanderDatabase commanderDatabase;
    /// <summary>
    /// Supplies the player's commander portrait, static or animated, when an event's portrait ID
    /// equals currentCommanderSprite.
    /// </summary>
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_CommanderSkinDatabase commanderSkinDatabase;

    /// <summary>
    /// Resolves the outcome event ID stored in a choice's click action into the event that
    /// StartEventByID then shows.
    /// </summary>
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_EventDatabase eventDatabase;

    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_SquadDatabase squadDatabase;
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_RelicDatabase relicDatabase;
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_SpellDatabase spellDatabase;
    [BoxGroup("Database Scriptable Objects")]
    [VerticalGroup("Database Scriptable Objects/Split")]
    [LabelWidth(scriptableObjectsLabelWidth)]
    [SerializeField] private TG_SO_UtilityCardDatabase utilityCardDatabase;
    /// <summary>
    /// Builds each choice's display text and attached card or relic, and decides whether a choice's
    /// requirement tags are met. It is initialised in Start with the editor flag.
    /// </summary>
    [SerializeField]
    private TG_EventTagManager eventTagManager;


    /// <summary>
    /// Source of the current language code and name, and of the language-change callback that
    /// OnEnable subscribes to.
    /// </summary>
    [Header("Setting Ref")]
    public TG_SO_Settings SO_Settings;

    [Header("Event Image")]
    public GameObject eventImageFrame;
    public Image eventImage;

    [Header("Character Portrait")]
    public Image m_CharacterPortrait;
    public RawImage m_CharacterPortraitAnim;
    /// <summary>
    /// Its camera renders the Spine skeleton into m_RenderTexture, which m_CharacterPortraitAnim
    /// displays.
    /// </summary>
    [SerializeField] private TG_SpineViewer m_SpineViewer;
    /// <summary>
    /// Rebuilt by InitSpineViewer at the portrait's current size; any previous texture is released
    /// first.
    /// </summary>
    RenderTexture m_RenderTexture;
    /// <summary>
    /// Reset by ShowUI, so the first animated portrait after each show rebuilds the render texture;
    /// set once InitSpineViewer completes.
    /// </summary>
    bool spineIsInitialized;

    [Header("Event Story")]
    public Text titleText;
    public Text storyText;
    public RectTransform buttonGroupContainer;
    /// <summary>
    /// Buttons built by AddChoices for the current event, in choice order. Navigation and gamepad
    /// selection index into this list, and ClearChoiceButtons destroys and empties it.
    /// </summary>
    public List<TG_EventChoiceButton> choiceButtonList = new List<TG_EventChoiceButton>();

    public GameObject choiceButtonPrefab;


    public Button defaultContinueButton;
    public Button battleButton;
    public Button shopButton;

    public TG_SO_RelicPersistents m_PlayerRelicPersistents;



    /// <summary>
    /// Set by DelegateActions and invoked with null checks, so an unset callback is simply skipped.
    /// </summary>
    public Action _OnContinueAction;
    public Action _OnShopAction;
    public Action<TG_Event.Battle> _OnBattleAction;

    [SerializeField]
    private TG_Event m_CurrentEvent;

    /// <summary>
    /// Holds the current event ID from StartEvent until OnContinue empties it.
    /// </summary>
    public string currentPassageName;

    public TG_Event CurrentEvent
    {
        get { return m_CurrentEvent; }
        set { m_CurrentEvent = value; }
    }
    /// <summary>
    /// Set by Init. When true, save-data and world-map lookups are replaced by a fixed commander ID
    /// and Unity random seeds, and command tags and reward UI are skipped.
    /// </summary>
    private bool _isEditor;

    /// <summary>
    /// Portrait ID meaning "use the player's own commander skin" instead of an image-database
    /// portrait.
    /// </summary>
    private const string currentCommanderSprite = "special_current_commander";

    /// <summary>
    /// Written by a choice button's click action just before the outcome event starts. Inside
    /// StartEvent, the parameter of the same name shadows this field.
    /// </summary>
    [SerializeField]
    private int lastChosenChoiceIndex;

    /// <summary>
    /// Adds the button-click sound to continue and shop. eventTagManager receives _isEditor here,
    /// so it sees the flag only if Init ran before this Start.
    /// </summary>
    private void Start()
    {
        defaultContinueButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        shopButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);

        eventTagManager.Init(_isEditor);
    }

    /// <summary>
    /// Each enable subscribes the three refreshers and each disable removes them, so re-showing the
    /// UI never stacks duplicate handlers. While the object is hidden, language changes are not
    /// applied.
    /// </summary>
    private void OnEnable()
    {
        SO_Settings.m_ChangeLanguageCallback += UpdateTitleText;
        SO_Settings.m_ChangeLanguageCallback += UpdateStoryText;
        SO_Settings.m_ChangeLanguageCallback += UpdateChoices;
    }

    private void OnDisable()
    {
        SO_Settings.m_ChangeLanguageCallback -= UpdateTitleText;
        SO_Settings.m_ChangeLanguageCallback -= UpdateStoryText;
        SO_Settings.m_ChangeLanguageCallback -= UpdateChoices;
    }

    /// <summary>
    /// Must run before the UI is used: it sets the editor flag and wires continue and shop to their
    /// callbacks. Listeners are added, not replaced, so each call adds another pair.
    /// </summary>
    public void Init(bool isEditor)
    {
        _isEditor = isEditor;
        defaultContinueButton.onClick.AddListener(OnContinue);
        shopButton.onClick.AddListener(OnShop);

    }

    /// <summary>
    /// Replaces all three callbacks outright; the previous ones are dropped, not combined.
    /// </summary>
    public void DelegateActions(Action onContinueAction, Action onShopAction, Action<TG_Event.Battle> onBattleAction)
    {
        _OnContinueAction = onContinueAction;
        _OnShopAction = onShopAction;
        _OnBattleAction = onBattleAction;
    }

    /// <summary>
    /// Disabling the button before invoking the callback means a second click cannot fire it again.
    /// The button only becomes clickable again when Clear or a shop event re-enables it.
    /// </summary>
    public void OnContinue()
    {
        if (currentPassageName != "")
        {

            currentPassageName = "";
        }
        defaultContinueButton.interactable = false;
        _OnContinueAction?.Invoke();
    }

    private void OnShop()
    {
        _OnShopAction?.Invoke();
    }

    private void OnNormalBattle(TG_Event.Battle battle)
    {
        _OnBattleAction?.Invoke(battle);
    }

    /// <summary>
    /// In editor mode there is no save data, so a fixed commander ID is returned for portrait
    /// lookups.
    /// </summary>
    public string GetCommanderID()
    {
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CommanderID;
        }
        else
        {
            return "commander_knight";
        }


    }

    /// <summary>
    /// Activation also triggers OnEnable. Clearing spineIsInitialized forces the next animated
    /// portrait to rebuild its render texture at the portrait's current size.
    /// </summary>
    public void ShowUI()
    {
        this.gameObject.SetActive(true);
        spineIsInitialized = false;
    }

    /// <summary>
    /// Deactivating triggers OnDisable, which drops the language callbacks; the Spine viewer is
    /// then disabled as well.
    /// </summary>
    public void HideUI()
    {
        this.gameObject.SetActive(false);
        m_SpineViewer.Disable();
    }


    /// <summary>
    /// Swaps the skeleton first, then either re-enables the viewer directly or, on first use since
    /// ShowUI, starts the coroutine that builds the render texture and enables it. StartCoroutine
    /// needs this GameObject to be active, which ShowUI ensures.
    /// </summary>
    public void ChangeAnimatedPortrait(SkeletonDataAsset skeletonDataAsset)
    {
        m_SpineViewer.ChangeSkeletonDataAsset(skeletonDataAsset);

        if (spineIsInitialized)
        {
            m_SpineViewer.Enable();
        }
        else
        {
            StartCoroutine(InitSpineViewer());
        }

    }

    /// <summary>
    /// Runs at most once per ShowUI via ChangeAnimatedPortrait and sets spineIsInitialized when
    /// done.
    /// </summary>
    public IEnumerator InitSpineViewer()
    {
        // Waits until the frame has been laid out and rendered, so the RawImage rect reports its
        // final size before the texture is sized from it.
        yield return new WaitForEndOfFrame();

        // Frees the GPU memory of the texture from a previous show before replacing it.
        if (m_RenderTexture != null)
        {
            m_RenderTexture.Release();
        }
        // The rect size is a float and the cast truncates it: a rect of 255.7 by 300.2 gives a 255
        // by 300 texture.
        m_RenderTexture = new RenderTexture((int)m_CharacterPortraitAnim.rectTransform.rect.width, (int)m_CharacterPortraitAnim.rectTransform.rect.height, m_RenderTextureDepth, RenderTextureFormat.ARGB32);
        m_RenderTexture.filterMode = FilterMode.Point;
        m_RenderTexture.Create();

        m_CharacterPortraitAnim.texture = m_RenderTexture;
        // From here on the Spine camera draws into the texture that the RawImage shows.
        m_SpineViewer.Camera.targetTexture = m_RenderTexture;

        m_SpineViewer.Enable();

        spineIsInitialized = true;
    }

    #region Event Logic

    /// <summary>
    /// In play, the seed comes from the current map node's data, so the same node and offsets give
    /// repeatable results. The offsets are passed through unchanged.
    /// </summary>
    public int GetRandomSeed(int indexOffset, int seedOffset)
    {
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.ReturnRandomSeed(indexOffset, seedOffset);
        }
        else
        {
            // Editor mode has no world map; Random.Range with int bounds excludes the top, giving
            // 0 to 9999.
            return Random.Range(0, 10000);
        }
    }

    /// <summary>
    /// Advances the node's seed after a choice is taken, so the next event's rolls differ; editor
    /// mode does nothing.
    /// </summary>
    public void MoveSeed()
    {
        if (!_isEditor)
        {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.MoveSeed();
        }


    }


    /// <summary>
    /// The order matters: Clear resets the buttons first, then each of choices, battle and shop
    /// overrides them in turn. With both a battle and a shop, the shop step runs last, so the
    /// battle button ends up hidden and continue is shown. Here lastChosenChoiceIndex is the
    /// parameter, used as the random seed offset for command tags.
    /// </summary>
    public void StartEvent(TG_Event currentEvent, int lastChosenChoiceIndex = 0)
    {
        CurrentEvent = currentEvent;

        currentPassageName = currentEvent.event_id;

        // Clear re-activates and enables continue and hides battle and shop. An event with nothing
        // else therefore leaves only continue showing.
        Clear();

        UpdateTitleText();
        UpdateStoryText();

        // An empty image ID, or an ID the database cannot resolve to a sprite, hides the whole
        // image frame.
        if (currentEvent.eventImageString != "")
        {
            eventImage.sprite = imageDatabase.GetEventSpriteByID(currentEvent.eventImageString);
            if (eventImage.sprite != null)
            {
                eventImageFrame.gameObject.SetActive(true);
            }
            else
            {
                eventImageFrame.gameObject.SetActive(false);
            }

        }
        else
        {
            eventImageFrame.gameObject.SetActive(false);
        }

        // Only one of the static and animated portrait objects is active at a time; a null
        // portrait hides both.
        if (currentEvent.eventPortrait != null)
        {
            if (currentEvent.eventPortrait.portraitType == TG_Event.PortraitType.STATIC)
            {
                m_CharacterPortrait.gameObject.SetActive(true);
                m_CharacterPortraitAnim.gameObject.SetActive(false);
                if (currentEvent.eventPortrait.portraitID == currentCommanderSprite)
                {

                    m_CharacterPortrait.sprite = commanderSkinDatabase.GetStaticSpriteForSkin(GetCommanderID(), MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetCommanderSkinID());

                }
                else
                {
                    m_CharacterPortrait.sprite = imageDatabase.GetPortraitSpriteByID(currentEvent.eventPortrait.portraitID);
                    if (m_CharacterPortrait.sprite == null)
                    {
                        m_CharacterPortrait.gameObject.SetActive(false);
                    }
                }

                // Resizes the Image to the sprite's pixel size, so portraits keep their own
                // dimensions.
                m_CharacterPortrait.SetNativeSize();
            }
            else
            {
                m_CharacterPortrait.gameObject.SetActive(false);
                m_CharacterPortraitAnim.gameObject.SetActive(true);

                // The animated commander portrait uses the skeleton data of the player's saved
                // commander skin.
                if (currentEvent.eventPortrait.portraitID == currentCommanderSprite)
                {
                    ChangeAnimatedPortrait(commanderSkinDatabase.GetSkeletonDataAssetForSkin(GetCommanderID(), MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetCommanderSkinID()));

                }
                else
                {
                    ChangeAnimatedPortrait(imageDatabase.GetSkeletonDataByID(currentEvent.eventPortrait.portraitID));
                }

            }
        }
        else
        {
            m_CharacterPortrait.gameObject.SetActive(false);
            m_CharacterPortraitAnim.gameObject.SetActive(false);
        }

        // Stays true only for an event with no choices, battle or shop. Only then does the reward
        // UI get the save-after-passing-node callback.
        bool passEvent = true;

        if (currentEvent.eventChoices.Count > 0)
        {
            passEvent = false;
            AddChoices(currentEvent.eventChoices);
            defaultContinueButton.gameObject.SetActive(false);
        }

        // Choices and a battle together leave both visible, while continue stays hidden.
        if (currentEvent.battle != null)
        {
            passEvent = false;
            battleButton.gameObject.SetActive(true);
            shopButton.gameObject.SetActive(false);
            defaultContinueButton.gameObject.SetActive(false);
            // The battle button is reused across events, so earlier events' listeners are removed
            // first; otherwise one click would start every previous battle too.
            battleButton.onClick.RemoveAllListeners();

            battleButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
            battleButton.onClick.AddListener(() => OnNormalBattle(currentEvent.battle));
        }

        // Continue is shown next to the shop so the player can leave. Its click handler was wired
        // in Init, so no listeners are touched here.
        if (currentEvent.shop != null)
        {
            passEvent = false;
            battleButton.gameObject.SetActive(false);
            shopButton.gameObject.SetActive(true);

            defaultContinueButton.gameObject.SetActive(true);
            defaultContinueButton.interactable = true;

            // With a gamepad, the continue button gets focus so the player can move on without a
            // pointer.
            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null && MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                defaultContinueButton.Select();
            }
        }

        // Reward UI is reset before commands run, so only this event's command rewards feed
        // CheckRewardUI.
        if (!_isEditor)
        {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.ResetRewardUI();

            // The chosen choice's index becomes the seed offset: picking the third choice (index
            // 2) makes the outcome event's random rewards use offset 2.
            CheckCommandTag(currentEvent.eventCommands, lastChosenChoiceIndex);
            if (passEvent)
            {
                MyTools_GenericSingleton<TG_WorldMap>.Instance.CheckRewardUI(MyTools_GenericSingleton<TG_WorldMap>.Instance.SaveGameAfterPassingNode);
            }
            else
            {
                MyTools_GenericSingleton<TG_WorldMap>.Instance.CheckRewardUI(null);
            }
        }



        // Runs after every button has its final visibility, so gamepad focus lands on the
        // highest-priority usable button.
        ControllerCheck();
    }

    /// <summary>
    /// The ID must resolve to an event, since StartEvent reads the event's fields without a null
    /// check.
    /// </summary>
    public void StartEventByID(string eventID, int lastChosenChoiceIndex = 0)
    {
        TG_Event findEvent = eventDatabase.GetEventWithIDFromPool_All(eventID);
        StartEvent(findEvent, lastChosenChoiceIndex);
    }

    public void HideAllControlButtons()
    {
        battleButton.gameObject.SetActive(false);
        shopButton.gameObject.SetActive(false);
        defaultContinueButton.gameObject.SetActive(false);
    }


    /// <summary>
    /// The null check covers a language-change callback that fires before any event has started.
    /// </summary>
    private void UpdateTitleText()
    {
        if (CurrentEvent != null)
        {
            titleText.text = CurrentEvent.title.GetContent(SO_Settings.m_CurrentLanguage._LangCode);
        }
    }

    private void UpdateStoryText()
    {
        if (CurrentEvent != null)
        {
            storyText.text = CurrentEvent.dialog.GetContent(SO_Settings.m_CurrentLanguage._LangCode);
        }
    }

    /// <summary>
    /// Language changes rebuild the choices from scratch, because choice text is produced by the
    /// tag manager per language, not stored on the buttons.
    /// </summary>
    private void UpdateChoices()
    {
        if (CurrentEvent != null)
        {
            ClearChoiceButtons();
            AddChoices(CurrentEvent.eventChoices);
        }
    }


    /// <summary>
    /// Sums chances per command tag. Every entry whose tag matches gets commandChance added, and a
    /// new entry is appended only when none matches. Example: with [("A",3)], adding ("A",2) gives
    /// [("A",5)]; then adding ("B",4) appends ("B",4).
    /// </summary>
    public void AddCommandChanceToList(string command, int commandChance, List<TempCommandChance> tempCommandChanceList)
    {
        bool found = false;
        foreach (TempCommandChance TT in tempCommandChanceList)
        {
            if (TT._commandTag == command)
            {
                TT._number += commandChance;
                found = true;
            }
        }
        if (!found)
        {
            TempCommandChance TT = new TempCommandChance();
            TT._commandTag = command;
            TT._number = commandChance;
            tempCommandChanceList.Add(TT);
        }

    }

    /// <summary>
    /// Builds one button per choice, in list order, under buttonGroupContainer. Locked choices
    /// still appear but stay non-interactable. The outcome of each unlocked choice is decided now,
    /// from the node seed, not at click time. After all buttons exist, navigation is linked and
    /// gamepad focus is set.
    /// </summary>
    public void AddChoices(List<TG_Event.EventChoice> eventChoices)
    {
        for (int i = 0; i < eventChoices.Count; i++)
        {
            // instantiate choice button

            TG_EventChoiceButton choiceButton = Instantiate(choiceButtonPrefab, buttonGroupContainer).GetComponent<TG_EventChoiceButton>();

            choiceButton.eventChoice = eventChoices[i];

            string choiceText = eventChoices[i].choiceDialog.GetContent(SO_Settings.m_CurrentLanguage._LangCode);

            // The tag manager receives the localized text, the choice, a seed and the choice
            // index. It returns the final button text and any attached card or relic data used for
            // tooltips below.
            TG_EventTagManager.ChoiceContent choiceContent = eventTagManager.GetChoiceContent(choiceText, eventChoices[i], GetRandomSeed(1, i), i, SO_Settings.m_CurrentLanguage._LangName);

            choiceButton.buttonText.text = choiceContent.choiceTextString;

            choiceButtonList.Add(choiceButton);

            // Choices whose requirement tags fail get no click or tooltip actions at all.
            if (eventTagManager.CheckRequirementTag(eventChoices[i].requirementTags))
            {
                // Seed offsets (1, i) give each choice its own repeatable roll, so the picked
                // outcome ID stays the same across rebuilds while the node seed is unchanged.
                int randomSeed = GetRandomSeed(1, i);

                string outcomeEventID = eventChoices[i].GetRandomOutcomeEventID(randomSeed);

                // A C# for loop shares one i for all iterations. Without this copy, every click
                // lambda would see i's final value, which equals eventChoices.Count.
                int chosenChoiceIndex = i;
                // The click advances the seed before the outcome event starts, and records the
                // index that StartEventByID passes on as the command seed offset.
                choiceButton._mouseClickAction = () => { MoveSeed(); lastChosenChoiceIndex = chosenChoiceIndex; StartEventByID(outcomeEventID, chosenChoiceIndex); };
                choiceButton.button.interactable = true;

                // Card data takes priority; relic tooltips are only set up when no card is
                // attached.
                if (choiceContent.cardData != null)
                {
                    // GetType is compared exactly, so only these three concrete types get a
                    // tooltip. A subclass of one of them would match none of the checks.
                    if (choiceContent.cardData.GetType() == typeof(TG_SO_SquadData))
                    {
                        TG_SO_SquadData squadData = (TG_SO_SquadData)choiceContent.cardData;
                        choiceButton._mouseEnterAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData, true, true, false); };
                    }
                    if (choiceContent.cardData.GetType() == typeof(TG_SO_SpellData))
                    {
                        TG_SO_SpellData spellData = (TG_SO_SpellData)choiceContent.cardData;
                        choiceButton._mouseEnterAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData, true, true, false); };
                    }
                    if (choiceContent.cardData.GetType() == typeof(TG_SO_UtilityCardData))
                    {
                        TG_SO_UtilityCardData utilityData = (TG_SO_UtilityCardData)choiceContent.cardData;
                        choiceButton._mouseEnterAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipUtility(utilityData, true, true, false); };
                    }

                    choiceButton._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
                    // Appended with +=, so the tooltip is hidden after the main click action has
                    // already started the outcome event.
                    choiceButton._mouseClickAction += () => MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                } //if we have attached relic
                else if (choiceContent.relicData != null)
                {
                    // Both relic branches set the same enter, click and exit actions.
                    if (choiceContent.relicData.Pool_Type == PoolTypes.FILLER)
                    {
                        choiceButton._mouseEnterAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipRelic(choiceContent.relicData, true); };
                        choiceButton._mouseClickAction += () => MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                        choiceButton._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
                    }
                    else
                    {
                        choiceButton._mouseEnterAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipRelic(choiceContent.relicData, true); };
                        choiceButton._mouseClickAction += () => MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
                        choiceButton._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
                    }
                }

            }
            else
            {
                // Disabled buttons are skipped by SetChoicesNavigation and ControllerCheck.
                choiceButton.button.interactable = false;
            }
        }
        // Navigation and gamepad focus must come after every button is in choiceButtonList and has
        // its final interactable state.
        SetChoicesNavigation();
        ControllerCheck();
    }

    /// <summary>
    /// Links each interactable choice to the nearest interactable choice above and below, skipping
    /// locked ones. Example: with [A on, B off, C on], A gets down = C, C gets up = A, and B keeps
    /// its default navigation. Left and right stay unset, and the ends have no wrap-around.
    /// </summary>
    public void SetChoicesNavigation()
    {
        int choicesCount = choiceButtonList.Count;
        for (int i = 0; i < choicesCount; i++)
        {
            //start with top choice button and assign navigation in sequence because our navigation is automode
            TG_EventChoiceButton currentTopChoiceButton = choiceButtonList[i];
            // Locked buttons are not reassigned; they keep whatever navigation the prefab gave
            // them.
            if (currentTopChoiceButton.button.interactable)
            {
                //check for previous/upper button to see if it's interactable
                int previousSiblingIndex = i - 1;
                // Steps upward past locked buttons. Ending at -1 means none above is usable, and
                // selectOnUp is then left unset.
                if (previousSiblingIndex >= 0)
                {
                    //if previous button not interactable, look for the next button in the that is interactable in next loop
                    while (!choiceButtonList[previousSiblingIndex].button.interactable)
                    {
                        previousSiblingIndex--;
                        if (previousSiblingIndex < 0)
                        {
                            break;
                        }
                    }
                }

                //check for next/lower button to see if it's interactable
                int nextSiblingIndex = i + 1;
                // The same search downward; ending at choicesCount means nothing below is usable.
                if (nextSiblingIndex < choicesCount)
                {
                    //if next button not interactable, look for the next button in the that is interactable in next loop
                    while (!choiceButtonList[nextSiblingIndex].button.interactable)
                    {
                        nextSiblingIndex++;
                        if (nextSiblingIndex >= choicesCount)
                        {
                            break;
                        }
                    }
                }

                // A fresh Navigation starts with all four targets null, so any direction not set
                // below goes nowhere.
                Navigation customButtonNav = new Navigation();
                //manually set navigation should be easier than finding
                customButtonNav.mode = Navigation.Mode.Explicit;

                if (previousSiblingIndex >= 0)
                {
                    customButtonNav.selectOnUp = choiceButtonList[previousSiblingIndex].button;
                }

                if (nextSiblingIndex < choicesCount)
                {
                    customButtonNav.selectOnDown = choiceButtonList[nextSiblingIndex].button;
                }


                currentTopChoiceButton.button.navigation = customButtonNav;
            }



        }
    }



    /// <summary>
    /// Runs each command in list order. A command is an underscore-separated string: token 1 names
    /// the category, token 2 the mode, and later tokens carry numbers or IDs. Prefixes other than
    /// GET_, GETFORCED_ and UPGRADE_ are ignored. Every GET command needs at least three tokens, or
    /// indexing parsing[2] throws IndexOutOfRangeException. Numeric tokens go through
    /// Convert.ToInt32, which throws FormatException on non-numeric text.
    /// </summary>
    public void CheckCommandTag(List<string> commandTags, int randomSeedOffset)
    {

        foreach (string currentArg in commandTags)
        {


            // The prefix match is case-sensitive, while the later tokens are compared
            // case-insensitively. GETFORCED_ does not match GET_, because its fourth character is
            // F, so the two forms are told apart by the second check below.
            if (currentArg.StartsWith("GET_") || currentArg.StartsWith("GETFORCED_"))//Adding a reward
            {
                bool isForceToShop = false;
                if (currentArg.StartsWith("GETFORCED_"))
                {
                    isForceToShop = true;
                }
                // Example: "GET_Squad_Random_Tier_2" splits into [GET, Squad, Random, Tier, 2].
                string[] parsing = currentArg.Split('_');



                // For squads the modes are mutually exclusive else-ifs: Random or RandomShown
                // (both handled the same), Preset, or Draft.
                if (parsing[1].Equals("Squad", StringComparison.OrdinalIgnoreCase))
                {
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase) || parsing[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                    {
                        // With more than three tokens, token 3 must start with "Tier"
                        // (case-sensitive) and token 4 gives the tier. In the example above this
                        // calls with tier 2 and false. A fourth token not starting with Tier
                        // grants nothing.
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomSquadByTier(false, tierToAdd, isForceToShop, randomSeedOffset);
                            }
                        }
                        else
                        {
                            // Exactly three tokens means no tier filter: true with tier 0.
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomSquadByTier(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }
                    else if (parsing[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                    {
                        // Rejoins every token after Preset with underscores, so IDs that contain
                        // underscores survive the split. Example: "GET_Squad_Preset_a_b_c" gives
                        // "a_b_c". With no tokens after Preset, the key is empty.
                        string searchKey = "";
                        for (int j = 3; j < parsing.Length; j++)
                        {
                            searchKey += parsing[j];
                            if (j != parsing.Length - 1)
                                searchKey = searchKey + "_";
                        }

                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AcquireSquadById(searchKey, isForceToShop);
                    }
                    else if (parsing[2].Equals("Draft", StringComparison.OrdinalIgnoreCase))
                    {
                        // Draft parses its tier exactly like Random, but calls the draft method
                        // instead.
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.DraftRandomSquad(false, tierToAdd, isForceToShop, randomSeedOffset);

                            }
                        }
                        else
                        {
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.DraftRandomSquad(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }


                }
                else if (parsing[1].Equals("Spell", StringComparison.OrdinalIgnoreCase))
                {
                    // Spell and utility modes are separate ifs rather than else-ifs. Since the
                    // mode strings differ, at most one of them still matches.
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase) || parsing[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                    {
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomSpellByTier(false, tierToAdd, isForceToShop, randomSeedOffset);
                            }
                        }
                        else
                        {
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomSpellByTier(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }

                    if (parsing[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                    {
                        //this will be read the second element after "preset" in event file
                        string searchKey = "";

                        for (int j = 3; j < parsing.Length; j++)
                        {
                            searchKey += parsing[j];
                            if (j != parsing.Length - 1)
                                searchKey = searchKey + "_";
                        }


                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AcquireSpellById(searchKey, isForceToShop);

                    }
                    if (parsing[2].Equals("Draft", StringComparison.OrdinalIgnoreCase))
                    {
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.DraftRandomSpell(false, tierToAdd, isForceToShop, randomSeedOffset);

                            }
                        }
                        else
                        {
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.DraftRandomSpell(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }
                }
                else if (parsing[1].Equals("Utility", StringComparison.OrdinalIgnoreCase))
                {
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase) || parsing[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                    {
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomUtilityByCardTier(false, tierToAdd, isForceToShop, randomSeedOffset);
                            }
                        }
                        else
                        {
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomUtilityByCardTier(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }
                    if (parsing[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                    {
                        //this will be read the second element after "preset" in event file

                        string searchKey = "";

                        for (int j = 3; j < parsing.Length; j++)
                        {
                            searchKey += parsing[j];
                            if (j != parsing.Length - 1)
                                searchKey = searchKey + "_";
                        }


                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AcquireUtilityById(searchKey, isForceToShop);
                    }

                    if (parsing[2].Equals("Draft", StringComparison.OrdinalIgnoreCase))
                    {
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.DraftRandomUtility(false, tierToAdd, isForceToShop, randomSeedOffset);

                            }
                        }
                        else
                        {
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.DraftRandomUtility(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }
                }
                else if (parsing[1].Equals("Relic", StringComparison.OrdinalIgnoreCase))
                {
                    // Unlike squads, spells and utilities, the relic calls pass true even when a
                    // tier is given. Relics have no Draft mode.
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase) || parsing[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                    {
                        if (parsing.Length > 3)
                        {
                            if (parsing[3].StartsWith("Tier"))
                            {
                                int tierToAdd = Convert.ToInt32(parsing[4]);
                                MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomRelicByRelicTier(true, tierToAdd, isForceToShop, randomSeedOffset);
                            }
                        }
                        else
                        {
                            MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRandomRelicByRelicTier(true, 0, isForceToShop, randomSeedOffset);
                        }
                    }
                    else if (parsing[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                    {
                        //this will be read the second element after "preset" in event file
                        string searchKey = "";

                        for (int j = 3; j < parsing.Length; j++)
                        {
                            searchKey += parsing[j];
                            if (j != parsing.Length - 1)
                                searchKey = searchKey + "_";
                        }

                        // Preset relic IDs are rejoined the same way as squad presets.
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.GetRelicById(searchKey, isForceToShop);
                    }
                }
                else if (parsing[1].Equals("Souls", StringComparison.OrdinalIgnoreCase))
                {
                    // Flat takes one amount. RandomFlat takes two numbers plus the seed offset.
                    // Ratio and RandomRatio mirror those with the ratio methods. Souls are the
                    // only health-or-currency category that forwards isForceToShop.
                    if (parsing[2].Equals("Flat", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsFlat(Convert.ToInt32(parsing[3]), true, isForceToShop);
                    }

                    if (parsing[2].Equals("RandomFlat", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsFlatRandom(Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), true, isForceToShop, randomSeedOffset);
                    }

                    if (parsing[2].Equals("Ratio", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance. AddSoulsRatio(Convert.ToInt32(parsing[3]), isForceToShop);
                    }
                    if (parsing[2].Equals("RandomRatio", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsRatioRandom(Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), isForceToShop, randomSeedOffset);
                    }
                }
                else if (parsing[1].Equals("Health", StringComparison.OrdinalIgnoreCase))
                {
                    // Health commands ignore isForceToShop. The Current and Max variants pass
                    // false or true to the same ratio methods, and the random forms take two
                    // numbers and the seed offset.
                    if (parsing[2].Equals("Flat", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthFlat(Convert.ToInt32(parsing[3]));
                    }
                    if (parsing[2].Equals("RandomFlat", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthFlatRandom (Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), randomSeedOffset);
                    }
                    if (parsing[2].Equals("RatioCurrent", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthRatio(false, Convert.ToInt32(parsing[3]));

                    }
                    if (parsing[2].Equals("RatioMax", StringComparison.OrdinalIgnoreCase))
                    {
                       MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthRatio(true, Convert.ToInt32(parsing[3]));
                    }
                    if (parsing[2].Equals("RandomRatioCurrent", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthRatioRandom(false, Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), randomSeedOffset);

                    }
                    if (parsing[2].Equals("RandomRatioMax", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddHealthRatioRandom(true, Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), randomSeedOffset);
                    }
                }
                else if (parsing[1].Equals("MaxHealth", StringComparison.OrdinalIgnoreCase))
                {
                    // MaxHealth uses the same Flat, RandomFlat, Ratio and RandomRatio mode names
                    // as Souls, without the shop flag.
                    if (parsing[2].Equals("Flat", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddMaxHealthFlat(Convert.ToInt32(parsing[3]));
                    }

                    if (parsing[2].Equals("RandomFlat", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddMaxHealthFlatRandom(Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), randomSeedOffset);
                    }

                    if (parsing[2].Equals("Ratio", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddMaxHealthRatio(Convert.ToInt32(parsing[3]));
                    }
                    if (parsing[2].Equals("RandomRatio", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddMaxHealthRatioRandom(Convert.ToInt32(parsing[3]), Convert.ToInt32(parsing[4]), randomSeedOffset);
                    }
                }
            }

            // Upgrade commands are checked separately from GET ones; a command matches at most one
            // of the two prefixes.
            if (currentArg.StartsWith("UPGRADE_")) //Upgrade Card
            {
                string[] parsing = currentArg.Split('_');

                if (parsing[1].Equals("Squad", StringComparison.OrdinalIgnoreCase))
                {
                    // Random levels a card chosen with the event's seed offset. Choose hands the
                    // pick to the player through LevelUpChosenCard.
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpRandomCard(false, randomSeedOffset, TG_CardType.SQUAD);
                    }
                    else if (parsing[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpChosenCard(true, true, TG_CardType.SQUAD);
                    }
                }
                else if (parsing[1].Equals("Spell", StringComparison.OrdinalIgnoreCase))
                {
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpRandomCard(false, randomSeedOffset, TG_CardType.SPELL);
                    }
                    else if (parsing[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpChosenCard(true, true, TG_CardType.SPELL);
                    }
                }
                else if (parsing[1].Equals("Utility", StringComparison.OrdinalIgnoreCase))
                {
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpRandomCard(false, randomSeedOffset, TG_CardType.UTILITY);
                    }
                    else if (parsing[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpChosenCard(true, true, TG_CardType.UTILITY);
                    }
                }
                else if (parsing[1].Equals("Card", StringComparison.OrdinalIgnoreCase))
                {
                    // Card targets every card type through TG_CardType.ALL, using the same Random
                    // and Choose modes.
                    if (parsing[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpRandomCard(false, randomSeedOffset, TG_CardType.ALL);
                    }
                    else if (parsing[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                    {
                        MyTools_GenericSingleton<TG_WorldMap>.Instance.LevelUpChosenCard(true, true, TG_CardType.ALL);
                    }
                }
            }
        }


    }

    /// <summary>
    /// Resets everything StartEvent fills except the title, image and portrait, which StartEvent
    /// always overwrites or hides anyway.
    /// </summary>
    public void Clear()
    {
        storyText.text = "";

        ClearChoiceButtons();

        defaultContinueButton.gameObject.SetActive(true);
        defaultContinueButton.interactable = true;
        battleButton.gameObject.SetActive(false);
        shopButton.gameObject.SetActive(false);

    }

    /// <summary>
    /// Destroys the buttons built by AddChoices; called before each rebuild so buttons never pile
    /// up in the container.
    /// </summary>
    public void ClearChoiceButtons()
    {
        foreach (TG_EventChoiceButton button in choiceButtonList)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old objects linger
            // briefly while the new ones are added.
            Destroy(button.gameObject);
        }

        // Emptied right away, so new buttons are not mixed with the destroyed ones still pending.
        choiceButtonList.Clear();
    }

    #endregion

    /// <summary>
    /// Acts only when a controller manager exists and reports joystick input. Focus goes to the
    /// first usable button in the order continue, battle, shop, then the first active interactable
    /// choice. Inside StartEvent, AddChoices calls this while continue is still visible from Clear,
    /// selecting it. The final call, after continue is hidden, then moves focus to the first
    /// choice.
    /// </summary>
    public void ControllerCheck()
    {
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null && MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (defaultContinueButton.gameObject.activeSelf && defaultContinueButton.interactable)
            {
                defaultContinueButton.Select();
                Debug.Log("continue button");
            }
            else if (battleButton.gameObject.activeSelf && battleButton.interactable)
            {
                battleButton.Select();
                Debug.Log("battle button");
            }
            else if (shopButton.gameObject.activeSelf && shopButton.interactable)
            {
                shopButton.Select();
                Debug.Log("shop button");
            }
            else
            {
                // Reached only when none of the three control buttons is usable; stops at the
                // first active, interactable choice.
                int choiceButtonCount = choiceButtonList.Count;
                for (int i = 0; i < choiceButtonCount; i++)
                {
                    if (choiceButtonList[i].gameObject.activeSelf && choiceButtonList[i].button.interactable)
                    {
                        choiceButtonList[i].button.Select();
                        Debug.Log("choicebutton " + i + " selected");
                        return;
                    }
                }
            }

        }
    }

    /// <summary>
    /// One accumulated entry for AddCommandChanceToList: a command tag and its summed chance.
    /// </summary>
    public class TempCommandChance
    {
        public string _commandTag;
        public int _number;

    }

    /// <summary>
    /// Pairs an event with an integer chance value.
    /// </summary>
    public class TempTargetEvent
    {
        public TG_Event Target_Event;
        public int chances;
    }
}
