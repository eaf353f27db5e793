/*
 * Helpers for saving JSON text: SaveTextFile_Mod parses the given text with NiceJson, writes the
 * pretty-printed form to the given path and returns that formatted string.
 */
using System.IO;
using UnityEngine;

public class TG_EditorUtility
{
	#region Json Related Functions

	public static void SaveTextFile_Base(TextAsset targetTextAsset, string textAssetContent)
	{
	}

	public static string SaveTextFile_Mod(string fileLocation, string textAssetContent)
	{
		var jsonFormatted = NiceJson.JsonNode.ParseJsonString(textAssetContent).ToJsonPrettyPrintString();
		File.WriteAllText(fileLocation, jsonFormatted);
		return jsonFormatted;
	}
	#endregion
}
