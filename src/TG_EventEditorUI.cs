/*
 * Edits one event of the module chosen in TG_EventEditor. PreviewEvent plays the event in the
 * preview and loads it from the event database into the editor groups. Save reparses the module's
 * event and text JSON and overwrites the event's node with the edited title, dialog, image,
 * portrait, choices, battle and shop. It mirrors each change into the JSON manager's database,
 * writes both files to the base or mod folder, and replays the event. Revert reloads the groups
 * from currentEvent without saving, and language changes reload the texts while the screen is
 * enabled.
 */
using System.Collections.Generic;
using System.IO;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event editor screen: plays a browsed event in the editor's event preview, edits its texts, images, choices and commands,
/// and saves them into the module's JSON.
/// </summary>
public class TG_EventEditorUI : MonoBehaviour
{
    /// <summary>
    /// The event being edited; ShowEventEditor sets it, and every save step, image init and preview
    /// reads it, so ShowEventEditor must run first.
    /// </summary>
    TG_Event currentEvent;

    [Space(5f)]
    [Header("Scene References")]
    public TG_JSONManager jsonManager;
    [SerializeField]
    private TG_SO_EventDatabase eventDatabase;

    [Space(5f)]
    [Header("Self References")]
    public TG_SO_Settings SO_Settings;

    [Header("Navigation")]
    public Button exitSceneButton;

    [Space(5f)]
    [Header("Controls")]
    public Button saveButton;
    public Button revertButton;
    public Button editCommandsButton;

    [Space(5f)]
    [Header("Editor Groups")]
    [SerializeField]
    TG_Editor_UIGroup_TextContent titleEditorUI;
    [SerializeField]
    TG_Editor_UIGroup_TextContent dialogEditorUI;
    [SerializeField]
    TG_EventEditor_UIGroup_EventImgContent eventImageEditorUI;
    [SerializeField]
    TG_EventEditor_UIGroup_PortraitContent portraitEditorUI;
    [SerializeField]
    TG_EventEditor_UIGroup_Choice choiceEditorUI;
    [SerializeField]
    TG_EventEditor_EventTagEditor commandEditorUI;

    [Space(5f)]
    [Header("Console")]
    [SerializeField]
    Text consoleText;

    /// <summary>
    /// Found on the first PreviewEvent and cached; ShowEventInPreview and Save need PreviewEvent to
    /// have run first.
    /// </summary>
    private TG_EventEditor m_EventEditor;

    /// <summary>
    /// The command editor is initialised once here; its button hands over whatever event is current
    /// at click time.
    /// </summary>
    private void Start()
    {
        exitSceneButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        saveButton.onClick.AddListener(Save);
        revertButton.onClick.AddListener(Revert);
        editCommandsButton.onClick.AddListener(() => commandEditorUI.ShowCommandEditor(currentEvent, ShowEventInPreview));
        commandEditorUI.Init();
    }

    /// <summary>
    /// Subscribed only while enabled, so a language change while the screen is disabled doesn't
    /// refresh the texts.
    /// </summary>
    private void OnEnable()
    {
        SO_Settings.m_ChangeLanguageCallback += InitTextContent;
    }

    private void OnDisable()
    {
        SO_Settings.m_ChangeLanguageCallback -= InitTextContent;
    }

    /// <summary>
    /// Starts the event by id in the preview UI, then loads the same id from the whole event pool
    /// into the editor groups.
    /// </summary>
    public void PreviewEvent(string eventId)
    {
        if (m_EventEditor == null) m_EventEditor = FindObjectOfType<TG_EventEditor>();

        TG_EventUI eventPreviewUI = m_EventEditor.eventPreviewUI;
        eventPreviewUI.ShowUI();
        eventPreviewUI.StartEventByID(eventId);

        ShowEventEditor(eventDatabase.GetEventWithIDFromPool_All(eventId));
    }

