/*
 * Saves maps as indented JSON files in a Map folder under Application.persistentDataPath, reads
 * them back and lists the folder. SaveMap appends .map to the name, while LoadMap uses the name as
 * given. LoadMap therefore expects full file names, such as those returned by GetAllSavedMapNames.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

namespace Rensarex.FFT.LevelEditor
{
    public static class TG_MapSaveLoad
    {
        // ### EDITOR ###
        private const string m_EditorSaveLocation = "Assets/GridLevelEditor/SavedMapData/";

        // ### RUNTIME BUILD ###
        private const string m_MapDirectory = "/Map/";
        private const string m_MapFileType = ".map";

        /// <summary>
        /// Also writes mapName into the passed data, and File.WriteAllText replaces any existing
        /// file with the same name.
        /// </summary>
        public static void SaveMap(TG_MapData mapData, string mapName)
        {
            // save map name
            mapData.MapName = mapName;

            // save directory
            string saveLocation = string.Empty;
            saveLocation = Application.persistentDataPath + m_MapDirectory;

            if (!Directory.Exists(saveLocation))
            {
                Directory.CreateDirectory(saveLocation);
            }

            string data = JsonUtility.ToJson(mapData, true);
            File.WriteAllText(saveLocation + mapName + m_MapFileType, data);
        }

        public static TG_MapData LoadMap(string mapName)
        {
            string saveLocation = string.Empty;
            saveLocation = Application.persistentDataPath + m_MapDirectory;

            // A missing file logs a warning and yields null, so callers must handle null.
            if (File.Exists(saveLocation + mapName))
            {
                string data = File.ReadAllText(saveLocation + mapName);
                return JsonUtility.FromJson<TG_MapData>(data);
            }
            else
            {
                Debug.LogWarning("MAP NOT FOUND!");
            }

            return null;
        }

        public static string[] GetAllSavedMapNames()
        {
            string directory = string.Empty;
            directory = Application.persistentDataPath + m_MapDirectory;

            List<string> mapNamesList = new List<string>();
            DirectoryInfo dirInfo = new DirectoryInfo(directory);
            // GetFiles throws if the Map folder does not exist yet, and only SaveMap creates it.
            FileInfo[] fileInfo = dirInfo.GetFiles();
            foreach (FileInfo info in fileInfo)
            {
                string fileName = info.Name;
                // Keeps names with exactly one dot: castle.map passes, while castle.old.map and
                // names with no dot do not. The extension itself is not checked.
                if (fileName.Split('.').Length == 2)
                {
                    mapNamesList.Add(fileName);
                }
            }
            return mapNamesList.ToArray();
        }
    }
}
