/*
 * Registry asset of content modules: one base game module, DLC modules, mod modules, and a
 * separate list of modules loaded in this session. Lookups match a module by modName, testing the
 * base module first and then each list in order. The loaded list feeds GetAllLoadedModuleDLCID,
 * which returns the DLC app IDs of the loaded modules.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ModulesDatabase", menuName = "Database/ModulesDatabase")]
public class TG_SO_ModulesDatabase : ScriptableObject
{
    public TG_SO_Module basegameModule;

    [Space(5f)]
    [ListDrawerSettings(ListElementLabelName = "modName")] public List<TG_SO_Module> dlcModuleList = new();

    [ReadOnly]
    [ListDrawerSettings(ListElementLabelName = "modName")] public List<TG_SO_Module> modModuleList = new();

    [ReadOnly]
    [SerializeField]
    [ListDrawerSettings(ListElementLabelName = "modName")] private List<TG_SO_Module> loadedModuleList = new();

    public void ResetLoadedModuleList()
    {
        loadedModuleList.Clear();
    }

    public void ResetModModule() 
    {
        modModuleList.Clear();
    }

    public List<uint> GetAllLoadedModuleDLCID()
    {
        List<uint> appIDs = new();
        foreach (var module in loadedModuleList)
        {
            if (module.dlcAppID == 0) continue; //skip the basegame
            appIDs.Add(module.dlcAppID);
        }
        return appIDs;
    }

    public void AddLoadedModule(TG_SO_Module module)
    {
        // Contains keeps the loaded list unique, so adding the same module twice leaves one entry.
        if (loadedModuleList.Contains(module)) return;
        loadedModuleList.Add(module);
    }

    public bool CheckIfModuleWithSameIDExists(string ID)
    {
        // "template" counts as taken, so no module may claim it; this test runs before
        // basegameModule is read.
        if (ID == "template") return true;

        // basegameModule is dereferenced here without a null check, so it must be assigned before
        // any ID check.
        if (ID == basegameModule.modName) return true;

        foreach (var module in dlcModuleList)
        {
            if (module.modName == ID) return true;
        }

        foreach (var module in modModuleList)
        {
            if (module.modName == ID) return true;
        }

        return false;
    }

    public void AddModule_DLC(TG_SO_Module module)
    {
        dlcModuleList.Add(module);
    }

    public void AddModule_Mod(TG_SO_Module module)
    {
        modModuleList.Add(module);
    }

    public TG_SO_Module GetModuleByID_Base(string ID)
    {
        // Searches only the base module and DLC modules; mods go through GetModuleByID_Mod. The
        // first match wins, and null means no match.
        if (ID == basegameModule.modName) return basegameModule;

        foreach (var module in dlcModuleList)
        {
            if (module.modName == ID) return module;
        }

        return null;
    }

    public TG_SO_Module GetModuleByID_Mod(string ID)
    {
        foreach (var module in modModuleList)
        {
            if (module.modName == ID) return module;
        }

        return null;
    }

    public void RemoveModuleByID_DLC(string ID)
    {
        // Walking backwards keeps RemoveAt from shifting entries not yet visited, so every entry
        // with the ID is removed, not only the first.
        for (int i = dlcModuleList.Count - 1; i >= 0; i--)
        {
            if (dlcModuleList[i].modName == ID)
            {
                dlcModuleList.RemoveAt(i);
            }
        }
    }

    public void RemoveModuleByID_Mod(string ID)
    {
        for (int i = modModuleList.Count - 1; i >= 0; i--)
        {
            if (modModuleList[i].modName == ID)
            {
                modModuleList.RemoveAt(i);
            }
        }
    }
}
