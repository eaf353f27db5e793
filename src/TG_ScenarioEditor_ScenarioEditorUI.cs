/*
 * Edits one scenario's title, description, game mode and per-sector enemy relics, and writes the
 * changes into the module's scenario JSON and text JSON. ShowScenarioEditor stores the scenario
 * and fills each editor group from it. The save button runs Save, which validates and then calls
 * SaveStoryContent, SaveGameMode and SaveRelicData in turn. Each of these re-parses
 * targetModule.scenarioAsset.text, edits the node under data[scenario_id] and writes the result
 * either to the built-in asset or to the mod folder's json directory, depending on
 * TG_ScenarioEditor.targetFolder. Revert refills the UI from the held scenario without writing
 * anything.
 */
using System.Collections.Generic;
using System.IO;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls over ScenarioJSON
/// </summary>
public class TG_ScenarioEditor_ScenarioEditorUI : MonoBehaviour
{
    /// <summary>
    /// Shown read-only in the inspector; ShowScenarioEditor and ChangeState set it.
    /// </summary>
    [SerializeField]
    [ReadOnly]
    EditMode currEditMode;
    /// <summary>
    /// Only ChangeState writes this, so it holds the mode that was active before the most recent
    /// ChangeState call.
    /// </summary>
    [SerializeField]
    [ReadOnly]
    EditMode prevEditMode;

    public enum EditMode
    {
        PICK_EDIT,
        EDIT_TITLE,
        EDIT_DIALOG,
        EDIT_SECTOR_DATA
    }

    /// <summary>
    /// Set by ShowScenarioEditor and read by every Init and Save method, so ShowScenarioEditor must
    /// run before either button is pressed.
    /// </summary>
    TG_Scenario currentScenario;

    [Space(5f)]
    [Header("Scene References")]
    public TG_JSONManager jsonManager;
    public TG_EditorControlsUI editorControlsUI;

    [Space(5f)]
    [Header("Self References")]
    public TG_SO_Settings SO_Settings;

    [Space(5f)]
    [Header("Controls")]
    public Button saveButton;
    public Button revertButton;
    public Button backButton;

    [Space(5f)]
    [Header("Editor Groups")]
    [SerializeField]
    TG_Editor_UIGroup_TextContent titleEditorUI;
    [SerializeField]
    TG_Editor_UIGroup_TextContent descEditorUI;
    [SerializeField]
    TG_ScenarioEditor_RelicDataEditorUI relicDataEditorUI;
    [SerializeField]
    TG_ScenarioEditor_SectorDataEditor sectorDataEditorUI;


    [Header("Gamemode")]
    public ToggleGroup gamemodeToggleGroup;
    public Toggle gamemodeToggle_campaign;
    public Toggle gamemodeToggle_endless;


    [Space(5f)]
    [Header("Console")]
    [SerializeField]
    Text consoleText;

    void Start()
    {
        Init();
    }
    /// <summary>
    /// Init is called once from Start. Calling it again adds Save and Revert as listeners a second
    /// time, and each click would then run them twice.
    /// </summary>
    public void Init()
    {
        //Set onclicks
        saveButton.onClick.AddListener(Save);
        revertButton.onClick.AddListener(Revert);
    }

    /// <summary>
    /// Show the scenario editor
    /// </summary>
    public void ShowScenarioEditor(TG_Scenario targetScenario)
    {
        // Only the reference is stored. SaveGameMode and SaveRelicData later write their results
        // back into this same object.
        currentScenario = targetScenario;

        // Sets the mode directly rather than through ChangeState, so prevEditMode and the button
        // visibility are left as they were.
        currEditMode = EditMode.PICK_EDIT;

        InitTextContent();
        InitGameModeContent();
        InitEnemyRelic();
        InitSectorData();

        // Clears any validation or save message left from the previous scenario.
        consoleText.text = "";
    }
    #region State Change
    public void ChangeState(EditMode editMode)
    {
        prevEditMode = currEditMode;
        currEditMode = editMode;

        // Only PICK_EDIT has a case here. Any other mode only records the transition and leaves
        // the buttons as they are.
        switch(editMode)
        {
            case EditMode.PICK_EDIT:
                saveButton.gameObject.SetActive(true);
                revertButton.gameObject.SetActive(true);
                break;
        }
    }
    #endregion

