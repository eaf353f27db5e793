/*
 * Reads game content written as JSON (module manifests, event content, event title lists, dialog
 * text and scenarios), builds module, event and scenario objects from it, and pushes them into
 * three serialized databases. It also edits that loaded data in place. Parsed content files and
 * dialog files are kept in lists that later lookups search by ID. So dialog files must be imported
 * before any event or scenario whose text they hold, and event content must be parsed before the
 * title file that names the starting events. Building an event follows its battle results, shop
 * outcomes and choice targets recursively, and a shared list of claimed event IDs keeps each ID
 * from being built twice. Mod files fetched through web requests report back through callbacks
 * that shrink a path list, and waiting coroutines run the stored completion action once those
 * lists are empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class TG_JSONManager : MonoBehaviour {
    /// <summary>
    /// Database assets assigned in the inspector. Every import and modify method reads from or
    /// writes into these, so they must be set before any of those methods run.
    /// </summary>
    [SerializeField]
    TG_SO_ModulesDatabase moduleDatabase = default;

    [SerializeField]
    TG_SO_EventDatabase eventDatabase = default;

    [SerializeField]
    TG_SO_ScenarioDatabase scenarioDatabase = default;


    /// <summary>
    /// Parsed event content files, in load order. Event lookups scan all of them without stopping
    /// at the first hit, so when two files define the same ID, the file added later supplies the
    /// data.
    /// </summary>
    List<SimpleJSON.JSONNode> contentJsonNodeList = new List<SimpleJSON.JSONNode>();

    /// <summary>
    /// Parsed dialog files holding translated text per key. Mod-type text lookups and all text
    /// edits go through this list.
    /// </summary>
    List<SimpleJSON.JSONNode> textContentNodeGroupList = new List<SimpleJSON.JSONNode>();

    List<SimpleJSON.JSONNode> titleJsonNodeList = new List<SimpleJSON.JSONNode>();
    
    /// <summary>
    /// Event IDs already claimed during import. An ID is added here before its node is built, which
    /// is what ends recursion through events that point back at each other.
    /// </summary>
    List<string> loadedEventIDList = new List<string>();

    /// <summary>
    /// Scenario IDs that LoadScenario treats as already present and skips.
    /// </summary>
    List<string> loadedScenarioIDList = new List<string>();

    /// <summary>
    /// Completion callback stored by the module import methods. It is run by the waiting coroutines
    /// once every pending file request has reported back.
    /// </summary>
    System.Action _afterLoadingCompleteAction;

    #region Import

    /// <summary>
    /// Resets the duplicate guards. Call this before a fresh import; otherwise events claimed
    /// earlier count as loaded and are only registered as starters again, without their passages
    /// being rebuilt.
    /// </summary>
    public void InitImport() {
        loadedEventIDList.Clear();
        loadedScenarioIDList.Clear();
    }

    /// <summary>
    /// Drops the parsed content files so later lookups do not find events from an earlier import.
    /// </summary>
    public void ClearContentJsonNode() {
        contentJsonNodeList.Clear();
    }

    /// <summary>
    /// Looks at the top level of each subscribed Workshop item folder for mod_data.json, and only
    /// folders that contain it become modules. The callback is stored here but not run by this
    /// method.
    /// </summary>
    public void ImportModules_Workshop(System.Action afterLoadingCompleteAction) {
        _afterLoadingCompleteAction = afterLoadingCompleteAction;
        
        List<string> filePaths = TG_SteamWorkshopManager.GetListOfSubscribedItemsPaths();
        foreach (string path in filePaths) {
            DirectoryInfo folderInfo = new DirectoryInfo(path);
            // GetFiles with a plain file name matches that file in this directory only, not in
            // subfolders.
            FileInfo[] configFileInfo = folderInfo.GetFiles("mod_data.json");
            if (configFileInfo.Length > 0) {
                string modFolder = folderInfo.FullName;
                string modDataFile = configFileInfo[0].FullName;

                AddNewModule(modDataFile, modFolder);
            }
        }
    }

    /// <summary>
    /// Same as the Workshop path, but for mods placed under the game's data folder. Each immediate
    /// subfolder holding mod_data.json is added as a module.
    /// </summary>
    public void ImportModules_Mod(System.Action afterLoadingCompleteAction) {
        _afterLoadingCompleteAction = afterLoadingCompleteAction;
        
        string folderPath = Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath);
        DirectoryInfo mainPath = new DirectoryInfo(folderPath);
        // GetDirectories lists only the direct children of the mod folder, so nested folders are
        // not searched.
        DirectoryInfo[] directories = mainPath.GetDirectories("*.*");

        foreach(DirectoryInfo di in directories) {
            FileInfo[] configFileInfo = di.GetFiles("mod_data.json");
            if (configFileInfo.Length > 0) {
                string modFolder = Path.Combine(folderPath, di.Name);
                string modDataFile = Path.Combine(modFolder, configFileInfo[0].Name);
                
                AddNewModule(modDataFile, modFolder);
            }
        }
    }

    /// <summary>
    /// Builds a module asset from its manifest. The manifest text is kept as a TextAsset, each name
    /// under mandatory_files is read from the mod's JSON folder, and the optional cover image is
    /// loaded before the module goes to the database. All reads are synchronous, so a listed file
    /// that does not exist throws and the module is not added.
    /// </summary>
    public void AddNewModule(string modDataFilePath, string modFolderPath) {
        SimpleJSON.JSONNode modDataNode = SimpleJSON.JSON.Parse(System.IO.File.ReadAllText(modDataFilePath));
        
        //Create Mod Data Scriptable Object
        TG_SO_Module module = ScriptableObject.CreateInstance<TG_SO_Module>();
        module.modName = (string) modDataNode["data"]["mod_name"];
        module.mod_folderPath = modFolderPath;
        module.mod_data = new TextAsset(modDataNode.ToString());
            
        //Load Content
        for (int i = 0; i < modDataNode["data"]["mandatory_files"]["content"].Count; i++) {
            string contentFileName = (string) modDataNode["data"]["mandatory_files"]["content"][i];
            // The ".json" extension is appended here, so manifest entries hold bare names. For a
            // name "events", the file read is modFolder/json_folderPath/events.json.
            TextAsset eventTextAsset = new TextAsset(System.IO.File.ReadAllText(Path.Combine(module.mod_folderPath, TG_FileDirectoryManager.json_folderPath, contentFileName + ".json")));

            module.event_content_Asset = eventTextAsset;
        }

        //Load Scenario
        for (int i = 0; i < modDataNode["data"]["mandatory_files"]["scenario"].Count; i++) {
            string scenarioFileName = (string) modDataNode["data"]["mandatory_files"]["scenario"][i];
            TextAsset textAsset = new TextAsset(System.IO.File.ReadAllText(Path.Combine(module.mod_folderPath, TG_FileDirectoryManager.json_folderPath, scenarioFileName + ".json")));

            module.scenarioAsset = textAsset;
        }

        //Load Title
        for (int i = 0; i < modDataNode["data"]["mandatory_files"]["title"].Count; i++) {
            string titleFileName = (string) modDataNode["data"]["mandatory_files"]["title"][i];
            TextAsset titleTextAsset = new TextAsset(System.IO.File.ReadAllText(Path.Combine(module.mod_folderPath, TG_FileDirectoryManager.json_folderPath, titleFileName + ".json")));

            module.event_title_Asset = titleTextAsset;
        }

        //Load Dialog
        for (int i = 0; i < modDataNode["data"]["mandatory_files"]["dialog"].Count; i++) {
            string dialogContent = (string) modDataNode["data"]["mandatory_files"]["dialog"][i];
            TextAsset textAsset = new TextAsset(System.IO.File.ReadAllText(Path.Combine(module.mod_folderPath, TG_FileDirectoryManager.json_folderPath, dialogContent + ".json")));
            module.dialogAsset = textAsset;
        }
        
        // The cover path is fixed relative to the mod folder rather than listed in the manifest.
        string modCoverPath = Path.Combine(module.mod_folderPath, TG_FileDirectoryManager.mod_modCoverPath);
        //Load Images
        if (File.Exists(modCoverPath)) {
            byte[] bytes = System.IO.File.ReadAllBytes(modCoverPath);
            // 512 by 512 is only a starting size, because LoadImage replaces the texture's size
            // and pixels with those of the decoded PNG or JPG data.
            Texture2D texture = new Texture2D(512, 512);
            texture.LoadImage(bytes);
            
            module.mod_cover_image = texture;
        }
                
        // Added last, so the database receives a module whose fields are already filled.
        moduleDatabase.AddModule_Mod(module);
    }

    /// <summary>
    /// Entry point for a scenario asset. Titles and descriptions of type "mod" are looked up in the
    /// parsed dialog files, so the dialog file must be imported first.
    /// </summary>
    public void ImportScenario(TextAsset scenarioTextAsset) {
        LoadScenarioFile_Base(scenarioTextAsset);
    }

    /// <summary>
    /// Appends a dialog file to the text lookup list. Several can be loaded; a mod lookup takes the
    /// first file that holds the key.
    /// </summary>
    public void ImportDialogs(TextAsset dialogTextAsset) {
        LoadDialogFile_Base(dialogTextAsset);
    }

    /// <summary>
    /// Event import runs in a fixed order: the database's biome and campfire tables are
    /// initialised, the content file is parsed, then the title file registers starters. Content
    /// must come first because LoadEvent finds each starter's data in the parsed content list; in
    /// the reverse order each starter would be claimed with no passage built.
    /// </summary>
    public void ImportEvents(TextAsset event_content_TextAsset, TextAsset event_title_TextAsset, bool isEditor) {
        eventDatabase.InitBiomes();
        eventDatabase.InitCampfireEvents();

        LoadEventFile_Base(event_content_TextAsset);
        LoadTitleFile_Base(event_title_TextAsset);

        // In editor mode every event in the content files is also loaded, including those that no
        // title list or chain reaches, so they can all be edited.
        if (isEditor) {
            foreach (SimpleJSON.JSONNode node in contentJsonNodeList) {
                //get all event data
                foreach (KeyValuePair<string, SimpleJSON.JSONNode> child in node["data"].AsObject) {
                    string eventID = child.Key;
                    // Events already built through a title list or a chain are skipped here, so
                    // nothing is added twice.
                    if(!loadedEventIDList.Contains(eventID)) {
                        loadedEventIDList.Add(eventID);

                        // LoadEventNode can add further chained events to the database before this
                        // passage itself is added.
                        TG_Event eventData = LoadEventNode(eventID, child.Value);  
                        eventDatabase.AddEventPassage(eventData);
                        // NONE falls to the default case of AddEventStarterID, so these events
                        // become passages but are not registered as starters of any kind.
                        AddEventStarterID(eventID, TG_EventType.NONE, eventData.biome);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits for two batches of mod web loads in turn: content files first, then title files,
    /// because title parsing looks events up in the content nodes. Each load's callback removes its
    /// own path, so a count of zero means every request has finished, whether it succeeded or
    /// failed.
    /// </summary>
    IEnumerator ImportEventJSONFiles(List<string> eventTitleFilePaths, List<string> eventContentFilePaths) {
        
        LoadAllEventFiles(eventContentFilePaths);
        while (eventContentFilePaths.Count > 0) {
            yield return null;
        }

        // Started only after the content wait ends, so every content node is in the list before
        // any title list is resolved.
        LoadAllTitleFiles(eventTitleFilePaths);
        while (eventTitleFilePaths.Count > 0) {
            yield return null;
        }

        if(_afterLoadingCompleteAction != null) {
            _afterLoadingCompleteAction();
        }
    }

    /// <summary>
    /// Uses the same wait pattern for scenario files, then runs the stored completion callback if
    /// one is set.
    /// </summary>
    IEnumerator ImportScenarioJSONFiles(List<string> scenarioFilePaths) {
        LoadAllScenarioFiles(scenarioFilePaths);
        while (scenarioFilePaths.Count > 0) {
            yield return null;
        }

        if (_afterLoadingCompleteAction != null) {
            _afterLoadingCompleteAction();
        }
    }

    /// <summary>
    /// Starts one coroutine per path. The paths are removed only in the callbacks, which run after
    /// each request's first yield, so this foreach does not see the list change while it iterates.
    /// </summary>
    void LoadAllEventFiles(List<String> eventContentFilePaths) {
        foreach (string filePath in eventContentFilePaths) {
            StartCoroutine(LoadEventFile_Mod(filePath, () => {
                eventContentFilePaths.Remove(filePath);
            }));
        }
    }

    void LoadAllTitleFiles(List<String> eventTitleFilePaths) {
        foreach (string filePath in eventTitleFilePaths) {
            StartCoroutine(LoadTitleFile_Mod(filePath, () => {
                eventTitleFilePaths.Remove(filePath);
            }));
        }
    }

    void LoadAllScenarioFiles(List<string> scenarioFilePaths) {
        foreach (string filePath in scenarioFilePaths) {
            StartCoroutine(LoadScenarioFile_Mod(filePath, () => {
                scenarioFilePaths.Remove(filePath);
            }));
        }
    }


    //BASE GAME
    //EVENT FILE
    void LoadEventFile_Base(TextAsset eventContentTextAsset) {
        //Since Base Game textasset data is already loaded, instead of downloading the data using UnityWebRequest, we parse directly using the text content of the asset
        SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(eventContentTextAsset.text);
        contentJsonNodeList.Add(node);
    }

    //MOD EVENT FILE
    IEnumerator LoadEventFile_Mod(string path, System.Action _afterLoadingCompleteAction) {
        // The using block disposes the request when the coroutine ends, on either branch.
        using (UnityWebRequest uwr = UnityWebRequest.Get(path)) {
            yield return uwr.SendWebRequest();

            // On a failed request the error is logged and the callback still runs. The waiting
            // coroutine's list therefore still shrinks; without this call, that wait would never
            // end.
            if (uwr.isNetworkError || uwr.isHttpError) {
                Debug.LogError("www error:" + uwr.error + " " + path);

                if (_afterLoadingCompleteAction != null) {
                    _afterLoadingCompleteAction();
                }
            } else {
                SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(uwr.downloadHandler.text);
                // Appended after any files already parsed. For an ID defined both here and in an
                // earlier file, this file's node is the one that lookups keep.
                contentJsonNodeList.Add(node);

                if (_afterLoadingCompleteAction != null) {
                    _afterLoadingCompleteAction();
                }
            }
        }
    }

    //DIALOG FILE
    void LoadDialogFile_Base(TextAsset dialogTextAsset) {
        //Since Base Game textasset data is already loaded, instead of downloading the data using UnityWebRequest, we parse directly using the text content of the asset
        SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(dialogTextAsset.text);
        // Later dialog files are searched only for keys that earlier ones lack.
        textContentNodeGroupList.Add(node);
    }
    
    //TITLE FILE
    void LoadTitleFile_Base(TextAsset titleTextAsset) {
        // Maps each named starter list in the title file to an event type. Every list goes through
        // LoadEvent, which also builds the events each starter leads to.
        SimpleJSON.JSONNode titleNode = SimpleJSON.JSON.Parse(titleTextAsset.text);

        SimpleJSON.JSONNode randomStarters = titleNode["data"]["RANDOM_EVENT_STARTERS"];
        // The order of these calls matters. Only the first list to claim an ID builds the event
        // and passes its biomes; the same ID in a later list is registered there with null biomes.
        LoadEvent(randomStarters, TG_EventType.RANDOM);

        SimpleJSON.JSONNode battleStarters = titleNode["data"]["BATTLE_EVENT_STARTERS"];
        LoadEvent(battleStarters, TG_EventType.BATTLE);

        SimpleJSON.JSONNode shopStarters = titleNode["data"]["SHOP_EVENT_STARTERS"];
        LoadEvent(shopStarters, TG_EventType.SHOP);

        SimpleJSON.JSONNode storyStarters = titleNode["data"]["STORY_EVENT_STARTERS"];
        LoadEvent(storyStarters, TG_EventType.STORY);

        SimpleJSON.JSONNode bossStarters = titleNode["data"]["BOSS_EVENT_STARTERS"];
        LoadEvent(bossStarters, TG_EventType.BOSS);

        SimpleJSON.JSONNode campfireRestStarters = titleNode["data"]["CAMP_REST_EVENT_STARTERS"];
        LoadEvent(campfireRestStarters, TG_EventType.CAMPFIRE_REST);

        SimpleJSON.JSONNode campfireTrainStarters = titleNode["data"]["CAMP_TRAIN_EVENT_STARTERS"];
        LoadEvent(campfireTrainStarters, TG_EventType.CAMPFIRE_TRAIN);

        SimpleJSON.JSONNode campfireStudyStarters = titleNode["data"]["CAMP_STUDY_EVENT_STARTERS"];
        LoadEvent(campfireStudyStarters, TG_EventType.CAMPFIRE_STUDY);

        SimpleJSON.JSONNode campfireGatherStarters = titleNode["data"]["CAMP_GATHER_EVENT_STARTERS"];
        LoadEvent(campfireGatherStarters, TG_EventType.CAMPFIRE_GATHER);

        SimpleJSON.JSONNode campfireScavengeStarters = titleNode["data"]["CAMP_SCAVENGE_EVENT_STARTERS"];
        LoadEvent(campfireScavengeStarters, TG_EventType.CAMPFIRE_SCAVENGE);
    }

    /// <summary>
    /// Same mapping as the base-game title loader, for a title file fetched with a web request. The
    /// callback runs after a failure as well as after success.
    /// </summary>
    IEnumerator LoadTitleFile_Mod(string path, System.Action _afterLoadingCompleteAction) {
        using (UnityWebRequest uwr = UnityWebRequest.Get(path)) {
            yield return uwr.SendWebRequest();

            if (uwr.isNetworkError || uwr.isHttpError) {
                Debug.LogError("www error:" + uwr.error + " " + path);

                if (_afterLoadingCompleteAction != null) {
                    _afterLoadingCompleteAction();
                }
            } else {
                SimpleJSON.JSONNode titleNode = SimpleJSON.JSON.Parse(uwr.downloadHandler.text);

                SimpleJSON.JSONNode randomStarters = titleNode["data"]["RANDOM_EVENT_STARTERS"];
                LoadEvent(randomStarters, TG_EventType.RANDOM);

                SimpleJSON.JSONNode battleStarters = titleNode["data"]["BATTLE_EVENT_STARTERS"];
                LoadEvent(battleStarters, TG_EventType.BATTLE);

                SimpleJSON.JSONNode shopStarters = titleNode["data"]["SHOP_EVENT_STARTERS"];
                LoadEvent(shopStarters, TG_EventType.SHOP);

                SimpleJSON.JSONNode storyStarters = titleNode["data"]["STORY_EVENT_STARTERS"];
                LoadEvent(storyStarters, TG_EventType.STORY);

                SimpleJSON.JSONNode bossStarters = titleNode["data"]["BOSS_EVENT_STARTERS"];
                LoadEvent(bossStarters, TG_EventType.BOSS);

                SimpleJSON.JSONNode campfireRestStarters = titleNode["data"]["CAMP_REST_EVENT_STARTERS"];
                LoadEvent(campfireRestStarters, TG_EventType.CAMPFIRE_REST);

                SimpleJSON.JSONNode campfireTrainStarters = titleNode["data"]["CAMP_TRAIN_EVENT_STARTERS"];
                LoadEvent(campfireTrainStarters, TG_EventType.CAMPFIRE_TRAIN);

                SimpleJSON.JSONNode campfireStudyStarters = titleNode["data"]["CAMP_STUDY_EVENT_STARTERS"];
                LoadEvent(campfireStudyStarters, TG_EventType.CAMPFIRE_STUDY);

                SimpleJSON.JSONNode campfireGatherStarters = titleNode["data"]["CAMP_GATHER_EVENT_STARTERS"];
                LoadEvent(campfireGatherStarters, TG_EventType.CAMPFIRE_GATHER);

                SimpleJSON.JSONNode campfireScavengeStarters = titleNode["data"]["CAMP_SCAVENGE_EVENT_STARTERS"];
                LoadEvent(campfireScavengeStarters, TG_EventType.CAMPFIRE_SCAVENGE);

                if (_afterLoadingCompleteAction != null) {
                    _afterLoadingCompleteAction();
                }
            }
        }
    }

    //SCENARIO FIle
    //BASE GAME
    public void LoadScenarioFile_Base(TextAsset scenarioTextAsset) {
        // Only the object under "data" is passed on. Each of its keys is a scenario ID.
        SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(scenarioTextAsset.text)["data"];

        LoadScenario(node);
    }

    /// <summary>
    /// Mod counterpart of the base loader. It reports completion through the callback on both
    /// branches, as the wait in ImportScenarioJSONFiles requires.
    /// </summary>
    public IEnumerator LoadScenarioFile_Mod(string path, System.Action _afterLoadingCompleteAction) {
        using (UnityWebRequest uwr = UnityWebRequest.Get(path)) {
            yield return uwr.SendWebRequest();
            
            if (uwr.isNetworkError || uwr.isHttpError) {
                Debug.LogError("www error:" + uwr.error + " " + path);
                
                if (_afterLoadingCompleteAction != null) {
                    _afterLoadingCompleteAction();
                }
            } else {
                SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(uwr.downloadHandler.text)["data"];

                LoadScenario(node);

                if (_afterLoadingCompleteAction != null) {
                    _afterLoadingCompleteAction();
                }
            }
        }
    }

    /// <summary>
    /// Each key of the object becomes one scenario in the database. IDs already in the
    /// loaded-scenario list are logged and skipped.
    /// </summary>
    public void LoadScenario(SimpleJSON.JSONNode scenarioJSON) {
        foreach (KeyValuePair<string, SimpleJSON.JSONNode> child in scenarioJSON.AsObject) {
            string scenarioID = child.Key;
            if (!loadedScenarioIDList.Contains(scenarioID)) {
                TG_Scenario scenarioData = LoadScenarioNode(scenarioID, child.Value);
                scenarioDatabase.AddNewScenario(scenarioData);

            } else {
                Debug.Log("SCENARIO ALREADY EXIST FOR " + scenarioID);
            }
        }
    }

    /// <summary>
    /// //Check if event exits as part of the plot
    /// //If it doesnt exist, load all the data and put it to database
    /// //Also add it as a starting event according to the event type
    /// //If it exist no need to do anything except to add it as a starting event according to the event type.
    /// </summary>
    /// <param name="eventJSON"></param>
    /// <param name="eventType"></param>
    public void LoadEvent(SimpleJSON.JSONNode eventJSON, TG_EventType eventType) {
        // eventJSON is an array of event ID strings, one starter per entry.
        for (int i = 0; i < eventJSON.Count; i++) {
            string eventID = (string) eventJSON[i];
            // On first sighting of an ID, the ID is claimed, its content node is found, and the
            // event is built with its whole chain. It is then registered as a starter with its own
            // biomes.
            if (!loadedEventIDList.Contains(eventID)) {
                loadedEventIDList.Add(eventID);
                SimpleJSON.JSONNode eventData = null;

                // All content files are scanned without breaking, so the last file containing the
                // ID supplies its data.
                foreach (SimpleJSON.JSONNode node in contentJsonNodeList) {
                    if (node["data"][eventID] != null) {
                        eventData = node["data"][eventID];
                    }
                }

                // An ID with no content node stays claimed but adds neither a passage nor a
                // starter here.
                if (eventData != null) {
                    TG_Event loadedEvent = LoadEventNode(eventID, eventData);

                    eventDatabase.AddEventPassage(loadedEvent);

                    AddEventStarterID(eventID, eventType, loadedEvent.biome);
                }
            } else {
                // The event was already built, either as a starter of another type or as part of a
                // chain. Only the starter registration is added, with no biomes.
                AddEventStarterID(eventID, eventType, null);
            }
        }
    }

    /// <summary>
    /// Routes an event ID to the starter list for its type. Biomes are forwarded only for battle,
    /// random and shop starters, and story and boss starters take none. The five campfire types map
    /// onto the database's campfire categories, while NONE or any other value registers nothing.
    /// </summary>
    public void AddEventStarterID(string eventID, TG_EventType eventType, List<TG_Biome.Biome> biomes = null) {
        switch (eventType) {
            case TG_EventType.BATTLE:
                eventDatabase.AddBattleEventStarterID(eventID, biomes);
                break;
            case TG_EventType.RANDOM:
                eventDatabase.AddRandomEventStarterID(eventID, biomes);
                break;
            case TG_EventType.SHOP:
                eventDatabase.AddShopEventStarterID(eventID, biomes);
                break;
            case TG_EventType.STORY:
                eventDatabase.AddStoryEventStarterID(eventID);
                break;
            case TG_EventType.BOSS:
                eventDatabase.AddBossEventStarterID(eventID);
                break;
            case TG_EventType.CAMPFIRE_REST:
                eventDatabase.AddCampfirePassage(eventID, TG_SO_EventDatabase.CampfireEventType.REST);
                break;
            case TG_EventType.CAMPFIRE_TRAIN:
                eventDatabase.AddCampfirePassage(eventID, TG_SO_EventDatabase.CampfireEventType.TRAIN);
                break;
            case TG_EventType.CAMPFIRE_STUDY:
                eventDatabase.AddCampfirePassage(eventID, TG_SO_EventDatabase.CampfireEventType.STUDY);
                break;
            case TG_EventType.CAMPFIRE_SCAVENGE:
                eventDatabase.AddCampfirePassage(eventID, TG_SO_EventDatabase.CampfireEventType.SCAVENGE);
                break;
            case TG_EventType.CAMPFIRE_GATHER:
                eventDatabase.AddCampfirePassage(eventID, TG_SO_EventDatabase.CampfireEventType.GATHER);
                break;
            default:
                break;
        }
    }

    #endregion Import


    #region Modify

    /// <summary>
    /// Switches a choice's text to I2 keying. Content is pulled from the localizer only when the
    /// choice was mod-typed; a choice already on I2 just gets the new key and type.
    /// </summary>
    public void ModifyEventChoiceTextContent_I2(TG_Event.EventChoice eventChoice, string i2Key) {
        if (eventChoice.choiceDialog.m_TranslationType == "mod") {
            eventChoice.choiceDialog.AddContentBulk(GetAllTextContent(i2Key, "I2"));
        }

        eventChoice.choiceDialog.ChangeTranslationKey(i2Key);
        eventChoice.choiceDialog.ChangeTranslationType("I2");
    }

    /// <summary>
    /// Converts an I2 choice to mod text read from the dialog files under translationKey. A choice
    /// of any other type is left unchanged.
    /// </summary>
    public void ModifyEventChoiceTextContentBulk_Mod(TG_Event.EventChoice eventChoice, string translationKey) {
        if(eventChoice.choiceDialog.m_TranslationType == "I2") {
            eventChoice.choiceDialog.AddContentBulk(GetAllTextContent(translationKey, "mod"));
            eventChoice.choiceDialog.ChangeTranslationType("mod");
            eventChoice.choiceDialog.ChangeTranslationKey(translationKey);
        }
    }

    /// <summary>
    /// Edits one language of a choice's mod text. The choice is converted from I2 first when
    /// needed, so the edit lands on mod content that has all its other languages filled.
    /// </summary>
    public void ModifyEventChoiceTextContent_Mod(TG_Event.EventChoice eventChoice, string textContent, string languageCode, string translationKey) {
        if (eventChoice.choiceDialog.m_TranslationType == "I2") {
            eventChoice.choiceDialog.AddContentBulk(GetAllTextContent(translationKey, "mod"));
            eventChoice.choiceDialog.ChangeTranslationType("mod");
            eventChoice.choiceDialog.ChangeTranslationKey(translationKey);
        }

        // Applied after any bulk load, so the edited language keeps the new text.
        eventChoice.choiceDialog.ModifyContent(languageCode, textContent);
    }

    /// <summary>
    /// Points an event's dialog at an I2 key and fills its content for every available language
    /// from the localizer.
    /// </summary>
    public void ModifyEventDialogTextContentInDatabase_I2(string eventID, string i2Key) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);
        eventData.dialog.AddContentBulk(GetAllTextContent(i2Key, "I2"));
        eventData.dialog.ChangeTranslationKey(i2Key);
        eventData.dialog.ChangeTranslationType("I2");
    }

    /// <summary>
    /// Steps run in this order: the type and key are set, all languages are reloaded from the
    /// dialog files for translationKey, and then the one edited language is overwritten. The edit
    /// is therefore the last write.
    /// </summary>
    public void ModifyEventDialogTextContentInDatabase_Mod(string eventID, string textContent, string languageCode, string translationKey) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);

        eventData.dialog.ChangeTranslationType("mod");
        eventData.dialog.ChangeTranslationKey(translationKey);
        eventData.dialog.AddContentBulk(GetAllTextContent(translationKey, "mod"));
        eventData.dialog.ModifyContent(languageCode, textContent);
    }

    /// <summary>
    /// The title counterpart of the I2 dialog edit, with the same steps on the event's title text.
    /// </summary>
    public void ModifyEventTitleTextContentInDatabase_I2(string eventID, string i2Key) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);
        eventData.title.AddContentBulk(GetAllTextContent(i2Key, "I2"));
        eventData.title.ChangeTranslationKey(i2Key);
        eventData.title.ChangeTranslationType("I2");
    }

    /// <summary>
    /// The same order as the dialog edit: switch to mod, set the key, bulk-load that key's
    /// languages, then overwrite the edited language last.
    /// </summary>
    public void ModifyEventTitleTextContentInDatabase_Mod(string eventID, string textContent, string languageCode, string translationKey) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);

        eventData.title.ChangeTranslationType("mod");
        eventData.title.ChangeTranslationKey(translationKey);
        eventData.title.AddContentBulk(GetAllTextContent(translationKey, "mod"));
        eventData.title.ModifyContent(languageCode, textContent);
    }

    /// <summary>
    /// Replaces the event's whole command list.
    /// </summary>
    public void ModifyCommandInDatabase(string eventID, List<string> commands) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);
        eventData.ChangeCommands(commands);
    }

    /// <summary>
    /// The requirements replace those of the one choice named by eventChoiceID.
    /// </summary>
    public void ModifyChoiceRequirementInDatabase(string eventID, string eventChoiceID, List<string> requirements) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);
        eventData.ChangeEventChoiceRequirements(eventChoiceID, requirements);
    }

    /// <summary>
    /// Each choice's text is refreshed according to its current type before the list replaces the
    /// event's choices. For an I2 choice this re-applies its own key and type. For a choice of any
    /// other type the bulk call changes nothing, since it acts only on I2 choices.
    /// </summary>
    public void ModifyChoiceListInDatabase(string eventID, List<TG_Event.EventChoice> eventChoices) {
        foreach(TG_Event.EventChoice eventChoice in eventChoices) {
            if(eventChoice.choiceDialog.m_TranslationType == "I2") {
                ModifyEventChoiceTextContent_I2(eventChoice, eventChoice.choiceDialog.m_TranslationKey);
            } else {
                ModifyEventChoiceTextContentBulk_Mod(eventChoice, eventChoice.choiceDialog.m_TranslationKey);
            }
        }

        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);
        eventData.ModifyEventChoices(eventChoices);
    }

    public void ModifyBattleAndShopEventInDatabase(string eventID, TG_Event.Battle eventBattle, TG_Event.Shop eventShop) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);

        eventData.ModifyEventBattle(eventBattle);
        eventData.ModifyEventShop(eventShop);
    }    
    
    /// <summary>
    /// A null or empty image ID removes the portrait. An imageType other than "static" or "anim"
    /// falls back to a static portrait.
    /// </summary>
    public void ModifyCharaPortraitImageInDatabase(string eventID, string imageType, string imageID) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);

        if (!string.IsNullOrEmpty(imageID)) {
            TG_Event.PortraitType newPortraitType = TG_Event.PortraitType.STATIC;
            
            switch (imageType) {
                case "static":
                    newPortraitType = TG_Event.PortraitType.STATIC;
                    break;

                case "anim":
                    newPortraitType = TG_Event.PortraitType.ANIM;
                    break;
            }
            eventData.AddPortrait(imageID, newPortraitType);
        } else {
            eventData.RemovePortrait();
        }
    }

    /// <summary>
    /// A null or empty image ID removes the event image; any other value sets it.
    /// </summary>
    public void ModifyEventImageInDatabase(string eventID, string imageID) {
        TG_Event eventData = eventDatabase.GetEventWithIDFromPool_All(eventID);

        if (!string.IsNullOrEmpty(imageID)) {
            eventData.AddEventImage(imageID);
        } else {
            eventData.RemoveEventImage();
        }
    }

    #region Scenario Edits

    /// <summary>
    /// Scenario text edits fetch the scenario from the pool by ID and follow the same steps as the
    /// event title and dialog edits.
    /// </summary>
    public void ModifyScenarioDescTextContentInDatabase_I2(string scenarioID, string i2Key) {
        TG_Scenario scenarioData = scenarioDatabase.GetScenarioFromPool_All(scenarioID);
        scenarioData.desc.AddContentBulk(GetAllTextContent(i2Key, "I2"));
        scenarioData.desc.ChangeTranslationKey(i2Key);
        scenarioData.desc.ChangeTranslationType("I2");
    }

    /// <summary>
    /// The edited language is written after the bulk load, so it is not replaced by the stored text
    /// for that key.
    /// </summary>
    public void ModifyScenarioDescTextContentInDatabase_Mod(string scenarioID, string textContent, string languageCode, string translationKey) {
        TG_Scenario scenarioData = scenarioDatabase.GetScenarioFromPool_All(scenarioID);

        scenarioData.desc.ChangeTranslationType("mod");
        scenarioData.desc.ChangeTranslationKey(translationKey);
        scenarioData.desc.AddContentBulk(GetAllTextContent(translationKey, "mod"));
        scenarioData.desc.ModifyContent(languageCode, textContent);
    }

    public void ModifyScenarioTitleTextContentInDatabase_I2(string scenarioID, string i2Key) {
        TG_Scenario scenarioData = scenarioDatabase.GetScenarioFromPool_All(scenarioID);
        scenarioData.title.AddContentBulk(GetAllTextContent(i2Key, "I2"));
        scenarioData.title.ChangeTranslationKey(i2Key);
        scenarioData.title.ChangeTranslationType("I2");
    }

    public void ModifyScenarioTitleTextContentInDatabase_Mod(string scenarioID, string textContent, string languageCode, string translationKey) {
        TG_Scenario scenarioData = scenarioDatabase.GetScenarioFromPool_All(scenarioID);

        scenarioData.title.ChangeTranslationType("mod");
        scenarioData.title.ChangeTranslationKey(translationKey);
        scenarioData.title.AddContentBulk(GetAllTextContent(translationKey, "mod"));
        scenarioData.title.ModifyContent(languageCode, textContent);
    }
    #endregion

    #endregion Modify

    #region Loading
    //Check if the event has an existing ID
    //Check if the event is already loaded
    //IF loaded dont do anything
    //Create dialog, title, and eventchoice
    //IF event has battle object, check if battle has end events
    //Check if battle win ID and battle lose ID exists
    //Recursively pass the event id to LoadEvent () to check if theres more event to load.

    public TG_Event LoadEventNode(string eventID, SimpleJSON.JSONNode node) {
        // Builds one event from its content node. Through battle results, shop outcomes and choice
        // targets, it also builds every event it leads to that is not yet claimed, adding those to
        // the database as passages. For example, if A's choice targets B and B's choice targets A,
        // LoadEvent claims A, this call claims and builds B, and B's call finds A already claimed
        // and stops.
        TG_Event loadedEvent = new TG_Event();

        loadedEvent.event_id = eventID;

        loadedEvent.tier = (int)node["tier"];

        // Each biome ID is resolved through TG_Biome. The resulting list is what LoadEvent passes
        // on when the event is registered as a starter.
        for(int i = 0; i < node["biome"].Count; i++) {
            loadedEvent.biome.Add(TG_Biome.GetBiomeByID((string)node["biome"][i]));
        }

        if(node["eventImg"] != null) {
            loadedEvent.AddEventImage((string)node["eventImg"]);
        }

        // A portrait type other than "static" or "anim" leaves the event without a portrait.
        if(node["portrait"] != null) {
            if(node["portrait"]["type"] == "static") {
                loadedEvent.AddPortrait((string)node["portrait"]["image_id"], TG_Event.PortraitType.STATIC);
            }

            if (node["portrait"]["type"] == "anim") {
                loadedEvent.AddPortrait((string)node["portrait"]["image_id"], TG_Event.PortraitType.ANIM);
            }
        }
        
        // The title and dialog each name a text key and a type, "mod" or "I2". The type decides
        // where GetAllTextContent looks the text up.
        string key = (string)node["title"]["key"];
        string type = (string)node["title"]["type"];
        loadedEvent.title.AddContentBulk(GetAllTextContent(key, type));
        loadedEvent.title.ChangeTranslationKey(key);
        loadedEvent.title.ChangeTranslationType(type);

        key = (string)node["dialog"]["key"];
        type = (string)node["dialog"]["type"];
        loadedEvent.dialog.AddContentBulk(GetAllTextContent(key, type));
        loadedEvent.dialog.ChangeTranslationKey(key);
        loadedEvent.dialog.ChangeTranslationType(type);

        if (node["battle"] != null) {
            // A missing win or lose ID stays an empty string. The battle stores it empty, and it
            // is not followed.
            string winEventID = "";
            string loseEventID = "";

            if (node["battle"]["winID"] != null) {
                winEventID = (string)node["battle"]["winID"];
            }
            if (node["battle"]["loseID"] != null) {
                loseEventID = (string)node["battle"]["loseID"];
            }

            loadedEvent.battle = new TG_Event.Battle((string)node["battle"]["battleID"], winEventID, loseEventID);
            List<string> resultEventID = new List<string>();

            if (winEventID != "") {
                resultEventID.Add(winEventID);
            }

            if (loseEventID != "") {
                resultEventID.Add(loseEventID);
            }


            for (int i = 0; i < resultEventID.Count; i++) {
                string eventIDResult = resultEventID[i];

                // The ID is claimed before the recursive call, so a chain that leads back here
                // ends.
                if (!loadedEventIDList.Contains(eventIDResult)) {
                    loadedEventIDList.Add(eventIDResult);

                    SimpleJSON.JSONNode eventData = null;

                    foreach (SimpleJSON.JSONNode jsonNode in contentJsonNodeList) {
                        if (jsonNode["data"][eventIDResult] != null) {
                            eventData = jsonNode["data"][eventIDResult];
                        }
                    }

                    if (eventData != null) {
                        // Chained events are added as passages only; they are never registered as
                        // starters here.
                        eventDatabase.AddEventPassage(LoadEventNode(eventIDResult, eventData));
                    } else {
                        Debug.Log("KEY " + eventIDResult + " FOR BATTLE RESULT AT " + eventID + " DOES NOT EXIST!");
                    }
                }
            }

        }

        if (node["shop"] != null) {
            // Both shop outcome IDs are stored on the shop and then followed like battle results,
            // skipping any that are null or empty.
            loadedEvent.shop = new TG_Event.Shop((string)node["shop"]["buy"], (string)node["shop"]["noBuy"]);
            
            List<string> resultEventID = new List<string>();
            resultEventID.Add((string)node["shop"]["buy"]);
            resultEventID.Add((string)node["shop"]["noBuy"]);
            
            for (int i = 0; i < resultEventID.Count; i++) {
                string eventIDResult = resultEventID[i];
                if (!string.IsNullOrEmpty(eventIDResult) && !loadedEventIDList.Contains(eventIDResult)) {
                    loadedEventIDList.Add(eventIDResult);

                    SimpleJSON.JSONNode eventData = null;

                    foreach (SimpleJSON.JSONNode jsonNode in contentJsonNodeList) {
                        if (jsonNode["data"][eventIDResult] != null) {
                            eventData = jsonNode["data"][eventIDResult];
                        }
                    }

                    if (eventData != null) {
                        eventDatabase.AddEventPassage(LoadEventNode(eventIDResult, eventData));
                    } else {
                        Debug.Log("KEY " + eventIDResult + " FOR BATTLE RESULT AT " + eventID + " DOES NOT EXIST!");
                    }
                }
            }
        }

        // For each choice: collect its requirement strings, collect its weighted target events and
        // build any that are unclaimed, then add the choice with text resolved from its own dialog
        // key and type.
        for (int i = 0; i < node["choice"].Count; i++) {
            List<string> allReq = new List<string>();
            for (int j = 0; j < node["choice"][i]["require"].Count; j++) {
                allReq.Add((string)node["choice"][i]["require"][j]);
            }

            List<TG_Event.TargetEvent> targetEventIds = new List<TG_Event.TargetEvent>();
            for (int j = 0; j < node["choice"][i]["target_events"].Count; j++) {
                string targetEventId = (string) node["choice"][i]["target_events"][j]["target_event_id"];
                TG_Event.TargetEvent targetEvent = new TG_Event.TargetEvent();

                targetEvent.targetEventId = targetEventId;
                // Each target carries its own chance value, read as an int from the file.
                targetEvent.chance = (int) node["choice"][i]["target_events"][j]["chance"];

                targetEventIds.Add(targetEvent);

                // A target is recorded on the choice whether or not its content exists. A missing
                // one is only logged.
                if (!loadedEventIDList.Contains(targetEventId)) {
                    loadedEventIDList.Add(targetEventId);

                    SimpleJSON.JSONNode eventData = null;

                    foreach (SimpleJSON.JSONNode jsonNode in contentJsonNodeList) {
                        if (jsonNode["data"][targetEventId] != null) {
                            eventData = jsonNode["data"][targetEventId];
                        }
                    }

                    if (eventData != null) {
                        eventDatabase.AddEventPassage(LoadEventNode(targetEventId, eventData));
                    } else {
                        Debug.Log("KEY " + targetEventId + " FOR CHOICE AT " + eventID + " DOES NOT EXIST!");
                    }
                }
            }

            key = (string)node["choice"][i]["dialog"]["key"];
            type = (string)node["choice"][i]["dialog"]["type"];
            string choiceID = (string)node["choice"][i]["choice_id"];

            loadedEvent.AddEventChoice(choiceID, allReq, GetAllTextContent(key, type), targetEventIds, type, key);
        }

        List<string> commands = new List<string>();
        // Commands are kept as raw strings in file order and replace the event's command list.
        for (int i = 0; i < node["command"].Count; i++) {
            commands.Add((string)node["command"][i]);
        }
        loadedEvent.ChangeCommands(commands);

        return loadedEvent;
    } 

    /// <summary>
    /// Builds a scenario from its node: title and description text, game mode, per-sector data, and
    /// optional enemy relics per sector. Unlike event loading, the event IDs referenced here are
    /// stored as strings and are not built or claimed.
    /// </summary>
    public TG_Scenario LoadScenarioNode(string scenarioID, SimpleJSON.JSONNode node) {
        TG_Scenario loadedScenario = new TG_Scenario();
        loadedScenario.scenario_id = scenarioID;
        loadedScenario.config_id = (string)node["configID"];

        //Add Title Content
        string key = (string)node["title"]["key"];
        string type = (string)node["title"]["type"];
        loadedScenario.title.AddContentBulk(GetAllTextContent(key, type));
        loadedScenario.title.ChangeTranslationKey(key);
        loadedScenario.title.ChangeTranslationType(type);

        //Add Desc Content
        key = (string)node["desc"]["key"];
        type = (string)node["desc"]["type"];
        loadedScenario.desc.AddContentBulk(GetAllTextContent(key, type));
        loadedScenario.desc.ChangeTranslationKey(key);
        loadedScenario.desc.ChangeTranslationType(type);

        // A gamemode string that matches neither CAMPAIGN nor ENDLESS leaves the scenario's
        // default mode.
        if (node["gamemode"] == TG_GameMode.CAMPAIGN.ToString()) {
            loadedScenario.gameMode = TG_GameMode.CAMPAIGN;
        } else if (node["gamemode"] == TG_GameMode.ENDLESS.ToString()) {
            loadedScenario.gameMode = TG_GameMode.ENDLESS;
        }

        for (int i = 0; i < node["sector_data"].Count; i++) {
            TG_Scenario.TG_SectorData tempSectorData = new TG_Scenario.TG_SectorData();

            tempSectorData.bossID = node["sector_data"][i]["bossID"];
            tempSectorData.sectorDataID = node["sector_data"][i]["sector_data_id"];

            for (int j = 0; j < node["sector_data"][i]["biome"].Count; j++) {
                TG_Biome.Biome biome = TG_Biome.GetBiomeByID(node["sector_data"][i]["biome"][j]);

                // A biome ID listed twice for one sector is kept once.
                if (!tempSectorData.biomeList.Contains(biome)) {
                    tempSectorData.biomeList.Add(biome);
                }
            }

            for (int j = 0; j < node["sector_data"][i]["custom_event"].Count; j++) {
                // index must be present and numeric. int.Parse throws otherwise, and the scenario
                // import stops at this entry.
                int index = int.Parse(node["sector_data"][i]["custom_event"][j]["index"]);

                // When the cast gives null, the sector number falls back to 1.
                int sectorId = int.Parse((string)node["sector_data"][i]["custom_event"][j]["sector"] ?? "1");
                string targetEventId = node["sector_data"][i]["custom_event"][j]["target_event_id"];

                //OPTIONAL KEYS
                var targetCommanders = node["sector_data"][i]["custom_event"][j]["target_commanders"].AsArray;
                
                // target_commanders is optional. When it is absent, AsArray gives null and the
                // commander list stays empty.
                var targetComList = new List<string>();
                if (targetCommanders != null) {
                    for (int k = 0; k < targetCommanders.Count; k++) {
                        targetComList.Add(targetCommanders[k]);
                    }
                }

                TG_Scenario.TG_CustomScenarioEvent tempCustomEvent = new TG_Scenario.TG_CustomScenarioEvent(index, sectorId, targetEventId, targetComList);
                tempSectorData.customEventList.Add(tempCustomEvent);
            }

            for (int j = 0; j < node["sector_data"][i]["elite_event"].Count; j++) {
                tempSectorData.eliteEventIds.Add(node["sector_data"][i]["elite_event"][j]);
            }

            for (int j = 0; j < node["sector_data"][i]["boss_event"].Count; j++) {
                tempSectorData.bossEventIds.Add(node["sector_data"][i]["boss_event"][j]);
            }

            // Each sector has one end event ID, stored as read.
            tempSectorData.sectorEndEventId = node["sector_data"][i]["sector_end_event"];

            loadedScenario.sectorDataList.Add(tempSectorData);
        }

        // Enemy relics are optional. When present, each entry gives a sector number and a list of
        // amount and relic ID pairs, and the whole list is sorted once after every entry is read.
        if (node["enemy_relic"] != null) {
            for (int i = 0; i < node["enemy_relic"].Count; i++) {
                TG_Scenario.TG_SectorEnemyRelic sectorEnemyRelic = new TG_Scenario.TG_SectorEnemyRelic();

                int sectorNum = int.Parse(node["enemy_relic"][i]["sector"]);
                sectorEnemyRelic.sectorNum = sectorNum;

                for (int j = 0; j < node["enemy_relic"][i]["relic_data"].Count; j++) {
                    // Amounts are parsed with int.Parse, so a missing or non-numeric amount
                    // throws.
                    int amount = int.Parse(node["enemy_relic"][i]["relic_data"][j]["amount"]);
                    string relicID = node["enemy_relic"][i]["relic_data"][j]["relicID"];

                    TG_Scenario.TG_EnemyRelicData enemyRelicData = new TG_Scenario.TG_EnemyRelicData(amount, relicID);
                    sectorEnemyRelic.enemyRelicDataList.Add(enemyRelicData);
                }

                loadedScenario.sectorEnemyRelicList.Add(sectorEnemyRelic);
            }

            loadedScenario.SortEnemyRelicData();
        }

        return loadedScenario;
    }

    /// <summary>
    /// Resolves a text key into one entry per language. For "mod", the first dialog file containing
    /// the key supplies every language code and text pair, and the search stops there. For "I2",
    /// the localizer is asked for each available language. Both branches sit inside the loop over
    /// dialog files, so with no dialog file imported the result is empty for either type.
    /// </summary>
    public List<TG_TextContent.ContentText> GetAllTextContent(string textContentID, string type) {
        List<TG_TextContent.ContentText> allContentText = new List<TG_TextContent.ContentText>();
        foreach (SimpleJSON.JSONNode node in textContentNodeGroupList) {
            //Determine if to use mod translation method or I2 method
            if (type == "mod") {
                if (node["data"][textContentID] != null) {
                    foreach (KeyValuePair<string, SimpleJSON.JSONNode> child in node["data"][textContentID].AsObject) {
                        TG_TextContent.ContentText tempContentText = new TG_TextContent.ContentText(child.Key, (string)child.Value);
                        allContentText.Add(tempContentText);
                    }
                    // Stops at the first dialog file holding the key, so later files cannot add to
                    // or replace its languages.
                    break;
                }
            } else if(type == "I2") {
                foreach (TG_Languages.LanguageGroup languageGroup in TG_Languages.availableLanguages) {
                    string languageName = languageGroup._LangName;
                    string languageCode = languageGroup._LangCode;

                    // The translation is looked up by language name but stored under language
                    // code.
                    string translatedText = TG_Localizer.GetTranslation(textContentID, languageName);
                    TG_TextContent.ContentText tempContentText = new TG_TextContent.ContentText(languageCode, translatedText);
                    allContentText.Add(tempContentText);
                }
            } else {
                // An unknown type is logged once per dialog file and adds nothing to the result.
                Debug.Log("UNKNOWN TRANSLATION TYPE FOR KEY " + type + " FOR" + textContentID);
            }
        }
        return allContentText;
    }

    /// <summary>
    /// Writes the edited text under the key and language in every loaded dialog file, not only the
    /// one that first held the key.
    /// </summary>
    public void ModifyTextContent_Mod(string textContentID, string editedText, string languageCode) {
        foreach (SimpleJSON.JSONNode node in textContentNodeGroupList) {
            node["data"][textContentID][languageCode] = editedText;
        }
    }

    /// <summary>
    /// Renames a text key in each dialog file that holds it. The node is stored under the new key
    /// before the old key is removed, so its text stays reachable; an existing entry under the new
    /// key is replaced.
    /// </summary>
    public void SwitchTextContent_Mod(string oldTextContentID, string newTextContentID) {
        foreach(SimpleJSON.JSONNode node in textContentNodeGroupList) {
            if (node["data"][oldTextContentID] != null) {
                SimpleJSON.JSONNode textContentData = node["data"][oldTextContentID];

                node["data"][newTextContentID] = textContentData;
                node["data"].Remove(oldTextContentID);
            }
        }
    }

    /// <summary>
    /// Duplicates a key's text. Serialising and reparsing gives the new key its own node tree, so a
    /// later edit to one key does not change the other. Each file lacking the old key logs a
    /// message, so with several dialog files the message can appear even when the copy succeeded in
    /// another file.
    /// </summary>
    public void CopyTextContent_Mod(string oldTextContentID, string newTextContentID) {
        foreach (SimpleJSON.JSONNode node in textContentNodeGroupList) {
            if (node["data"][oldTextContentID] != null) {
                SimpleJSON.JSONNode textContentData = node["data"][oldTextContentID];

                node["data"][newTextContentID] = SimpleJSON.JSON.Parse(textContentData.ToString());
            } else {
                Debug.Log("Text Content Missing");
            }
        }
    }

    /// <summary>
    /// Removes the key from every loaded dialog file; files without it are left as they are.
    /// </summary>
    public void RemoveTextContent_Mod(string textContentID) {
        for(int i = textContentNodeGroupList.Count - 1; i >= 0; i--) {
            textContentNodeGroupList[i]["data"].Remove(textContentID);
        }
    }


    #endregion Loading

    /// <summary>
    /// Pairs an image ID with its sprite. The Serializable attribute lets Unity store it in the
    /// serialized fields of other components and show it in the inspector.
    /// </summary>
    [Serializable]
    public class ImageContainer {
        public string _imageID;
        public Sprite _sprite;

        public ImageContainer(string imageID, Sprite sprite) {
            _imageID = imageID;
            _sprite = sprite;
        }
    }
}
