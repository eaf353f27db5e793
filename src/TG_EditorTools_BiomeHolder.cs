/*
 * Builds one toggle for each biome enum value except CAUSEWAYED under a holder. Callers can then
 * set the toggles from a biome list and read the checked ones back as a new list. The toggles are
 * created in Awake, so AssignBiomes and GetBiomeList only see them after it has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_EditorTools_BiomeHolder : MonoBehaviour
{
    // Properties
    // ----------
    public GameObject biomeTogglePrefab;
    public Transform biomeToggleHolder;
    private List<TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle> biomeToggleList = new List<TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle>();

    // Default Functions
    // -----------------
    private void Awake()
    {
        InitBiomeUI();
    }

    // Public Functions
    // ----------------
    public void InitBiomeUI()
    {
        // Toggles appear in the order Enum.GetValues returns. Each call instantiates a full new
        // set and appends it to biomeToggleList.
        foreach (TG_Biome.Biome _biome in TG_Biome.Biome.GetValues(typeof(TG_Biome.Biome)))
        {
            if (_biome != TG_Biome.Biome.CAUSEWAYED)
            {
                GameObject _biomeToggleGO;
                _biomeToggleGO = Instantiate(biomeTogglePrefab, biomeToggleHolder);

                TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle _biomeToggle;
                _biomeToggle = _biomeToggleGO.GetComponent<TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle>();
                _biomeToggle.Init(_biome);

                biomeToggleList.Add(_biomeToggle);
            }
        }
    }

    public void AssignBiomes(List<TG_Biome.Biome> biomeList)
    {
        foreach (TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle _biomeToggle in biomeToggleList)
        {
            // Every toggle is set explicitly, so biomes missing from the list are unchecked; a
            // CAUSEWAYED entry has no toggle and is ignored.
            if (biomeList.Contains(_biomeToggle.assignedBiome))
            {
                _biomeToggle.toggle.isOn = true;
            }

            else
            {
                _biomeToggle.toggle.isOn = false;
            }
        }
    }

    public List<TG_Biome.Biome> GetBiomeList()
    {
        // A fresh list is built on each call, so callers may keep or change it.
        List<TG_Biome.Biome> newBiomeList = new List<TG_Biome.Biome>();

        foreach (TG_ScenarioEditor_SectorDataEditorUI_BiomeToggle _biomeToggle in biomeToggleList)
        {
            if (_biomeToggle.toggle.isOn == true)
            {
                newBiomeList.Add(_biomeToggle.assignedBiome);
            }
        }

        return newBiomeList;
    }
}
