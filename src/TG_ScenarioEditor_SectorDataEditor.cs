/*
 * Links a sector list view and a single-sector editor view to one TG_Scenario, and writes their
 * changes into that scenario's sector_data array in targetModule's scenario JSON. Awake gives both
 * views their callbacks, and Init must supply the scenario before any save. Saving one sector
 * first rewrites the whole array from the list view. It then replaces the entries that carry the
 * edited sector's old ID with the new data serialized by GetJSONObjectFromSectorData, and writes
 * the file to Unity assets or to the mod folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SimpleJSON;

public class TG_ScenarioEditor_SectorDataEditor : MonoBehaviour
{
    [SerializeField] private TG_ScenarioEditor_SectorDataEditorUI_SectorDataList sectorDataListUI;
    [SerializeField] private TG_ScenarioEditor_SectorDataEditorUI sectorDataEditorUI;

    /// <summary>
    /// Set by Init. Saves and refreshes read and write its sectorDataList, and its scenario_id
    /// names the JSON entry that is edited.
    /// </summary>
    private TG_Scenario assignedScenario;

    /// <summary>
    /// Wires list clicks to EditSector, and the editor's refresh, delete and save actions back to
    /// this class.
    /// </summary>
    void Awake()
    {
        sectorDataListUI.Init(EditSector);
        sectorDataEditorUI.Init(RefreshSectorDataList, DeleteSectorData, SaveSectorData);
    }

    public void Init(TG_Scenario scenario)
    {
        assignedScenario = scenario;
        sectorDataListUI.InitSectorDataList(assignedScenario.sectorDataList);
        sectorDataEditorUI.InitInputFieldsSearchBar();
    }

    public void EditSector(TG_Scenario.TG_SectorData sectorData)
    {
        sectorDataEditorUI.gameObject.SetActive(true);
        sectorDataEditorUI.InitSectorData(sectorData);
    }

    public void RefreshSectorDataList()
    {
        sectorDataListUI.InitSectorDataList(assignedScenario.sectorDataList);
    }

    /// <summary>
    /// Order matters here. SaveSectorDataList writes the list view's sectors and replaces
    /// assignedScenario.sectorDataList; then the scenario object applies the edit; then the saved
    /// JSON is reparsed and patched. Entries are found by oldSectorData's ID, so an edit that
    /// changes the ID still finds its entry. Every entry with that ID is replaced.
    /// </summary>
    public void SaveSectorData(TG_Scenario.TG_SectorData oldSectorData, TG_Scenario.TG_SectorData newSectorData)
    {
        SaveSectorDataList();

        assignedScenario.SaveSectorData(oldSectorData, newSectorData);
        
        // Reparsed after SaveSectorDataList, so the patch lands on the array that method just
        // wrote.
        JSONNode jsonFile_Scenario = JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);

        string scenario_id = assignedScenario.scenario_id;
        string sectorDataID = oldSectorData.sectorDataID;

        JSONArray sectorJSONArray = jsonFile_Scenario["data"][scenario_id]["sector_data"].AsArray;

        for (int i = sectorJSONArray.Count - 1; i >= 0; i--)
        {
            if (sectorJSONArray[i]["sector_data_id"] == sectorDataID)
            {
                var sectorDataJsonObject = GetJSONObjectFromSectorData(newSectorData);
                sectorJSONArray[i] = sectorDataJsonObject;
            }
        }

        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.UNITY_ASSETS)
        {
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, jsonFile_Scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            string scenario_base_path = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), jsonFile_Scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(scenario_base_path);
        }
    }

    /// <summary>
    /// Changes only the scenario object and the list view; no JSON is written here.
    /// </summary>
    public void DeleteSectorData(TG_Scenario.TG_SectorData sectorData)
    {
        assignedScenario.DeleteSectorData(sectorData.sectorDataID);
        RefreshSectorDataList();
    }

    public int GetSectorDataListCount() => sectorDataListUI.GetSectorData().Count;

    /// <summary>
    /// Rebuilds sector_data from the list view's order and contents, replacing the whole array,
    /// then makes that same list the scenario's sectorDataList. An empty list writes an empty
    /// array.
    /// </summary>
    public void SaveSectorDataList()
    {
        List<TG_Scenario.TG_SectorData> sectorDataList = sectorDataListUI.GetSectorData();

        JSONNode jsonFile_Scenario = JSON.Parse(TG_ScenarioEditor.targetModule.scenarioAsset.text);

        string scenario_id = assignedScenario.scenario_id;

        JSONArray sectorDataJsonArray = new JSONArray();

        for (int i = 0; i < sectorDataList.Count; i++ )
        {
           var sectorData = sectorDataList[i];

           var sectorDataJsonObject = GetJSONObjectFromSectorData(sectorData);
           sectorDataJsonArray.Add(sectorDataJsonObject);
        }

        jsonFile_Scenario["data"][scenario_id]["sector_data"] = sectorDataJsonArray;
        
        if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.UNITY_ASSETS)
        {
            TG_EditorUtility.SaveTextFile_Base(TG_ScenarioEditor.targetModule.scenarioAsset, jsonFile_Scenario.ToString());
        }
        else if (TG_ScenarioEditor.targetFolder == TG_ScenarioEditor.FolderTarget.MOD)
        {
            string scenario_base_path = TG_EditorUtility.SaveTextFile_Mod(Path.Combine(TG_ScenarioEditor.targetModule.mod_folderPath, "json", "scenario_base.json"), jsonFile_Scenario.ToString());
            TG_ScenarioEditor.targetModule.scenarioAsset = new TextAsset(scenario_base_path);
        }

        assignedScenario.sectorDataList = sectorDataList;
    }

    /// <summary>
    /// Serializes one sector in the layout AddNewScenario writes: biomes as IDs from
    /// TG_Biome.GetIDByBiome, events as string arrays, and each custom event's index and sector as
    /// strings (sector 2 becomes "2"). biomeList, bossEventIds, eliteEventIds, customEventList and
    /// each commanderIdList must be non-null, or the foreach loops throw.
    /// </summary>
    public JSONObject GetJSONObjectFromSectorData(TG_Scenario.TG_SectorData sectorData)
    {
        var sectorDataJsonObject = new JSONObject();
        sectorDataJsonObject["sector_data_id"] = sectorData.sectorDataID;
        sectorDataJsonObject["bossID"] = sectorData.bossID;
        sectorDataJsonObject["sector_end_event"] = sectorData.sectorEndEventId;

        var jsonBiomeList = new JSONArray();
        foreach (TG_Biome.Biome biome in sectorData.biomeList)
        {
            jsonBiomeList.Add(TG_Biome.GetIDByBiome(biome));
        }

        sectorDataJsonObject["biome"] = jsonBiomeList;

        var eventBossList = new JSONArray();
        foreach (string bossEvent in sectorData.bossEventIds)
        {
            eventBossList.Add(bossEvent);
        }

        sectorDataJsonObject["boss_event"] = eventBossList;

        var eventEliteList = new JSONArray();
        foreach (string eliteEvent in sectorData.eliteEventIds)
        {
            eventEliteList.Add(eliteEvent);
        }

        sectorDataJsonObject["elite_event"] = eventEliteList;

        var customEventList = new JSONArray();
        foreach (TG_Scenario.TG_CustomScenarioEvent customEvent in sectorData.customEventList)
        {
            var customEventJsonObject = new JSONObject();
            customEventJsonObject["index"] = customEvent.index.ToString();
            customEventJsonObject["sector"] = customEvent.sectorNum.ToString();
            customEventJsonObject["target_event_id"] = customEvent.event_id;
            
            var targetCommanderIdList = new JSONArray();
            foreach (string targetCommanderId in customEvent.commanderIdList)
            {
                targetCommanderIdList.Add(targetCommanderId);
            }

            customEventJsonObject["target_commanders"] = targetCommanderIdList;

            customEventList.Add(customEventJsonObject);
        }

        sectorDataJsonObject["custom_event"] = customEventList;

        return sectorDataJsonObject;
    }
}