    #region Init 
    public void InitTextContent()
    {
        //Init Title
        TG_TextContent tC = currentScenario.title;
        // Shows the title text for the language currently set in SO_Settings, together with its
        // translation type and key.
        titleEditorUI.InitEditorContent(tC.GetContent(SO_Settings.m_CurrentLanguage._LangCode),tC.m_TranslationType, tC.m_TranslationKey);
        //Init Desc
        tC = currentScenario.desc;
        descEditorUI.InitEditorContent(tC.GetContent(SO_Settings.m_CurrentLanguage._LangCode), tC.m_TranslationType, tC.m_TranslationKey);
    }
    public void InitGameModeContent()
    {
        // If gameMode is neither CAMPAIGN nor ENDLESS, both toggles keep their previous state.
        if (currentScenario.gameMode == TG_GameMode.CAMPAIGN)
        {
            gamemodeToggle_campaign.isOn = true;
            gamemodeToggle_endless.isOn = false;
        }else if(currentScenario.gameMode == TG_GameMode.ENDLESS)
        {
            gamemodeToggle_campaign.isOn = false;
            gamemodeToggle_endless.isOn = true; 
        }
    }
    public void InitEnemyRelic()
    {
        relicDataEditorUI.InitRelicDataList(currentScenario.sectorEnemyRelicList);
    }
    public void InitSectorData()
    {
        sectorDataEditorUI.Init(currentScenario);
    }
    #endregion
    /// <summary>
    /// Runs every check before returning, so all problems are reported together. For example, a
    /// relic error "X" combined with zero sector entries puts "XYou need to make at least one
    /// sector data!" in the console, because the messages are joined with no separator. When every
    /// check passes, the console is set to an empty string.
    /// </summary>
    public bool CheckIfAllFieldIsAllowed()
    {
        bool b_Result = true;

        string errorTemp = "";
        string tempReturn = "";

        // An empty or null string from the relic editor means its inputs are valid. Any other text
        // is treated as an error message.
        tempReturn = relicDataEditorUI.CheckIfInputValuesAreCorrect();
        if (!string.IsNullOrEmpty(tempReturn))
        {
            b_Result = false;
            errorTemp += tempReturn;
        }

        if(sectorDataEditorUI.GetSectorDataListCount() <= 0)
        {
            b_Result = false;
            errorTemp += "You need to make at least one sector data!";
        }


        consoleText.text = errorTemp;
        return b_Result;
    }
    #region Controls
    /// <summary>
    /// Internally make Changes, then request externally for save.
    /// </summary>
    public void Save()
    {
        // Nothing is written unless validation passes. When it fails, the console keeps the error
        // text set by the check.
        if(CheckIfAllFieldIsAllowed())
        {
            //Save descs
            SaveStoryContent("desc",descEditorUI.GetEditorTextContent(), descEditorUI.GetTranslationType());
            //Save title
            SaveStoryContent("title", titleEditorUI.GetEditorTextContent(), titleEditorUI.GetTranslationType());
            //Save gamemode
            if (gamemodeToggle_campaign.isOn)
            {
                // If neither toggle is on, SaveGameMode is skipped and the stored game mode stays
                // unchanged.
                SaveGameMode(TG_GameMode.CAMPAIGN);
            }else if (gamemodeToggle_endless.isOn)
            {
                SaveGameMode(TG_GameMode.ENDLESS);
            }
            //Save relic data
            SaveRelicData(relicDataEditorUI.GetSectorEnemyRelicList());
            //Save Sector data (This is automatically handled. Since the sectorDataEditorUI references the scenario itself.
            
            //log
            consoleText.text = "Scenario Saved";
        }
    }
    /// <summary>
    /// savetarget can only be "title", or "desc".
    /// </summary>
    public void SaveStoryContent(string savetarget, string content, string translationType)//"I2", and "mod"                                                                                         
    {
        ////Data
        string langCode = SO_Settings.m_CurrentLanguage._LangCode;
        // The scenario ID chooses the data[scenario_id] node in the scenario JSON and identifies
        // the scenario in the jsonManager calls.
        string scenarioID = currentScenario.scenario_id;

        //Open the text json file
        var json_scenario = SimpleJSON.JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);
        // The text JSON is parsed on both branches. Only the "mod" branch edits it, but both
        // branches write it back.
        var json_text = SimpleJSON.JSON.Parse(TG_ScenarioEditor.targetModule.dialogAsset.text);

