/*
 * Loads game modules into shared ScriptableObject databases: it imports each module's dialog,
 * scenario and event JSON through TG_JSONManager, and registers its portrait and event background
 * sprites. Base-game modules are handled synchronously from sprites already on the module asset.
 * Mod modules also have PNG files read from their folder by coroutines in TG_ImageImporter.
 * DoLoadModules_Mod waits frame by frame until every mod has reported completion, then copies all
 * mod sprites into the image database and runs the caller's callback. Each loaded module is
 * recorded in SO_ModulesDatabase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TG_EventModManager : MonoBehaviour
{
    public TG_SO_ModulesDatabase SO_ModulesDatabase;
    public TG_SO_ScenarioDatabase SO_ScenarioDatabase;
    public TG_SO_ImageDatabase SO_ImageDatabase;
    public TG_SO_EventDatabase SO_EventDatabase;
    [Space(5)]
    public TG_JSONManager jsonManager;
    public TG_ImageImporter imageImporter;

    /// <summary>
    /// Only scenario, image and event data are wiped; SO_ModulesDatabase and its record of loaded
    /// modules are left as they are.
    /// </summary>
    public void ClearDatabases()
    {
        SO_ScenarioDatabase.ClearDatabase();
        SO_ImageDatabase.ClearDatabase();
        SO_EventDatabase.ClearDatabase();
    }

    /// <summary>
    /// The mod module is reset before the import is handed to jsonManager, and the optional
    /// callback is passed through unchanged, so it may be null.
    /// </summary>
    public void ImportModulesFromModsFolder(Action afterLoadingCompleteAction = null)
    {
        SO_ModulesDatabase.ResetModModule();
        jsonManager.ImportModules_Mod(afterLoadingCompleteAction);
    }
    public void ImportModulesFromWorkshop(Action afterLoadingCompleteAction = null)
    {
        SO_ModulesDatabase.ResetModModule();
        jsonManager.ImportModules_Workshop(afterLoadingCompleteAction);
    }

    public void LoadModules_Mod(List<TG_SO_Module> modList, bool loadEvents, bool loadScenario, bool isEditor, Action afterLoadingCompleteAction)
    {
        StartCoroutine(DoLoadModules_Mod(modList, loadEvents, loadScenario, isEditor, afterLoadingCompleteAction));
    }
    public IEnumerator DoLoadModules_Mod(List<TG_SO_Module> modList, bool loadEvents, bool loadScenario, bool isEditor, Action afterLoadingCompleteAction)
    {
        // The copy acts as a pending set that completion callbacks drain, while the caller's list
        // stays intact for the sprite pass below.
        List<TG_SO_Module> tempModList = new List<TG_SO_Module>(modList);
        // Iterating backwards keeps the loop valid when a callback fires synchronously: with both
        // image folders empty, ImportImageFiles_Mod finishes inside StartCoroutine and removes the
        // module at index i before the loop moves on to lower indices.
        for (int i = tempModList.Count - 1; i >= 0; i--)
        {
            jsonManager.InitImport();
            TG_SO_Module module = tempModList[i];
            // Each module leaves the pending set only through this callback, and the wait after
            // the loop yields one frame at a time until the set is empty.
            LoadModule(module, loadEvents, loadScenario, true, isEditor, () =>
            {
                tempModList.Remove(module);
            });
        }
        while (tempModList.Count > 0) yield return null;

        // By this point every mod's image coroutine has finished. Sprites are added without the
        // existence check that ImportImageFiles_Base performs, so the database's Add methods
        // decide what happens to a repeated name.
        for (int i = 0; i < modList.Count; i++)
        {
            if (modList[i].imageBGList != null)
            {
                for (int j = 0; j < modList[i].imageBGList.Count; j++)
                {
                    SO_ImageDatabase.AddEventSpriteToDatabase(modList[i].imageBGList[j].name, modList[i].imageBGList[j]);
                }
            }
            if (modList[i].imagePortraitList != null)
            {
                for (int j = 0; j < modList[i].imagePortraitList.Count; j++)
                {
                    SO_ImageDatabase.AddPortraitSpriteToDatabase(modList[i].imagePortraitList[j].name, modList[i].imagePortraitList[j]);
                }
            }
        }

        if (afterLoadingCompleteAction != null)
        {
            afterLoadingCompleteAction();
        }
    }

    /// <summary>
    /// Runs synchronously with no completion callback, because the base branch of LoadModule starts
    /// no coroutine.
    /// </summary>
    public void LoadModules_Base(List<TG_SO_Module> modList, bool loadEvents, bool loadScenario, bool isEditor)
    {
        for (int i = 0; i < modList.Count; i++)
        {
            jsonManager.InitImport();
            LoadModule(modList[i], loadEvents, loadScenario, false, isEditor, null);
        }
    }
    public void LoadBaseModuleImages()
    {
        imageImporter.ImportImageFiles_Base(SO_ModulesDatabase.basegameModule.imagePortraitList, SO_ModulesDatabase.basegameModule.imageBGList);
    }

    /// <summary>
    /// Dialogs are imported whenever a module has them, whatever the flags say. Events need both
    /// the content and the title asset, and scenarios also need loadScenario.
    /// </summary>
    public void LoadModule(TG_SO_Module targetModule, bool loadEvents, bool loadScenario, bool isMod, bool isEditor, Action afterLoadingCompleteAction)
    {
        if (targetModule.dialogAsset != null)
        {
            jsonManager.ImportDialogs(targetModule.dialogAsset);
        }
        if (loadScenario && targetModule.scenarioAsset != null)
        {
            jsonManager.ImportScenario(targetModule.scenarioAsset);
        }

        // Base modules already carry their sprites as assets, so images go straight into the
        // database before events are imported.
        if (!isMod)
        {
            imageImporter.ImportImageFiles_Base(targetModule.imagePortraitList, targetModule.imageBGList);

            if (loadEvents && targetModule.event_content_Asset != null && targetModule.event_title_Asset != null)
            {
                jsonManager.ImportEvents(targetModule.event_content_Asset, targetModule.event_title_Asset, isEditor);
            }
        }
        else
        {
            if (loadEvents && targetModule.event_content_Asset != null && targetModule.event_title_Asset != null)
            {
                jsonManager.ImportEvents(targetModule.event_content_Asset, targetModule.event_title_Asset, isEditor);
            }

            // For example, a mod_folderPath of "Mods/MyMod" becomes "Mods/MyMod" +
            // "images/charaPortrait", joined with the platform's path separator.
            string path = System.IO.Path.Combine(targetModule.mod_folderPath, TG_FileDirectoryManager.image_charaPortraitPath);
            DirectoryInfo dir = new DirectoryInfo(path);
            // A missing folder gives an empty array instead of an exception, so a mod without
            // images still loads and completes.
            FileInfo[] info = dir.Exists ? dir.GetFiles("*.png") : new FileInfo[0];
            List<string> fileList_CharaPortrait = new List<string>();
            for (int i = 0; i < info.Length; i++)
            {
                fileList_CharaPortrait.Add(System.IO.Path.Combine(path, info[i].Name));
            }

            path = System.IO.Path.Combine(targetModule.mod_folderPath, TG_FileDirectoryManager.image_eventBGPath);
            dir = new DirectoryInfo(path);
            info = dir.Exists ? dir.GetFiles("*.png") : new FileInfo[0];
            List<string> fileList_EventBG = new List<string>();
            for (int i = 0; i < info.Length; i++)
            {
                fileList_EventBG.Add(System.IO.Path.Combine(path, info[i].Name));
            }
            // The callback runs only after the importer has drained both path lists, which is what
            // DoLoadModules_Mod waits on.
            StartCoroutine(imageImporter.ImportImageFiles_Mod(targetModule, fileList_CharaPortrait, fileList_EventBG, afterLoadingCompleteAction));
        }
        // The module is recorded straight away, before any mod image coroutine has finished.
        SO_ModulesDatabase.AddLoadedModule(targetModule);
    }
}
