/*
 * Holds preset map node configurations in the asset and builds a runtime pool from them. The pool
 * is not serialized. ResetMapNodeConfigPool empties it, AddPresetMapNodeConfigsToConfigList loads
 * the presets, and configs added afterwards replace presets that share their ID. Lookups search
 * only the pool, so they find nothing until it has been filled.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MapNodeConfigurationDatabase", menuName = "Database/MapNodeConfigurationDatabase")]
public class TG_SO_MapNodeConfigurationDatabase : ScriptableObject
{
    [SerializeField] private List<TG_MapNodeConfigurationData> m_PresetMapNodeConfigs = new List<TG_MapNodeConfigurationData>();

    [System.NonSerialized] private List<TG_MapNodeConfigurationData> m_MapNodeConfigPool = new List<TG_MapNodeConfigurationData>();

    public List<TG_MapNodeConfigurationData> PresetMapNodeConfigs { get => m_PresetMapNodeConfigs; set => m_PresetMapNodeConfigs = value; }
    public List<TG_MapNodeConfigurationData> MapNodeConfigPool { get => m_MapNodeConfigPool ??= new List<TG_MapNodeConfigurationData>(); }

    public void ResetMapNodeConfigPool()
    {
        m_MapNodeConfigPool = new List<TG_MapNodeConfigurationData>();
    }

    public void AddPresetMapNodeConfigsToConfigList()
    {
        foreach (TG_MapNodeConfigurationData config in m_PresetMapNodeConfigs)
        {
            AddMapNodeConfig(config);
        }
    }

    /// <summary>Adds a config to the pool; a config with the same id replaces the one before.</summary>
    public void AddMapNodeConfig(TG_MapNodeConfigurationData config)
    {
        if (config == null)
            return;
        // Replacing by ID keeps the IDs in the pool unique. Adding a second config with the ID of
        // one already there removes the first and appends the new one at the end. Null configs
        // never enter the pool.
        MapNodeConfigPool.RemoveAll(c => c.configID == config.configID);
        MapNodeConfigPool.Add(config);
    }

    public TG_MapNodeConfigurationData GetMapNodeConfigDataByID(string configID)
    {
        foreach (TG_MapNodeConfigurationData config in MapNodeConfigPool)
        {
            if (config.configID == configID)
                return config;
        }
        // A missing ID logs a warning and returns null, so callers have to handle null.
        Debug.LogWarning("Map node configuration not found: " + configID);
        return null;
    }
}