    public void ShowEventEditor(TG_Event targetEvent)
    {
        currentEvent = targetEvent;

        InitTextContent();
        InitImageContent();
        // Save is passed to the choice editor so it can trigger a full save itself.
        choiceEditorUI.Init(currentEvent, Save);

        // Clears the previous Event Saved message.
        consoleText.text = "";
    }

    public void ShowEventInPreview()
    {
        m_EventEditor.eventPreviewUI.StartEventByID(currentEvent.event_id);
    }

    #region Init
    /// <summary>
    /// Fills the title and dialog editors with the current language's text plus their translation
    /// type and key. It also serves as the language change handler, hence the null guard before any
    /// event is loaded.
    /// </summary>
    public void InitTextContent()
    {
        if (currentEvent == null) return;

        TG_TextContent tC = currentEvent.title;
        titleEditorUI.InitEditorContent(tC.GetContent(SO_Settings.m_CurrentLanguage._LangCode), tC.m_TranslationType, tC.m_TranslationKey);
        tC = currentEvent.dialog;
        dialogEditorUI.InitEditorContent(tC.GetContent(SO_Settings.m_CurrentLanguage._LangCode), tC.m_TranslationType, tC.m_TranslationKey);
    }

    /// <summary>
    /// The portrait type is anim only for an ANIM portrait; a missing portrait shows as static with
    /// an empty id.
    /// </summary>
    public void InitImageContent()
    {
        eventImageEditorUI.InitEditorContent(currentEvent.eventImageString);
        eventImageEditorUI.ToggleImagePickerVisibility(true);

        if (currentEvent.eventPortrait != null && currentEvent.eventPortrait.portraitType == TG_Event.PortraitType.ANIM)
        {
            portraitEditorUI.InitEditorContent("anim", currentEvent.eventPortrait.portraitID);
        }
        else
        {
            portraitEditorUI.InitEditorContent("static", currentEvent.eventPortrait != null ? currentEvent.eventPortrait.portraitID : "");
        }
        portraitEditorUI.ToggleImagePickerVisibility(true);
    }
    #endregion

