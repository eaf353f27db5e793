using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The front end as a player reaches it from the start.
[Collection("Game")]
public class FrontEndTests
{
	static string Scene => SceneManager.GetActiveScene().name;

	static string Text(string name) => Play.Get<Text>(name).text;

	// main menu -> new game in slot 1 (emptied first) -> commander -> seed 42 -> world map
	static void NewRun()
	{
		Play.From(TG_SceneNames.MAINMENU);
		if (TG_SaveDataManager.LoadGameData(1) != null) TG_SaveDataManager.DeleteGameDataByIndex(1);
		Play.Type("click newGameButton", "click MainButton#1", "frames 60", "click ContinueButton",
			"type seedInputField 42", "click StartGameButton", "frames 300");
	}

	[Fact]
	public void Boot_plays_the_splash_and_opens_the_main_menu()
	{
		Play.From(TG_SceneNames.SPLASHSCENE);
		Play.Type("frames 400");
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
		Assert.True(Play.Get<Button>("newGameButton").interactable);
	}

	[Fact]
	public void Trailer_plays_until_a_key_then_opens_the_main_menu()
	{
		Play.From("TG_TrailerScene");
		Play.Type("frames 60");
		Assert.Equal("TG_TrailerScene", Scene);
		Play.Type("key Space", "frames 120");
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
	}

	[Fact]
	public void An_older_save_asks_before_it_continues_on_the_world_map()
	{
		Application.version = "0.9.0";
		try { NewRun(); } finally { Application.version = null; }
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click newGameButton");
		Assert.Equal("0.9.0", Text("SaveSlotButtonPrefab(Clone)/VersionText"));
		Play.Type("click MainButton#1");
		Assert.True(MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive());
		Play.Type("click NoButton");                   // refused: stays on the save slots
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
		Play.Type("click MainButton#1", "click YesButton", "frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, Scene);
		Assert.Equal(42, MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.randomSeed);
	}

	[Fact]
	public void Settings_are_kept_for_the_next_start()
	{
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click settingButton", "click GraphicQualitySC/PrevButton", "click GraphicQualitySC/PrevButton",
			"click FullscreenSC/NextButton", "slide MusicSC/Slider 0.5", "slide SfxSC/Slider 0.25",
			"toggle SendAnonymousDataToggle off", "key Escape");
		Assert.False(Program.Find("settingsUI").activeSelf);
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click settingButton");
		Assert.Equal("HIGH", Text("GraphicQualitySC/ValueText"));   // Low, Prev wraps round to High
		Assert.Equal("NO", Text("FullscreenSC/ValueText"));
		Assert.Equal("50", Text("MusicSC/ValueText"));
		Assert.Equal("25", Text("SfxSC/ValueText"));
		Assert.False(Play.Get<Toggle>("SendAnonymousDataToggle").isOn);
		Assert.Equal(0, PlayerPrefs.GetInt("analytics", 1));
		Play.Type("toggle SendAnonymousDataToggle on", "click GraphicQualitySC/NextButton", "click FullscreenSC/NextButton", "key Escape");
	}
}