        //Makes a handler that references the json object,
        SimpleJSON.JSONNode jsonNodeHandler = null;
        TG_TextContent tTextContentHandler = null;
        if(savetarget == "desc")
        {
            jsonNodeHandler = json_scenario["data"][currentScenario.scenario_id]["desc"];
            tTextContentHandler = currentScenario.desc;
        }else if(savetarget == "title")
        {
            jsonNodeHandler = json_scenario["data"][currentScenario.scenario_id]["title"];
            tTextContentHandler = currentScenario.title;
        }
        // A translationType other than "I2" or "mod" writes nothing.
        if (translationType == "I2")
        {
            ////Edit Json Objects
            //meta changes
            jsonNodeHandler["type"] = "I2";

            // On the I2 branch, the key comes from the editor's I2 key input field, and the
            // content parameter is not used.
            if (savetarget == "desc")
            {
                //Make changes on runtime referenced scenario
                jsonManager.ModifyScenarioDescTextContentInDatabase_I2(scenarioID, descEditorUI.translationI2KeyInputField.text);
                //Content changes
                jsonNodeHandler["key"] = descEditorUI.translationI2KeyInputField.text;
            }else if(savetarget == "title")
            {
                //Make changes on runtime referenced scenario
                jsonManager.ModifyScenarioTitleTextContentInDatabase_I2(scenarioID, titleEditorUI.translationI2KeyInputField.text);
                //Content changes
                jsonNodeHandler["key"] = titleEditorUI.translationI2KeyInputField.text;

            }

            ////Save Json Objects
            if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.Builtin)//Savebacks for builtin right here!
            {
                // For built-in targets, SaveTextFile_Base receives the existing TextAssets
                // together with their new JSON text.
                TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.dialogAsset, json_text.ToString());
                TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, json_scenario.ToString());
            }
            else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
            {
                //Savebacks for mod folder
                string tPath = "";
                // For mod targets, the files go to <mod_folderPath>/json/text_content.json and
                // scenario_base.json.
                tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "text_content.json"), json_text.ToString());
                // The module's asset is replaced with a new TextAsset built from
                // SaveTextFile_Mod's return value. Later Save steps parse whatever text this asset
                // holds.
                TG_ScenarioEditor.targetModule.dialogAsset = new TextAsset(tPath);

                tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), json_scenario.ToString());
                TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(tPath);
            }

        }
        else if (translationType == "mod")
        {
            ////Edit Json Objects

            //meta changes
            jsonNodeHandler["type"] = "mod";

            //determine mod key
            string tModKey = "";
            // An existing translation key is reused. Without one, a key is built from the scenario
            // ID, for example "s1" becomes "s1_title" or "s1_desc". Both inner branches produce
            // the same key, whatever the current translation type.
            if (string.IsNullOrEmpty(tTextContentHandler.m_TranslationKey) || tTextContentHandler.m_TranslationKey == null)
            {
                if (savetarget == "desc")
                {
                    if (currentScenario.desc.m_TranslationType == "I2")
                    {
                        tModKey = currentScenario.scenario_id + "_desc";
                    }
                    else
                    {
                        tModKey = currentScenario.scenario_id + "_desc";
                    }
                }else if(savetarget == "title")
                {
                    if (currentScenario.title.m_TranslationType == "I2")
                    {
                        tModKey = currentScenario.scenario_id + "_title";
                    }
                    else
                    {
                        tModKey = currentScenario.scenario_id + "_title";
                    }
                }
            }
            else
            {
                tModKey = tTextContentHandler.m_TranslationKey;
            }

            //content changes
            json_text["data"][tModKey][langCode] = content;
            // The scenario node stores only the key, and the text itself lives in the text JSON
            // under data[key].
            jsonNodeHandler["key"] = tModKey;

            ////Save Json Objects
            if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.Builtin)//Savebacks for builtin right here!
            {
                TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.dialogAsset, json_text.ToString());
                TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, json_scenario.ToString());
            }
            else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
            {
                //Savebacks for mod folder
                string tPath = "";
                tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "text_content.json"), json_text.ToString());
                TG_ScenarioEditor.targetModule.dialogAsset = new TextAsset(tPath);

                tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), json_scenario.ToString());
                TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(tPath);
            }

            //Modify jsonManager referenced scenario
            jsonManager.ModifyTextContent_Mod(tModKey, content, langCode);
            if (savetarget == "desc")
            {
                //Modify Scenario editor"d" scenario
                jsonManager.ModifyScenarioDescTextContentInDatabase_Mod(scenarioID, content, langCode, tModKey);
            }else if(savetarget == "title")
            {
                //Modify Scenario editor"d" scenario
                jsonManager.ModifyScenarioTitleTextContentInDatabase_Mod(scenarioID, content, langCode, tModKey);
            }
        }
    }
    public void SaveGameMode(TG_GameMode gameMode)
    {
        ////Data
        string scenarioID = currentScenario.scenario_id;

        //Open the text json file
        var json_scenario = SimpleJSON.JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);

        //Edit Json Objects
        //content changes
        if (gameMode == TG_GameMode.CAMPAIGN)
        {
            // The game mode is stored in the JSON as its uppercase name and is also set on the
            // in-memory scenario, so Revert shows the saved value.
            json_scenario["data"][scenarioID]["gamemode"] = "CAMPAIGN";
            currentScenario.gameMode = TG_GameMode.CAMPAIGN;
        }else if(gameMode == TG_GameMode.ENDLESS)
        {
            json_scenario["data"][scenarioID]["gamemode"] = "ENDLESS";
            currentScenario.gameMode = TG_GameMode.ENDLESS;
        }


        //Save Json Objects
        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.Builtin)//Savebacks for builtin right here!
        {
            // For a value other than CAMPAIGN or ENDLESS, the JSON is left unedited but is still
            // written back.
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, json_scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            //Savebacks for mod folder
            string tPath = "";
            tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), json_scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(tPath);
        }
    }
    /// <summary>
    /// Save the sector enemy relic data into the scenario json
    /// </summary>
    public void SaveRelicData(List<TG_Scenario.TG_SectorEnemyRelic> sectorEnemyRelicList)
    {

        ////Data
        string scenarioID = currentScenario.scenario_id;

        //Open the text json file
        var json_scenario = SimpleJSON.JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);
        
        //Create a new array node
        int scenReleicCounter;
        int relicCounter;
        // Builds a fresh array that replaces the whole enemy_relic node, so any sector missing
        // from the list is removed from the file. An empty list writes an empty array.
        var scenRelicArrayNode = new SimpleJSON.JSONArray();
        for(scenReleicCounter = 0; scenReleicCounter < sectorEnemyRelicList.Count; scenReleicCounter++)
        {
            var jsonSectorRelicData = new SimpleJSON.JSONObject();
            // Numbers are stored as strings. For example, sector 2 with 3 of relic "r" becomes
            // {"sector":"2","relic_data":[{"amount":"3","relicID":"r"}]}.
            jsonSectorRelicData["sector"] = sectorEnemyRelicList[scenReleicCounter].sectorNum.ToString();

            var jsonSectorRelicChildArray = new SimpleJSON.JSONArray(); 
            for(relicCounter = 0; relicCounter < sectorEnemyRelicList[scenReleicCounter].enemyRelicDataList.Count; relicCounter++)
            {
                var jsonRelicData = new SimpleJSON.JSONObject();
                jsonRelicData["amount"] = sectorEnemyRelicList[scenReleicCounter].enemyRelicDataList[relicCounter].amount.ToString();
                jsonRelicData["relicID"] = sectorEnemyRelicList[scenReleicCounter].enemyRelicDataList[relicCounter].enemyRelicID;
                jsonSectorRelicChildArray.Add(jsonRelicData);
            }
            jsonSectorRelicData["relic_data"] = jsonSectorRelicChildArray;

            scenRelicArrayNode.Add(jsonSectorRelicData);
        }

        // Assigning the node replaces the old array under data[scenario_id].
        json_scenario["data"][scenarioID]["enemy_relic"] = scenRelicArrayNode;


        //Save Json Objects
        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.Builtin)//Savebacks for builtin right here!
        {
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, json_scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            //Savebacks for mod folder
            string tPath = "";
            tPath = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), json_scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(tPath);
        }

        // The in-memory list is replaced only after the file has been written, so InitEnemyRelic
        // during a Revert shows the saved list.
        currentScenario.sectorEnemyRelicList = sectorEnemyRelicList;

    }
    /// <summary>
    /// Revert all Values on the current UI (WihtOut saving)
    /// </summary>
    public void Revert()
    {
        // Refills every group from currentScenario, which holds what was last loaded or saved.
        // Unlike ShowScenarioEditor, it leaves the console text and the edit mode unchanged.
        InitTextContent();
        InitGameModeContent();
        InitEnemyRelic();
        InitSectorData();
    }
    #endregion
}
