// Stand-in for UnityEngine.PlayerPrefs (Unity engine core): key/value preferences kept in a JSON file under the player root folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> s_Values;
		static string s_File;
		static string FilePath => Path.Combine(Application.RootFolder, "PlayerPrefs.json");
		static Dictionary<string, JToken> Values
		{
			get
			{
				if (s_Values != null && s_File == FilePath) return s_Values; // read again when the player folder changes
				s_File = FilePath;
				s_Values = new Dictionary<string, JToken>();
				try { if (File.Exists(FilePath)) s_Values = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(FilePath)) ?? s_Values; }
				catch (JsonException) { }
				return s_Values;
			}
		}
		/// <summary>
		/// Each setter writes the whole file at once in this stub, unlike Unity, which keeps
		/// changes in memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Values[key] = value; Save(); }
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? (int)v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? (float)v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? (string)v : defaultValue;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.RootFolder);
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
		}
	}
}
