/*
 * Holds the relative folder and file names for module content: JSON files, image subfolders and a
 * mod cover image. The image subfolder paths are built once at class initialization.
 */
using System.IO;
using UnityEngine;

public static class TG_FileDirectoryManager
{
    public static string module_BasePath = "Assets/_Main/Content_Base";
    public static string module_ModPath = "Mods";

    public static string json_folderPath = "json";

    public static string json_ContentPath = "event_content.json";

    public static string json_TitlePath = "event_title.json";

    public static string json_DialogPath = "text_content.json";

    public static string json_ScenarioPath = "scenario_base.json";

    public static string json_ModDataPath = "mod_data.json";

    public static string image_folderPath = "images";

    /// <summary>
    /// Path.Combine gives "images" plus "charaPortrait" with the platform separator. Because
    /// image_folderPath is read here at static init, reassigning it later does not change this
    /// path.
    /// </summary>
    public static string image_charaPortraitPath = System.IO.Path.Combine(image_folderPath, "charaPortrait");

    public static string image_eventBGPath = System.IO.Path.Combine(image_folderPath, "eventBG");

    public static string mod_modCoverPath = "mod_cover.png";
}
