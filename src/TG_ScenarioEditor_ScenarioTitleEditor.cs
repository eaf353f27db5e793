/*
 * Drives a panel that creates, renames, clones and deletes scenarios, and keeps three stores in
 * step: the scenarioDatabase objects, and the scenario and text-content JSON held as TextAssets on
 * TG_ScenarioEditor.targetModule. Buttons wired in Start lead to PrepareConfirmChangeTitle, which
 * checks the typed title and then runs AddNewScenario or ChangeScenarioID, chosen by the state a
 * Show method set. Every data method parses the module's assets afresh, edits the parsed tree and
 * writes it back to Unity assets or to the mod folder, as TG_ScenarioEditor.targetFolder says.
 * originalScenarioID is the shared anchor, so ShowTitleEditor_Create or ShowTitleEditor_Edit must
 * run before any action.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SimpleJSON;

public class TG_ScenarioEditor_ScenarioTitleEditor : MonoBehaviour
{
    /// <summary>
    /// Picks what PrepareConfirmChangeTitle does on submit: CREATE adds a new scenario, and EDIT
    /// renames the one in originalScenarioID.
    /// </summary>
    public enum State
    {
        CREATE,
        EDIT
    }

    public State state;

    /// <summary>
    /// The ID the panel acts on. It is empty in CREATE mode and is updated after a rename, so later
    /// delete, clone or edit clicks target the new ID.
    /// </summary>
    private string originalScenarioID;

    [SerializeField] TG_SO_ScenarioDatabase scenarioDatabase;
    [SerializeField] TG_JSONManager jsonManager;

    [Header("UI")]
    [SerializeField] private TG_TitleEditorBase titleEditorUI;

    /// <summary>
    /// Set by Init. EditScenario calls it with originalScenarioID.
    /// </summary>
    public Action<string> _OnEditScenarioClick;
    /// <summary>
    /// Replaced by each Show call. It is invoked after create, rename, delete, clone and Confirm,
    /// and every call site checks it for null first.
    /// </summary>
    public Action _OnClose;

    void Start()
    {
        titleEditorUI.editButton.onClick.AddListener(EditScenario);

        titleEditorUI.changeTitleButton.onClick.AddListener(() =>
        {
            titleEditorUI.ToggleTitleEditor(true);
        });


        // The save button (EDIT) and the create button (CREATE) both go here. The method branches
        // on state, not on which button was clicked.
        titleEditorUI.saveTitleChangesButton.onClick.AddListener(PrepareConfirmChangeTitle);
        titleEditorUI.cancelTitleChangeButton.onClick.AddListener(() =>
        {
            titleEditorUI.ToggleTitleEditor(false);
        });

        titleEditorUI.createButton.onClick.AddListener(PrepareConfirmChangeTitle);

        titleEditorUI.confirmButton.onClick.AddListener(Confirm);
        titleEditorUI.deleteButton.onClick.AddListener(DeleteScenario);
        titleEditorUI.cloneButton.onClick.AddListener(CloneScenario);

        // Typing clears the red highlight that PrepareConfirmChangeTitle sets on a rejected title.
        // The warning text stays until a submit passes.
        titleEditorUI.titleInputField.onValueChanged.AddListener((string newValue) =>
        {
            titleEditorUI.titleInputField.image.color = Color.white;
        });
    }

    /// <summary>
    /// If Init is never called, an edit click only hides the panel.
    /// </summary>
    public void Init(Action<string> OnEditScenarioClick)
    {
        _OnEditScenarioClick = OnEditScenarioClick;
    }

    /// <summary>
    /// Puts the panel into create mode: only the create button shows, the input is emptied and
    /// focused, and originalScenarioID is emptied so the duplicate check applies to any typed
    /// title.
    /// </summary>
    public void ShowTitleEditor_Create(Action onClose)
    {
        state = State.CREATE;

        titleEditorUI.ToggleTitleEditor(false);

        titleEditorUI.changeTitleButton.gameObject.SetActive(false);
        titleEditorUI.titleInputField.gameObject.SetActive(true);
        titleEditorUI.titleWarningText.gameObject.SetActive(true);

        titleEditorUI.editButton.gameObject.SetActive(false);
        titleEditorUI.deleteButton.gameObject.SetActive(false);
        titleEditorUI.createButton.gameObject.SetActive(true);
        titleEditorUI.cloneButton.gameObject.SetActive(false);
        
        _OnClose = onClose;

        this.gameObject.SetActive(true);

        originalScenarioID = "";

        titleEditorUI.currentTitleText.text = "Current Scenario ID : <i>NEW</i>";

        titleEditorUI.titleInputField.text = "";
        // ActivateInputField plus Select put the caret in the field, so typing can start at once.
        titleEditorUI.titleInputField.ActivateInputField();
        titleEditorUI.titleInputField.Select();
    }

    /// <summary>
    /// Puts the panel into edit mode for scenarioTitle, which becomes originalScenarioID. The input
    /// is prefilled with it, so submitting it unchanged passes the check. AddNewScenario also calls
    /// this to move straight into editing the scenario it made.
    /// </summary>
    public void ShowTitleEditor_Edit(string scenarioTitle, Action onClose)
    {
        state = State.EDIT;

        titleEditorUI.ToggleTitleEditor(false);

        titleEditorUI.editButton.gameObject.SetActive(true);
        titleEditorUI.deleteButton.gameObject.SetActive(true);
        titleEditorUI.createButton.gameObject.SetActive(false);
        titleEditorUI.cloneButton.gameObject.SetActive(true);

        _OnClose = onClose;

        this.gameObject.SetActive(true);

        originalScenarioID = scenarioTitle;

        titleEditorUI.currentTitleText.text = "Current Scenario ID : " + originalScenarioID;

        titleEditorUI.titleInputField.text = originalScenarioID;
    }

    /// <summary>
    /// Rejects an empty title, and a title used by another scenario. Keeping the current ID is
    /// allowed because the duplicate test is skipped when the text equals originalScenarioID.
    /// Example: editing "Tundra" and submitting "Tundra" passes; submitting "Desert" when
    /// CheckIfScenarioWithSameIDExist reports it turns the field red and returns.
    /// </summary>
    public void PrepareConfirmChangeTitle()
    {
        if (string.IsNullOrEmpty(titleEditorUI.titleInputField.text))
        {
            titleEditorUI.titleWarningText.text = "Title can't be empty!";
            titleEditorUI.titleInputField.image.color = Color.red;
            return;
        }

        if (originalScenarioID != titleEditorUI.titleInputField.text && scenarioDatabase.CheckIfScenarioWithSameIDExist(titleEditorUI.titleInputField.text))
        {
            titleEditorUI.titleWarningText.text = "That title already exist!";
            titleEditorUI.titleInputField.image.color = Color.red;
            return;
        }

        titleEditorUI.titleInputField.image.color = Color.white;
        titleEditorUI.titleWarningText.text = "";

        if (state == State.CREATE)
        {
            AddNewScenario();
        }
        else if(state == State.EDIT)
        {
            ChangeScenarioID();
        }

        // Runs after the create or rename has saved. For a new scenario, AddNewScenario has
        // already switched the panel to edit mode.
        if (_OnClose != null)
        {
            _OnClose();
        }

        titleEditorUI.ToggleTitleEditor(false);
    }

    /// <summary>
    /// Written as configID into each scenario that AddNewScenario makes.
    /// </summary>
    string defaultConfigID = "MapNodeConfiguration_Campaign";
    // MapNodeConfiguration_Campaign
    public void AddNewScenario()
    {
        // Builds a campaign scenario named by the input text, with translation keys name +
        // "_title" and name + "_desc" (for example, "Tundra" gives "Tundra_title"), one default
        // snow sector and one enemy relic sector with no relics. Both JSON files are parsed first,
        // edited in memory, then saved together after the database is updated.
        JSONNode jsonFile_Scenario = JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);
        JSONNode jsonFile_Dialog = JSON.Parse(TG_ScenarioEditor.targetModule.dialogAsset.text);

        var scenarioName = titleEditorUI.titleInputField.text;
        

        // Create new TG_Scenario Instance
        TG_Scenario newSceanario = new TG_Scenario();
        newSceanario.scenario_id = scenarioName;
        newSceanario.gameMode = TG_GameMode.CAMPAIGN;
        string title_translation_key = scenarioName + "_title";
        string dialog_translation_key = scenarioName + "_desc";

        // English placeholder content is added first. The title and desc are then pointed at the
        // mod translation keys that the dialog JSON and jsonManager fill below.
        newSceanario.title.AddContent(new TG_TextContent.ContentText("en", "default_title"));
        newSceanario.desc.AddContent(new TG_TextContent.ContentText("en", "default_desc"));

        newSceanario.title.ChangeTranslationKey(title_translation_key);
        newSceanario.title.ChangeTranslationType("mod");

        newSceanario.desc.ChangeTranslationKey(dialog_translation_key);
        newSceanario.desc.ChangeTranslationType("mod");

        // Create Json File for Scenario

        jsonFile_Scenario["data"][scenarioName]["gamemode"] = "CAMPAIGN";
        // SimpleJSON creates the missing data entry, and its nested title and desc objects, on
        // these chained assignments, so no node has to be built first.
        jsonFile_Scenario["data"][scenarioName]["configID"] = defaultConfigID;

        jsonFile_Scenario["data"][scenarioName]["title"]["type"] = "mod";
        jsonFile_Scenario["data"][scenarioName]["title"]["key"] = title_translation_key;

        jsonFile_Scenario["data"][scenarioName]["desc"]["type"] = "mod";
        jsonFile_Scenario["data"][scenarioName]["desc"]["key"] = dialog_translation_key;

        // Create Json file for SectorData

        JSONArray sector_data_JsonArray = new JSONArray();

        var sectorData_JsonObject = new JSONObject();

        // Biome IDs go into the JSON through TG_Biome.GetIDByBiome, as GetJSONObjectFromSectorData
        // does in the sector editor.
        var biome_heck = new JSONArray();
        biome_heck.Add(TG_Biome.GetIDByBiome(TG_Biome.Biome.SNOW));

        string sectorData_id = "sector_data_1";
        sectorData_JsonObject["sector_data_id"] = sectorData_id;
        sectorData_JsonObject["biome"] = biome_heck;
        sectorData_JsonObject["bossID"] = "boss_balderdash";
        sectorData_JsonObject["custom_event"] = new JSONArray();

        JSONArray heck = new JSONArray();
        heck.Add("boss_snow_start_1");
        sectorData_JsonObject["elite_event"] = heck;

        JSONArray heck_2 = new JSONArray();
        heck_2.Add("boss_snow_start_3");
        sectorData_JsonObject["boss_event"] = heck_2;

        sectorData_JsonObject["sector_end_event"] = "event_gamestart_notutorial_1";

        sector_data_JsonArray.Add(sectorData_JsonObject);

        // ----- Make changes to the actual scenario List ----

        TG_Scenario.TG_SectorData sectorData = new TG_Scenario.TG_SectorData();
        // The in-memory sector carries the same ID, biome, boss and event lists as the JSON object
        // above.
        sectorData.sectorDataID = sectorData_id;
        sectorData.biomeList = new List<TG_Biome.Biome>() {TG_Biome.Biome.SNOW};
        sectorData.bossID = "boss_balderdash";
        sectorData.customEventList = new List<TG_Scenario.TG_CustomScenarioEvent>();
        sectorData.bossEventIds = new List<string>() {"boss_snow_start_3"};
        sectorData.eliteEventIds = new List<string>() {"boss_snow_start_1"};
 
        newSceanario.sectorDataList = new List<TG_Scenario.TG_SectorData>() {sectorData};

        jsonFile_Scenario["data"][scenarioName]["sector_data"] = sector_data_JsonArray;
        
        // Create Json File for EnemyData

        JSONArray enemyRelicArray = new JSONArray();

        JSONObject sectorEnemyData = new JSONObject();
        // The sector number is stored as a string, matching how custom events write their sector.
        sectorEnemyData["sector"] = "1";
        sectorEnemyData["relic_data"] = new JSONArray();
        
        enemyRelicArray.Add(sectorEnemyData);

        jsonFile_Scenario["data"][scenarioName]["enemy_relic"] = enemyRelicArray;

        // Create Json File for Translation/Text Content

        jsonFile_Dialog["data"][title_translation_key]["en"] = "default_scenario_title";
        jsonFile_Dialog["data"][dialog_translation_key]["en"] = "default_scenario_desc";

        // The database gets the scenario before any file is written.
        scenarioDatabase.AddNewScenario(newSceanario);

        // Save and replace the scenario and text content asset 

        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.UNITY_ASSETS)
        {
            // UNITY_ASSETS passes the module's existing TextAssets, with the new JSON, to
            // SaveTextFile_Base.
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.dialogAsset, jsonFile_Dialog.ToString());
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, jsonFile_Scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            // MOD writes text_content.json and scenario_base.json in the mod folder's json
            // directory. It then replaces the module's assets with TextAssets built from the
            // returned strings. Later methods parse targetModule's asset text, so without the
            // replacement they would start from the old JSON.
            string text_content_path = TG_EditorUtility.SaveTextFile_Mod( Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "text_content.json"), jsonFile_Dialog.ToString());
            TG_ScenarioEditor.targetModule.dialogAsset = new TextAsset(text_content_path);

            string scenario_base_path = TG_EditorUtility.SaveTextFile_Mod( Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), jsonFile_Scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(scenario_base_path);
        }

        // jsonManager gets the same placeholder English text for each key as the dialog JSON.
        jsonManager.ModifyTextContent_Mod(title_translation_key, "default_scenario_title", "en");
        jsonManager.ModifyTextContent_Mod(dialog_translation_key, "default_scenario_desc", "en");

        // Switches the panel to edit mode for the new scenario, keeping the close callback that
        // PrepareConfirmChangeTitle then invokes.
        ShowTitleEditor_Edit(scenarioName, _OnClose);
    }

    /// <summary>
    /// Removes originalScenarioID from the database and from the scenario JSON, then closes the
    /// panel. Only the scenario file is written; the text-content JSON is not loaded here.
    /// </summary>
    public void DeleteScenario()
    {
        JSONNode jsonFile_Scenario = JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);

        scenarioDatabase.DeleteScenarioByID(originalScenarioID);        
        jsonFile_Scenario["data"].Remove(originalScenarioID);

        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.UNITY_ASSETS)
        {
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, jsonFile_Scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            string scenario_base_path = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), jsonFile_Scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(scenario_base_path);
        }

        // Return to selection screen
        if (_OnClose != null)
        {
            _OnClose();
        }

        this.gameObject.SetActive(false);
        
    }

    /// <summary>
    /// Copies the current scenario under originalScenarioID + " - copy". For example, "Tundra"
    /// becomes "Tundra - copy", with keys "Tundra - copy_title" and "Tundra - copy_desc". If
    /// GetScenarioFromPool_All already returns a scenario for that name, only a log line is
    /// written.
    /// </summary>
    public void CloneScenario()
    {
        var newScenarioName = originalScenarioID + " - copy";

        if (scenarioDatabase.GetScenarioFromPool_All(newScenarioName) == null)
        {
            var scenarioToClone = scenarioDatabase.GetScenarioFromPool_All(originalScenarioID);

            JSONNode jsonFile_Scenario = JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);
            JSONNode jsonFile_Dialog = JSON.Parse(TG_ScenarioEditor.targetModule.dialogAsset.text);

            // SimpleJSON makes a missing entry compare equal to null. In that case no copy is
            // added anywhere, yet both files are still saved and the close callback runs.
            if (jsonFile_Scenario["data"][originalScenarioID] != null)
            {
                // create new instance of the scenario
                TG_Scenario scenario_newInstance = new TG_Scenario();
                scenario_newInstance.scenario_id = newScenarioName;
                scenario_newInstance.CopyScenario(scenarioToClone);

                scenarioDatabase.AddNewScenario(scenario_newInstance);

                // copy the new name to json
                JSONNode templateScenario = JSON.Parse(jsonFile_Scenario["data"][originalScenarioID].ToString());
                // templateScenario is a deep copy made by serializing and reparsing the source
                // entry, so rewriting its keys leaves the source scenario's JSON untouched. Only
                // mod-type texts get new keys; other types are kept as they are.
                if (templateScenario["title"]["type"] == "mod")
                {
                    string title_translation_key = (string)templateScenario["title"]["key"];
                    string scenario_new_title_translate_key = newScenarioName + "_title";

                    // -- Change the translation/Text Content Name
                    JSONNode templateScenario_titleContent = jsonFile_Dialog["data"][title_translation_key];
                    // The new key refers to the same dialog node as the old key. Serializing
                    // writes both, so the clone gets its own entry in the saved text.
                    jsonFile_Dialog["data"][scenario_new_title_translate_key] = templateScenario_titleContent;

                    jsonManager.CopyTextContent_Mod(title_translation_key, scenario_new_title_translate_key);

                    templateScenario["title"]["key"] = scenario_new_title_translate_key;
                    scenario_newInstance.title.m_TranslationKey = scenario_new_title_translate_key;
                }

                if (templateScenario["desc"]["type"] == "mod")
                {
                    string desc_translation_key = (string)templateScenario["desc"]["key"];
                    string scenario_new_desc_translate_key = newScenarioName + "_desc";

                    JSONNode templateScenario_descConent = jsonFile_Dialog["data"][desc_translation_key];
                    jsonFile_Dialog["data"][scenario_new_desc_translate_key] = templateScenario_descConent;

                    jsonManager.CopyTextContent_Mod(desc_translation_key, scenario_new_desc_translate_key);

                    templateScenario["desc"]["key"] = scenario_new_desc_translate_key;
                    scenario_newInstance.desc.m_TranslationKey = scenario_new_desc_translate_key;
                }

                // Stored under the new name after both keys were rewritten, so the saved copy
                // points at its own text entries.
                jsonFile_Scenario["data"][newScenarioName] = templateScenario;
            }

            if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.UNITY_ASSETS)
            {
                TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.dialogAsset, jsonFile_Dialog.ToString());
                TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, jsonFile_Scenario.ToString());
            }
            else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
            {
                var text_content_path = TG_EditorUtility.SaveTextFile_Mod( Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "text_content.json"), jsonFile_Dialog.ToString());
                TG_ScenarioEditor.targetModule.dialogAsset = new TextAsset(text_content_path);

                string scenario_base_path = TG_EditorUtility.SaveTextFile_Mod( Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), jsonFile_Scenario.ToString());
                TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(scenario_base_path);
            }

            if (_OnClose != null)
            {
                _OnClose();
            }
        }
        else
        {
            Debug.Log("scenario with same name already exist!");
        }
    }

    /// <summary>
    /// Renames originalScenarioID to the input text in the database and in both JSON files. The
    /// scenario entry and its mod-type text entries move to new keys, and the old keys are removed.
    /// Example: renaming "Tundra" to "Polar" moves "Tundra_title" to "Polar_title" and the data
    /// entry "Tundra" to "Polar". When the ID is unchanged, only the database assignment happens,
    /// and both files are rewritten as parsed.
    /// </summary>
    public void ChangeScenarioID()
    {
        var newScenarioID = titleEditorUI.titleInputField.text;

        var scenario = scenarioDatabase.GetScenarioFromPool_All(originalScenarioID);
        scenario.scenario_id = newScenarioID;

        JSONNode jsonFile_Scenario = JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);
        JSONNode jsonFile_Dialog = JSON.Parse(TG_ScenarioEditor.targetModule.dialogAsset.text);

        if (originalScenarioID != newScenarioID && jsonFile_Scenario["data"][originalScenarioID] != null)
        {
            // Unlike CloneScenario, this is the live node, not a copy. Editing its keys is fine
            // because the old entry is removed below while the node stays reachable under the new
            // ID.
            JSONNode templateScenario = jsonFile_Scenario["data"][originalScenarioID];

            if (templateScenario["title"]["type"] == "mod")
            {
                string title_translation_key = (string)templateScenario["title"]["key"];
                string scenario_new_title_translate_key = newScenarioID + "_title";

                // -- Change the translation/Text Content Name
                JSONNode templateScenario_titleContent = jsonFile_Dialog["data"][title_translation_key];
                // The new key is set before the old one is removed, so the content node is still
                // held when Remove runs.
                jsonFile_Dialog["data"][scenario_new_title_translate_key] = templateScenario_titleContent;
                jsonFile_Dialog["data"].Remove(title_translation_key);

                jsonManager.SwitchTextContent_Mod(title_translation_key, scenario_new_title_translate_key);

                templateScenario["title"]["key"] = scenario_new_title_translate_key;
                scenario.title.m_TranslationKey = scenario_new_title_translate_key;
            }

            if (templateScenario["desc"]["type"] == "mod")
            {
                string desc_translation_key = (string)templateScenario["desc"]["key"];
                string scenario_new_desc_translate_key = newScenarioID + "_desc";

                JSONNode templateScenario_descConent = jsonFile_Dialog["data"][desc_translation_key];
                jsonFile_Dialog["data"][scenario_new_desc_translate_key] = templateScenario_descConent;
                jsonFile_Dialog["data"].Remove(desc_translation_key);

                jsonManager.SwitchTextContent_Mod(desc_translation_key, scenario_new_desc_translate_key);

                templateScenario["desc"]["key"] = scenario_new_desc_translate_key;
                scenario.desc.m_TranslationKey = scenario_new_desc_translate_key;
            }

            // Adding under the new ID must come before removing the old ID. Both keys reference
            // the same node until Remove runs.
            jsonFile_Scenario["data"][newScenarioID] = templateScenario;
            jsonFile_Scenario["data"].Remove(originalScenarioID);
        }

        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.UNITY_ASSETS)
        {
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.dialogAsset, jsonFile_Dialog.ToString());
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, jsonFile_Scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            var text_content_path = TG_EditorUtility.SaveTextFile_Mod( Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "text_content.json"), jsonFile_Dialog.ToString());
            TG_ScenarioEditor.targetModule.dialogAsset = new TextAsset(text_content_path);

            string scenario_base_path = TG_EditorUtility.SaveTextFile_Mod( Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), jsonFile_Scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(scenario_base_path);
        }

        // Later clone, delete and edit clicks act on the new ID.
        originalScenarioID = newScenarioID;

        titleEditorUI.currentTitleText.text = "Current ID: " + originalScenarioID;
    }

    /// <summary>
    /// Closes without changing any data: runs the close callback, then hides the panel.
    /// </summary>
    public void Confirm()
    {
        if (_OnClose != null)
        {
            _OnClose();
        }

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hands the current ID to the callback set by Init, then hides the panel.
    /// </summary>
    public void EditScenario()
    {
        if (_OnEditScenarioClick != null)
        {
            _OnEditScenarioClick(originalScenarioID);
        }

        this.gameObject.SetActive(false);
    }
}