    #region Controls
    /// <summary>
    /// Writes the edited event (texts in the current language, images, choices, battle and shop) into the module's JSON.
    /// </summary>
    public void Save()
    {
        // Only the current language's title and dialog text are written; other languages in the
        // text file keep their entries.
        string eventID = currentEvent.event_id;
        string langCode = SO_Settings.m_CurrentLanguage._LangCode;

        // Both files are reparsed from the module's current text assets and only named keys of the
        // event node are set or removed, so any other keys in the files survive the rewrite.
        var json_event = SimpleJSON.JSON.Parse(TG_EventEditor.targetModule.event_content_Asset.text);
        var json_text = SimpleJSON.JSON.Parse(TG_EventEditor.targetModule.dialogAsset.text);
        SimpleJSON.JSONNode eventNode = json_event["data"][eventID];

        //Texts
        SaveStoryContent(eventNode, json_text, "title", titleEditorUI, currentEvent.title, langCode);
        SaveStoryContent(eventNode, json_text, "dialog", dialogEditorUI, currentEvent.dialog, langCode);

        //Event image
        string imageID = eventImageEditorUI.GetImageID();
        // Each part updates the JSON manager first and then the node; an empty image id removes
        // the key instead of writing an empty value.
        jsonManager.ModifyEventImageInDatabase(eventID, imageID);
        if (!string.IsNullOrEmpty(imageID))
        {
            eventNode["eventImg"] = imageID;
        }
        else
        {
            eventNode.Remove("eventImg");
        }

        //Portrait
        string portraitID = portraitEditorUI.GetImageID();
        jsonManager.ModifyCharaPortraitImageInDatabase(eventID, portraitEditorUI.GetImageType(), portraitID);
        // An empty portrait id drops the whole portrait object, type included.
        if (!string.IsNullOrEmpty(portraitID))
        {
            eventNode["portrait"]["type"] = portraitEditorUI.GetImageType();
            eventNode["portrait"]["image_id"] = portraitID;
        }
        else
        {
            eventNode.Remove("portrait");
        }

        //Choices
        List<TG_Event.EventChoice> eventChoices = choiceEditorUI.GetEventChoiceList();
        // The choices are rebuilt as a new array that replaces the old one instead of merging into
        // it.
        var choiceArrayNode = new SimpleJSON.JSONArray();
        foreach (TG_Event.EventChoice eventChoice in eventChoices)
        {
            var choiceNode = new SimpleJSON.JSONObject();
            choiceNode["choice_id"] = eventChoice.choiceID;
            choiceNode["dialog"]["type"] = eventChoice.choiceDialog.m_TranslationType;
            choiceNode["dialog"]["key"] = eventChoice.choiceDialog.m_TranslationKey;
            // Only mod-type choice text goes into the text file; I2 choices keep just their type
            // and key.
            if (eventChoice.choiceDialog.m_TranslationType == "mod")
            {
                //the choice editor keeps the edited choice texts in the json manager's text content
                List<TG_TextContent.ContentText> savedTexts = jsonManager.GetAllTextContent(eventChoice.choiceDialog.m_TranslationKey, "mod");
                // Texts held by the JSON manager are merged into the choice, and every language
                // then on the choice is written both to the file and back to the manager.
                if (savedTexts.Count > 0)
                {
                    eventChoice.choiceDialog.AddContentBulk(savedTexts);
                }
                foreach (TG_TextContent.ContentText contentText in eventChoice.choiceDialog.m_ContentTextList)
                {
                    json_text["data"][eventChoice.choiceDialog.m_TranslationKey][contentText.m_Language] = contentText.m_Content;
                    jsonManager.ModifyTextContent_Mod(eventChoice.choiceDialog.m_TranslationKey, contentText.m_Content, contentText.m_Language);
                }
            }

            // Requirement tags and outcome targets are copied as plain arrays; each target keeps
            // its event id and chance.
            var requireArrayNode = new SimpleJSON.JSONArray();
            foreach (string requirementTag in eventChoice.requirementTags)
            {
                requireArrayNode.Add(requirementTag);
            }
            choiceNode["require"] = requireArrayNode;

            var targetArrayNode = new SimpleJSON.JSONArray();
            foreach (TG_Event.TargetEvent targetEvent in eventChoice.GetAllOutcomeTargetEventList())
            {
                var targetNode = new SimpleJSON.JSONObject();
                targetNode["target_event_id"] = targetEvent.targetEventId;
                targetNode["chance"] = targetEvent.chance;
                targetArrayNode.Add(targetNode);
            }
            choiceNode["target_events"] = targetArrayNode;

            choiceArrayNode.Add(choiceNode);
        }
        eventNode["choice"] = choiceArrayNode;
        // The manager receives a copy of the list, not the choice editor's own list.
        jsonManager.ModifyChoiceListInDatabase(eventID, new List<TG_Event.EventChoice>(eventChoices));

        //Battle and shop
        TG_Event.Battle eventBattle = choiceEditorUI.GetEventBattle();
        TG_Event.Shop eventShop = choiceEditorUI.GetEventShop();
        jsonManager.ModifyBattleAndShopEventInDatabase(eventID, eventBattle, eventShop);
        // Battle and shop follow the same rule as image and portrait: a null object removes its
        // key.
        if (eventBattle != null)
        {
            eventNode["battle"]["battleID"] = eventBattle._battleID;
            eventNode["battle"]["winID"] = eventBattle._winID;
            eventNode["battle"]["loseID"] = eventBattle._loseID;
        }
        else
        {
            eventNode.Remove("battle");
        }
        if (eventShop != null)
        {
            eventNode["shop"]["buy"] = eventShop._buyID;
            eventNode["shop"]["noBuy"] = eventShop._noBuyID;
        }
        else
        {
            eventNode.Remove("shop");
        }

        //Save Json Objects
        if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.BASE)
        {
            // BASE overwrites the module's own text assets; MOD writes json/text_content.json and
            // json/event_content.json under the mod folder.
            TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.dialogAsset, json_text.ToString());
            TG_EditorUtility.SaveTextFile_Base(TG_EventEditor.targetModule.event_content_Asset, json_event.ToString());
        }
        else if (TG_EventEditor.targetFolder == TG_EventEditor.FolderTarget.MOD)
        {
            string tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_EventEditor.targetModule.mod_folderPath, "json", "text_content.json"), json_text.ToString());
            TG_EventEditor.targetModule.dialogAsset = new TextAsset(tPath);

            tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_EventEditor.targetModule.mod_folderPath, "json", "event_content.json"), json_event.ToString());
            TG_EventEditor.targetModule.event_content_Asset = new TextAsset(tPath);
        }

        // Replays the event so the preview shows the saved version.
        ShowEventInPreview();
        consoleText.text = "Event Saved";
    }

    /// <summary>
    /// savetarget can only be "title", or "dialog".
    /// </summary>
    public void SaveStoryContent(SimpleJSON.JSONNode eventNode, SimpleJSON.JSONNode json_text, string savetarget, TG_Editor_UIGroup_TextContent editorUI, TG_TextContent textContent, string langCode)
    {
        // With I2 type, only the key typed in the editor is stored. Otherwise the text is saved as
        // mod text under the existing mod key, or under eventID_savetarget when the event had no
        // key or used I2. For example, event e01 switching its title from I2 to mod gets the key
        // e01_title.
        string eventID = currentEvent.event_id;
        SimpleJSON.JSONNode jsonNodeHandler = eventNode[savetarget];

        if (editorUI.GetTranslationType() == "I2")
        {
            jsonNodeHandler["type"] = "I2";
            jsonNodeHandler["key"] = editorUI.translationI2KeyInputField.text;

            // Any savetarget other than title or dialog still writes the node but skips the JSON
            // manager.
            if (savetarget == "title")
            {
                jsonManager.ModifyEventTitleTextContentInDatabase_I2(eventID, editorUI.translationI2KeyInputField.text);
            }
            else if (savetarget == "dialog")
            {
                jsonManager.ModifyEventDialogTextContentInDatabase_I2(eventID, editorUI.translationI2KeyInputField.text);
            }
        }
        else
        {
            string content = editorUI.GetEditorTextContent();

            //determine mod key
            string tModKey = textContent.m_TranslationKey;
            // An I2 key is never reused as a mod key, so a type switch doesn't write mod text
            // under the I2 key.
            if (string.IsNullOrEmpty(tModKey) || textContent.m_TranslationType == "I2")
            {
                tModKey = eventID + "_" + savetarget;
            }

            jsonNodeHandler["type"] = "mod";
            jsonNodeHandler["key"] = tModKey;
            // Only this language's entry under the key is written; other languages under the same
            // key stay.
            json_text["data"][tModKey][langCode] = content;

            jsonManager.ModifyTextContent_Mod(tModKey, content, langCode);
            if (savetarget == "title")
            {
                jsonManager.ModifyEventTitleTextContentInDatabase_Mod(eventID, content, langCode, tModKey);
            }
            else if (savetarget == "dialog")
            {
                jsonManager.ModifyEventDialogTextContentInDatabase_Mod(eventID, content, langCode, tModKey);
            }
        }
    }

    /// <summary>
    /// Revert all Values on the current UI (WihtOut saving)
    /// </summary>
    public void Revert()
    {
        // Discards the edits held in the editor groups by reloading them from currentEvent; no
        // file is touched.
        ShowEventEditor(currentEvent);
    }
    #endregion
}
