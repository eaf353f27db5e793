/*
 * Persists game state as files in a Data folder under persistentDataPath. TG_GlobalData goes in
 * one fixed file, and each TG_GameData goes in a file named after its saveDataName. Saving
 * serializes with JsonUtility, encrypts with Rijndael in CBC mode using a key derived from a pass
 * phrase, and Base64-encodes the result; loading reverses these steps and yields null on failure.
 * Loading also compares the stored version with a caller-supplied last stable version to decide
 * whether to keep, restamp or delete the data. CreateNewSaveData builds a fresh TG_GameData from a
 * SaveDataConfiguration before it is first saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class TG_SaveDataManager
{
	/// <summary>
	/// Inputs gathered before a run starts. CreateNewSaveData reads all of them and needs
	/// initiateGameDataManager to be non-null, while the list fields may be null.
	/// </summary>
	public class SaveDataConfiguration
	{
		public int saveDataIndex;

		public TG_GameMode gameMode;

		public int scenarioSectorDataCount;

		public TG_SO_InitiateGameDataManager initiateGameDataManager;

		public int seed;

		public string commanderID;

		public string commanderSkinID;

		public string scenarioID;

		public TG_TextContent scenarioTitleTextContent;

		public TG_MapNodeConfigurationData mapNodeConfigData;

		public bool showTutorial;

		public TG_SO_DeckData starterDeck;

		public List<string> dlcModuleIDList;

		public List<string> modModuleIDList;

		public List<TG_SO_RelicData> starterRelicList;

		public List<TG_SO_CardData> unlockedCardList;

		public List<TG_SO_RelicData> unlockedRelicList;
	}

	public const string BGMVOLUME = "BGMVOLUME";

	public const string SFXVOLUME = "SFXVOLUME";

	public const string RESOLUTION = "RESOLUTION";

	public const string FULLSCREEN = "FULLSCREEN";

	public const string LANGUAGE = "LANGUAGE";

	public const string QUALITY = "QUALITY";

	private const string initVector = "IV_PLACEHOLDER16";

	public const string KEY = "SAVE_DATA_KEY_PLACEHOLDER";

	private const int keysize = 256;

	/// <summary>
	/// The same prefix is written as a literal in CreateNewSaveData, LoadGameData and
	/// DeleteGameDataByIndex, so those must stay in step with it.
	/// </summary>
	public const string NORMALSAVE_DATA_FILENAME = "saveData_";

	public const string GLOBAL_DATA_FILENAME = "globalData";

	/// <summary>
	/// The path ends with a separator, so file names are appended directly.
	/// </summary>
	public static string FOLDER_PATH => Application.persistentDataPath + Path.DirectorySeparatorChar + "Data" + Path.DirectorySeparatorChar;

	/// <summary>
	/// Derives a 32-byte key (keysize 256 / 8) from the pass phrase with PasswordDeriveBytes and
	/// uses the UTF-8 bytes of initVector as the IV. Those bytes must be exactly 16 to match
	/// Rijndael's default 128-bit block. Any exception is logged and the method returns null.
	/// </summary>
	public static string EncryptString(string plainText, string passPhrase)
	{
		try
		{
			byte[] ivBytes = Encoding.UTF8.GetBytes(initVector);
			byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
			byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(keysize / 8);
			ICryptoTransform transform = new RijndaelManaged
			{
				Mode = CipherMode.CBC
			}.CreateEncryptor(keyBytes, ivBytes);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
			// FlushFinalBlock writes the padded last block; without it, ToArray would be missing
			// the final block.
			cryptoStream.FlushFinalBlock();
			byte[] cipherTextBytes = memoryStream.ToArray();
			memoryStream.Close();
			cryptoStream.Close();
			return Convert.ToBase64String(cipherTextBytes);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
		return null;
	}

	/// <summary>
	/// The plaintext buffer is sized to the ciphertext length, because padded plaintext is always
	/// shorter. ReadAtLeast with throwOnEndOfStream false stops at the end of the stream and
	/// returns the real byte count, so only those bytes are decoded. Bad Base64, a wrong key or a
	/// padding error is logged and yields null.
	/// </summary>
	public static string DecryptString(string cipherText, string passPhrase)
	{
		try
		{
			byte[] ivBytes = Encoding.UTF8.GetBytes(initVector);
			byte[] cipherTextBytes = Convert.FromBase64String(cipherText);
			byte[] keyBytes = new PasswordDeriveBytes(passPhrase, null).GetBytes(keysize / 8);
			ICryptoTransform transform = new RijndaelManaged
			{
				Mode = CipherMode.CBC
			}.CreateDecryptor(keyBytes, ivBytes);
			MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read);
			byte[] plainTextBytes = new byte[cipherTextBytes.Length];
			int count = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
			memoryStream.Close();
			cryptoStream.Close();
			return Encoding.UTF8.GetString(plainTextBytes, 0, count);
		}
		catch (Exception ex)
		{
			Debug.Log(ex.Message);
		}
		return null;
	}

	/// <summary>
	/// Returns false only when both strings are non-empty and the stable version is greater. For
	/// example, saved "1.2" against stable "1.3" gives false, "1.3" against "1.3" gives true, and
	/// either empty gives true. System.Version throws on a malformed string, and nothing here
	/// catches it.
	/// </summary>
	public static bool CompareVersion(string savedataVersionNumber, string lastStableVersionNumber)
	{
		if (savedataVersionNumber != "" && lastStableVersionNumber != "")
		{
			Version lastStableVersion = new Version(lastStableVersionNumber);
			Version savedataVersion = new Version(savedataVersionNumber);
			if (lastStableVersion > savedataVersion)
			{
				return false;
			}
			return true;
		}
		return true;
	}

	public static bool CheckIfGlobalDataExist()
	{
		string fileName = TG_SaveDataManager.GLOBAL_DATA_FILENAME;
		if (File.Exists(FOLDER_PATH + fileName))
		{
			return true;
		}
		return false;
	}

	public static TG_GlobalData CreateNewGlobalData()
	{
		TG_GlobalData globalData = new TG_GlobalData();
		globalData.versionNumber = Application.version;
		return globalData;
	}

	public static TG_GameData CreateNewSaveData(SaveDataConfiguration saveDataConfiguration)
	{
		TG_GameData gameData = new TG_GameData();
		// Index 3 gives the name "saveData_3", and any negative index gives the DEBUG name.
		if (saveDataConfiguration.saveDataIndex >= 0)
		{
			gameData.saveDataName = "saveData_" + saveDataConfiguration.saveDataIndex;
		}
		else
		{
			gameData.saveDataName = "saveData_DEBUG";
		}
		gameData.originalVersionNumber = Application.version;
		gameData.versionNumber = Application.version;
		gameData.randomSeed = saveDataConfiguration.seed;
		gameData.ShowTutorial = saveDataConfiguration.showTutorial;
		gameData.CurrentScenarioID = saveDataConfiguration.scenarioID;
		gameData.CurrentScenarioTitleTextContent = saveDataConfiguration.scenarioTitleTextContent;
		gameData.GameMode = saveDataConfiguration.gameMode;
		gameData.MapNodeConfigurationData = saveDataConfiguration.mapNodeConfigData;
		gameData.SetCommanderSkinID(saveDataConfiguration.commanderSkinID);
		// Each DLC or mod ID becomes a ModuleData whose moduleOrder is its list position; a null
		// list yields an empty list.
		List<TG_GameData.ModuleData> moduleList = new List<TG_GameData.ModuleData>();
		if (saveDataConfiguration.dlcModuleIDList != null)
		{
			for (int i = 0; i < saveDataConfiguration.dlcModuleIDList.Count; i++)
			{
				TG_GameData.ModuleData dlcModule = new TG_GameData.ModuleData();
				dlcModule.moduleOrder = i;
				dlcModule.moduleId = saveDataConfiguration.dlcModuleIDList[i];
				moduleList.Add(dlcModule);
			}
		}
		gameData.dlcModuleList = moduleList;
		moduleList = new List<TG_GameData.ModuleData>();
		if (saveDataConfiguration.modModuleIDList != null)
		{
			for (int j = 0; j < saveDataConfiguration.modModuleIDList.Count; j++)
			{
				TG_GameData.ModuleData modModule = new TG_GameData.ModuleData();
				modModule.moduleOrder = j;
				modModule.moduleId = saveDataConfiguration.modModuleIDList[j];
				moduleList.Add(modModule);
			}
		}
		gameData.modModuleList = moduleList;
		if (saveDataConfiguration.gameMode == TG_GameMode.Tutorial)
		{
			gameData.CurrentSectorDataIndex = 1;
		}
		else
		{
			// Unity's global random state is saved and restored, so seeding here does not disturb
			// other random use. The int Range excludes its max, so a count of 4 picks an index
			// from 1 to 4.
			UnityEngine.Random.State state = UnityEngine.Random.state;
			UnityEngine.Random.InitState(saveDataConfiguration.seed);
			gameData.CurrentSectorDataIndex = UnityEngine.Random.Range(1, saveDataConfiguration.scenarioSectorDataCount + 1);
			UnityEngine.Random.state = state;
		}
		if (saveDataConfiguration.unlockedCardList != null)
		{
			foreach (TG_SO_CardData unlockedCard in saveDataConfiguration.unlockedCardList)
			{
				// Exact type comparison means a subclass of these types lands in none of the
				// lists, and a card matching none of them is skipped.
				if (unlockedCard.GetType() == typeof(TG_SO_SquadData))
				{
					gameData.UnlockedDraftableSquadCardId.Add(unlockedCard.CardID);
				}
				if (unlockedCard.GetType() == typeof(TG_SO_SpellData))
				{
					gameData.UnlockedDraftableSpellCardId.Add(unlockedCard.CardID);
				}
				if (unlockedCard.GetType() == typeof(TG_SO_UtilityCardData))
				{
					gameData.UnlockedDraftableUtilityCardId.Add(unlockedCard.CardID);
				}
			}
		}
		if (saveDataConfiguration.unlockedRelicList != null)
		{
			foreach (TG_SO_RelicData unlockedRelic in saveDataConfiguration.unlockedRelicList)
			{
				gameData.UnlockedDraftableRelicCardId.Add(unlockedRelic.RelicID);
			}
		}
		// Init runs last, after every other field has been filled in.
		saveDataConfiguration.initiateGameDataManager.Init(gameData, saveDataConfiguration.commanderID, saveDataConfiguration.starterDeck, saveDataConfiguration.starterRelicList);
		return gameData;
	}

	/// <summary>
	/// The current version is stamped before serializing, so the file always records the build that
	/// wrote it. CreateDirectory does nothing if the folder already exists.
	/// </summary>
	public static void SaveGlobalData(TG_GlobalData globalData)
	{
		Directory.CreateDirectory(FOLDER_PATH);
		globalData.versionNumber = Application.version;
		string contents = EncryptString(JsonUtility.ToJson(globalData), KEY);
		string fileName = TG_SaveDataManager.GLOBAL_DATA_FILENAME;
		string path = FOLDER_PATH + fileName;
		if (File.Exists(path))
		{
			File.WriteAllText(path, contents);
		}
		else
		{
			File.WriteAllText(path, contents);
		}
	}

	public static void SaveGameData(TG_GameData gameData)
	{
		Directory.CreateDirectory(FOLDER_PATH);
		string versionNumber = Application.version;
		gameData.versionNumber = versionNumber;
		string contents = EncryptString(JsonUtility.ToJson(gameData), KEY);
		string saveDataName = gameData.saveDataName;
		string path = FOLDER_PATH + saveDataName;
		if (File.Exists(path))
		{
			File.WriteAllText(path, contents);
		}
		else
		{
			File.WriteAllText(path, contents);
		}
	}

	/// <summary>
	/// Returns null when the file is missing or cannot be decrypted. If the stored version is older
	/// than lastStableVersion, or is null, deleteGlobalDataOnError decides the outcome. When true,
	/// the file and all PlayerPrefs are wiped and null is returned. When false, the data is
	/// restamped with the current version and saved again. With the default empty
	/// lastStableVersion, the comparison always passes.
	/// </summary>
	public static TG_GlobalData LoadGlobalData(bool deleteGlobalDataOnError = false, string lastStableVersion = "")
	{
		string fileName = TG_SaveDataManager.GLOBAL_DATA_FILENAME;
		string path = FOLDER_PATH + fileName;
		if (File.Exists(path))
		{
			string jsonString = DecryptString(File.ReadAllText(path), KEY);
			if (jsonString != null)
			{
				TG_GlobalData globalData = JsonUtility.FromJson<TG_GlobalData>(jsonString);
				if (globalData.versionNumber != null)
				{
					if (!CompareVersion(globalData.versionNumber, lastStableVersion))
					{
						if (deleteGlobalDataOnError)
						{
							DeleteGlobalData();
							PlayerPrefs.DeleteAll();
							return null;
						}
						globalData.versionNumber = Application.version;
						SaveGlobalData(globalData);
						return globalData;
					}
					return globalData;
				}
				if (deleteGlobalDataOnError)
				{
					DeleteGlobalData();
					PlayerPrefs.DeleteAll();
					return null;
				}
				globalData.versionNumber = Application.version;
				SaveGlobalData(globalData);
				return globalData;
			}
			return null;
		}
		return null;
	}

	/// <summary>
	/// Unlike global data, outdated game data is returned unchanged when deletion is off and is not
	/// rewritten. A null version always returns null, and the file is deleted only when
	/// deleteSaveDataOnError is set.
	/// </summary>
	public static TG_GameData LoadGameData(int saveDataIndex, bool deleteSaveDataOnError = false, string lastStableVersion = "")
	{
		string saveDataName = "saveData_" + saveDataIndex;
		string path = FOLDER_PATH + saveDataName;
		if (File.Exists(path))
		{
			string jsonString = DecryptString(File.ReadAllText(path), KEY);
			if (jsonString != null)
			{
				TG_GameData gameData = JsonUtility.FromJson<TG_GameData>(jsonString);
				if (gameData.versionNumber != null)
				{
					if (!CompareVersion(gameData.versionNumber, lastStableVersion))
					{
						if (deleteSaveDataOnError)
						{
							DeleteGameDataByName(saveDataName);
							return null;
						}
						return gameData;
					}
					return gameData;
				}
				if (deleteSaveDataOnError)
				{
					DeleteGameDataByName(saveDataName);
				}
				return null;
			}
		}
		return null;
	}

	/// <summary>
	/// A ".bac" companion file is removed as well. File.Delete is silent for a missing file but
	/// throws if the Data folder itself does not exist.
	/// </summary>
	public static void DeleteGlobalData()
	{
		File.Delete(FOLDER_PATH + TG_SaveDataManager.GLOBAL_DATA_FILENAME);
		File.Delete(FOLDER_PATH + "globalData.bac");
	}

	public static void DeleteGameDataByName(string name)
	{
		File.Delete(FOLDER_PATH + name);
		File.Delete(FOLDER_PATH + name + ".bac");
	}

	public static void DeleteGameDataByIndex(int saveDataIndex)
	{
		File.Delete(FOLDER_PATH + "saveData_" + saveDataIndex);
		File.Delete(FOLDER_PATH + "saveData_" + saveDataIndex + ".bac");
	}
}
