/*
 * Walks the front end from boot: splash, trailer, main menu, save slots, settings, language,
 * credits, almanac, commander selection, analytics and Steam achievements. Tests drive the UI with
 * Play's command strings and check the outcome through scene names, UI texts, save data from
 * TG_SaveDataManager and singletons reached through MyTools_GenericSingleton. NewRun is the shared
 * path into a fresh world map run in save slot 1 with seed 42. SubscribeMod puts a minimal
 * workshop module on disk so the module picker has something to offer. Several tests put back the
 * settings or static values they change, because the Game collection shares one player and one set
 * of files.
 */
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The front end as a player reaches it from the start.
[Collection("Game")]
public class FrontEndTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test begins with a fresh player.
	/// </summary>
	public FrontEndTests() => Play.NewPlayer();

	/// <summary>
	/// Read fresh on every use, so it always gives the scene active at that moment.
	/// </summary>
	static string Scene => SceneManager.GetActiveScene().name;

	/// <summary>
	/// Text of the Text component found at the given path.
	/// </summary>
	static string Text(string name) => Play.Get<Text>(name).text;

	// main menu -> new game in slot 1 (emptied first) -> [module picker: confirm] -> commander -> seed 42 -> world map
	static void NewRun(bool modPicker = false)
	{
		Play.From(TG_SceneNames.MAINMENU);
		// Slot 1 is emptied first when it holds a save, so clicking the first slot starts a new
		// game instead of loading the old one.
		if (TG_SaveDataManager.LoadGameData(1) != null) TG_SaveDataManager.DeleteGameDataByIndex(1);
		Play.Type("click newGameButton", "click MainButton#1", "frames 60");
		// With a module installed, the picker appears between slot and commander and has to be
		// confirmed; callers without a module leave modPicker false.
		if (modPicker) Play.Type("click ConfirmButton", "frames 60");
		// Seed 42 is what the tests later read back as gameData.randomSeed; 300 frames let the
		// world map load.
		Play.Type("click ContinueButton", "type seedInputField 42", "click StartGameButton", "frames 300");
	}

	// a workshop mod the player subscribed to: Steam installs it as a folder (the stand-in reads <root>/Workshop/<id>)
	static string SubscribeMod(string name)
	{
		// Always uses the same id, 1001, so a second call writes into the same folder.
		string folder = Path.Combine(Play.Root, "Workshop", "1001");
		Directory.CreateDirectory(Path.Combine(folder, "json"));
		Directory.CreateDirectory(Path.Combine(folder, "images", "charaPortrait"));
		Directory.CreateDirectory(Path.Combine(folder, "images", "eventBG"));
		// Each mandatory file gets an empty data object. event_title also gets an empty
		// RANDOM_EVENT_STARTERS array, the same key the event editor fills.
		foreach (string file in new[] { "event_content", "event_title", "scenario_base", "text_content" })
			File.WriteAllText(Path.Combine(folder, "json", file + ".json"), file == "event_title" ? "{\"data\":{\"RANDOM_EVENT_STARTERS\":[]}}" : "{\"data\":{}}");
		// mod_data.json names the module and maps each mandatory category to a file name without
		// extension. The name passed in, such as undead_tales, is what the picker and the save's
		// module list show.
		File.WriteAllText(Path.Combine(folder, "mod_data.json"), "{\"data\":{\"mod_name\":\"" + name + "\",\"mandatory_files\":{\"content\":[\"event_content\"]," +
			"\"scenario\":[\"scenario_base\"],\"title\":[\"event_title\"],\"dialog\":[\"text_content\"]}}}");
		// Callers delete this folder to remove the module again.
		return folder;
	}

	[Fact]
	public void Boot_plays_the_splash_and_opens_the_main_menu()
	{
		Play.From(TG_SceneNames.SPLASHSCENE);
		// 400 frames cover the splash sequence before the main menu is checked.
		Play.Type("frames 400");
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
		// The new game button has to be usable, not just present.
		Assert.True(Play.Get<Button>("newGameButton").interactable);
	}

	[Fact]
	public void Trailer_plays_until_a_key_then_opens_the_main_menu()
	{
		Play.From("TG_TrailerScene");
		Play.Type("frames 60");
		Assert.Equal("TG_TrailerScene", Scene);
		// After 60 frames the trailer is still the active scene; only after the Space key does the
		// main menu load.
		Play.Type("key Space", "frames 120");
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
	}

	[Fact]
	public void An_older_save_asks_before_it_continues_on_the_world_map()
	{
		Application.version = "0.9.0";
		// The run is saved while Application.version reads 0.9.0, so its slot carries that older
		// version; the finally block sets the version back to null.
		try { NewRun(); } finally { Application.version = null; }
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click newGameButton");
		// The slot shows the version the run was saved under.
		Assert.Equal("0.9.0", Text("SaveSlotButtonPrefab(Clone)/FilledSlotPanel/VersionText"));
		Play.Type("click MainButton#1");
		// Opening a save from another version raises the confirmation dialog before anything
		// loads.
		Assert.True(MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive());
		Play.Type("click NoButton");                   // refused: stays on the save slots
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
		// Accepting loads the saved run, which still has seed 42 from NewRun.
		Play.Type("click MainButton#1", "click YesButton", "frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, Scene);
		Assert.Equal(42, MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.randomSeed);
	}

	[Fact]
	public void Settings_are_kept_for_the_next_start()
	{
		Play.From(TG_SceneNames.MAINMENU);
		// Quality two steps back, resolution one back, fullscreen one forward, music set to 0.5,
		// effects set to 0.25 and analytics off; Escape then closes the settings.
		Play.Type("click settingButton", "click GraphicQualitySC/PrevButton", "click GraphicQualitySC/PrevButton",
			"click ScreenResolutionSC/PrevButton", "click FullscreenSC/NextButton", "slide MusicSC/Slider 0.5", "slide SfxSC/Slider 0.25",
			"toggle SendAnonymousDataToggle off", "key Escape");
		Assert.Throws<System.ArgumentException>(() => Program.Find("settingsUI")); // closed
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click settingButton");
		Assert.Equal("HIGH", Text("GraphicQualitySC/ValueText"));   // Low, Prev wraps round to High
		Assert.Equal("NO", Text("FullscreenSC/ValueText"));
		Assert.Equal("1920 x 886", Text("ScreenResolutionSC/ValueText"));
		// The settings are applied as well as shown: screen height 886, windowed mode and quality
		// level 2.
		Assert.Equal((886, FullScreenMode.Windowed, 2), (Screen.height, Screen.fullScreenMode, QualitySettings.GetQualityLevel()));
		// Slider values are shown as whole percentages, so 0.5 becomes 50 and 0.25 becomes 25.
		Assert.Equal("50", Text("MusicSC/ValueText"));
		Assert.Equal("25", Text("SfxSC/ValueText"));
		Assert.False(Play.Get<Toggle>("SendAnonymousDataToggle").isOn);
		// The analytics choice is stored in PlayerPrefs as 0; the default of 1 passed here would
		// be returned if the key were missing.
		Assert.Equal(0, PlayerPrefs.GetInt("analytics", 1));
		// Switches analytics back on and steps quality, fullscreen and resolution forward again
		// before closing.
		Play.Type("toggle SendAnonymousDataToggle on", "click GraphicQualitySC/NextButton", "click FullscreenSC/NextButton",
			"click ScreenResolutionSC/NextButton", "key Escape");
	}

	[Fact]
	public void A_save_whose_mod_is_gone_asks_before_it_continues()
	{
		string mod = SubscribeMod("undead_tales");
		NewRun(modPicker: true);
		// The run records the subscribed module by name in its module list.
		Assert.Equal(new[] { "undead_tales" }, MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetModModuleList());
		Directory.Delete(mod, true);                    // unsubscribed
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click newGameButton", "click MainButton#1");
		// The expected text is fetched through TG_Localizer with the same key, so the check holds
		// in whatever language is set.
		Assert.Equal(TG_Localizer.GetTranslation("GeneralUI/modMissing"), Text("ContentText"));
		// Continuing anyway still reaches the world map with the same run and seed.
		Play.Type("click YesButton", "frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, Scene);
		Assert.Equal(42, MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.randomSeed);
	}

	[Fact]
	public void A_save_shows_its_modules_and_can_be_deleted()
	{
		string mod = SubscribeMod("undead_tales");
		NewRun(modPicker: true);
		Directory.Delete(mod, true);
		Play.From(TG_SceneNames.MAINMENU);
		// ModButton on the filled slot opens the picker showing that save's modules.
		Play.Type("click newGameButton", "click ModButton");
		Toggle shown = Play.Get<Toggle>("ModModuleHolder/undead_tales");
		Assert.False(shown.isOn || shown.interactable);          // the save's mod, shown as missing
		// Back to the slots, where deletion is tried twice: No keeps the save and Yes removes it.
		Play.Type("click modPickerUI/BackButton", "click DeleteButton", "click NoButton");
		Assert.NotNull(TG_SaveDataManager.LoadGameData(1));       // refused: kept
		Play.Type("click DeleteButton", "click YesButton");
		Assert.Null(TG_SaveDataManager.LoadGameData(1));
		// Once the slot is deleted, its delete button is no longer in the UI.
		Assert.Throws<System.ArgumentException>(() => Program.Find("DeleteButton"));
		Assert.Throws<System.ArgumentException>(() => Program.Find("CommanderNameText")); // the deleted slot lists nothing of its run
	}

	[Fact]
	public void Switching_language_changes_the_texts()
	{
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click settingButton", "click LanguageSC/PrevButton");        // before the first: wraps to the last
		Assert.Equal("PORTUGUÊS (BRASIL)", Text("LanguageSC/ValueText"));
		// Three steps forward from the last language wrap round past the first and land on
		// DEUTSCH.
		Play.Type("click LanguageSC/NextButton", "click LanguageSC/NextButton", "click LanguageSC/NextButton");
		Assert.Equal("DEUTSCH", Text("LanguageSC/ValueText"));
		// Other settings texts switch language at once, as the fullscreen value shows.
		Assert.Equal("JA", Text("FullscreenSC/ValueText"));
		// If slot 1 already holds a run, clicking it would load that run, so the second slot is
		// used to reach the commander selection of a new game.
		Play.Type("key Escape", "click newGameButton", "click MainButton#" + (TG_SaveDataManager.LoadGameData(1) == null ? 1 : 2), "frames 60");
		// The commander description comes out in the language just picked.
		Assert.Equal("Befehligt Skelette und Seelen.", Text("CommanderDescText"));
		// Two steps back from DEUTSCH return to ENGLISH, leaving English set for later tests.
		Play.Type("click commanderSelectionUI/BackButton", "click saveSlotUI/BackButton", "click settingButton", "click LanguageSC/PrevButton", "click LanguageSC/PrevButton");
		Assert.Equal("ENGLISH", Text("LanguageSC/ValueText"));
	}

	[Fact]
	public void Credits_roll_links_open_and_the_early_access_banner_shows()
	{
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click creditsButton", "frames 10");
		Assert.Equal("Game Design", Text("CreditContentUIPrefab/TitleText"));   // no translation for its term: the plain title
		RectTransform panel = Play.Get<RectTransform>("creditUI/ContentContainer");
		float y = panel.anchoredPosition.y;
		Play.Type("frames 20");
		// The credits scroll by themselves: the content's anchored y grows over 20 frames.
		Assert.True(panel.anchoredPosition.y > y);
		// Escape closes the credits, then both links are clicked in turn.
		Play.Type("key Escape", "click discordLink", "click storePageLink");
		Assert.Throws<System.ArgumentException>(() => Program.Find("creditUI"));
		// OpenedURLs keeps every address opened, so the last two entries have to be the two links,
		// in click order.
		Assert.Equal(new[] { "https://discord.com/", "https://store.steampowered.com/" }, Application.OpenedURLs.GetRange(Application.OpenedURLs.Count - 2, 2));
		Play.Type("click earlyAccessButton");
		// The early access button opens an info banner, and okButton closes it again.
		Assert.Equal("This game is in Early Access.", Text("bannerTextInfoUI/descTextUI"));
		Play.Type("click okButton");
		Assert.Throws<System.ArgumentException>(() => Program.Find("bannerTextInfoUI"));
	}

	[Fact]
	public void Expo_end_screen_saves_a_typed_email_and_the_expo_build_goes()
	{
		Play.From("TG_EndExpoScene");
		// Once the expo end scene is up, no TG_ExpoBuild object is left.
		Assert.Null(Object.FindObjectOfType<TG_ExpoBuild>());
		string file = Path.Combine(Application.persistentDataPath, "Email", "email.txt");
		// Any email file left from earlier is removed first, so the file's existence reflects this
		// test's actions.
		if (File.Exists(file)) File.Delete(file);
		Play.Type("click submitButton");                              // nothing typed: nothing saved
		Assert.False(File.Exists(file));
		Play.Type("type emailInputField player@example.com", "click submitButton");
		// Trim lets the saved file end with a newline or spaces.
		Assert.Equal("player@example.com", File.ReadAllText(file).Trim());
	}

	[Fact]
	public void A_run_ending_records_its_analytics_unless_the_player_opted_out()
	{
		// The list is held by reference, so counts taken later include events recorded in the
		// meantime.
		var events = DeltaDNA.DDNA.Instance.RecordedEvents;
		NewRun();
		int before = events.Count;
		Play.From(TG_SceneNames.GAMEOVER);                              // the run's end screen
		// Loading the game over scene records exactly one event, a gameSession carrying
		// chosenRelicIDStart among its parameters.
		Assert.Equal(before + 1, events.Count);
		Assert.Equal("gameSession", events[before].Name);
		Assert.Contains(events[before].Params, p => p.Key == "chosenRelicIDStart");

		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click settingButton", "toggle SendAnonymousDataToggle off", "key Escape");
		NewRun();
		Play.From(TG_SceneNames.GAMEOVER);
		// With analytics off, a second run's end adds nothing, so the count stays at before + 1.
		Assert.Equal(before + 1, events.Count);
		Play.From(TG_SceneNames.MAINMENU);
		// Analytics is switched back on for later tests.
		Play.Type("click settingButton", "toggle SendAnonymousDataToggle on", "key Escape");
	}

	[Fact]
	public void Starting_runs_unlocks_achievements_in_Steam()
	{
		SteamManager.SetClientUpForTest(false);             // Steam not running: nothing is set
		// While the Steam client counts as not running, a new run unlocks nothing; the finally
		// block turns it back on even if NewRun throws.
		try { NewRun(); } finally { SteamManager.SetClientUpForTest(true); }
		Assert.DoesNotContain("START_GAME", Steamworks.SteamUserStats.UnlockedAchievements);

		SubscribeMod("undead_tales");
		NewRun(modPicker: true);
		// With Steam up and a module subscribed, a run started through the picker unlocks both
		// START_GAME and LOAD_MOD.
		Assert.Contains("START_GAME", Steamworks.SteamUserStats.UnlockedAchievements);
		Assert.Contains("LOAD_MOD", Steamworks.SteamUserStats.UnlockedAchievements);
	}

	[Fact]
	public void Almanac_lists_every_card_and_shows_its_upgrade_tree()
	{
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click almanacButton");
		// Unit and spell cards are all listed in deckGroup before any filter is set.
		foreach (string card in new[] { "Skeletons", "Fireball", "Meditate" })
			Assert.True(Program.Find("deckGroup/" + card).activeInHierarchy);
		Play.Type("toggle SpellCardFilter on");
		Assert.Throws<System.ArgumentException>(() => Program.Find("deckGroup/Skeletons"));   // filtered out
		// Clicking a card lists its upgrades by name in the upgrade holder.
		Play.Type("click Fireball/ItemInventoryUI/cardButton");
		Assert.Equal("Fireball+", Text("upgradeChoiceHolderTransform/Fireball+/CardComponents/NameText"));
		Play.Type("click Fireball+/ItemInventoryUI/cardButton");            // the upgrade shown as the card in detail
		Assert.True(Program.Find("previewButtonHolder/Fireball+").activeInHierarchy);
		Play.Type("click infoPanel/backButton", "toggle AllCardFilter on", "click Skeletons/ItemInventoryUI/cardButton");
		Assert.Equal("Skeleton Archers", Text("upgradeChoiceHolderTransform/Skeleton Archers/CardComponents/NameText"));
		Assert.Throws<System.ArgumentException>(() => Program.Find("deckGroup/Skeleton Archers"));   // upgrades are not listed as cards
		Play.Type("click infoPanel/backButton", "toggle RelicTabButton on");
		// The relic tab lists relics in relicGroup by name.
		Assert.Equal("Bone Charm", Text("relicGroup/Bone Charm/CardComponents/NameText"));
		Play.Type("click playerInventoryUI/backButton");
		Assert.Throws<System.ArgumentException>(() => Program.Find("playerInventoryUI"));
	}

	[Fact]
	public void Commander_selection_shows_the_starter_deck()
	{
		Play.From(TG_SceneNames.MAINMENU);
		// Slot 1 is emptied first so that the first slot leads to commander selection.
		if (TG_SaveDataManager.LoadGameData(1) != null) TG_SaveDataManager.DeleteGameDataByIndex(1);
		Play.Type("click newGameButton", "click MainButton#1", "frames 60", "click StarterDeckButton");
		Assert.Equal("Bones and Fire", Text("DeckNameText"));
		// The starter deck Bones and Fire shows two TG_SquadInventoryButton entries in deckGroup.
		Assert.Equal(2, Play.Get<Transform>("slotPanel/deckGroup").GetComponentsInChildren<TG_SquadInventoryButton>().Length);
		Assert.True(Program.Find("deckGroup/Fireball").activeInHierarchy);
		Play.Type("toggle RelicTabButton on");
		Assert.Equal("Soul Jar", Text("relicGroup/Soul Jar/CardComponents/NameText"));
		Play.Type("click playerInventoryUI/backButton", "toggle Togggle#2 on");      // the locked Warlock: no deck to view
		Assert.Throws<System.ArgumentException>(() => Program.Find("playerInventoryUI"));
		// For the locked commander the starter deck button is not interactable, and clicking it
		// opens nothing.
		Assert.False(Play.Get<Button>("StarterDeckButton").interactable);
		Play.Type("click StarterDeckButton");
		Assert.Throws<System.ArgumentException>(() => Program.Find("playerInventoryUI"));
	}

	[Fact]
	public void Without_a_pad_the_menus_run_on_keyboard_and_mouse()
	{
		Play.From(TG_SceneNames.MAINMENU);
		TG_ControllerInputManager input = MyTools_GenericSingleton<TG_ControllerInputManager>.Instance;
		Assert.Equal(TG_ControllerInputManager.ControllerType.KEYBOARD, input.CurrentTypeControllerState);
		// With no pad attached, the input manager starts in keyboard mode and in the MAIN_MENU
		// state.
		Assert.Equal(TG_ControllerInputManager.State.MAIN_MENU, input.currentState);
		Play.Type("key Space");
		Assert.False(input.ListenControllers());                          // no pad attached: nothing to switch to
		Play.Type("click settingButton");
		// Each screen sets its own input state: settings, then save slot selection, then commander
		// selection.
		Assert.Equal(TG_ControllerInputManager.State.SETTINGS_MAIN_MENU, input.currentState);
		Play.Type("key Escape", "click newGameButton");
		Assert.Equal(TG_ControllerInputManager.State.SELECT_SAVE_DATA, input.currentState);
		// A filled slot 1 would load its run, so the second slot is used then.
		Play.Type("click MainButton#" + (TG_SaveDataManager.LoadGameData(1) == null ? 1 : 2), "frames 60");
		Assert.Equal(TG_ControllerInputManager.State.SELECT_COMMANDER, input.currentState);
		// After all the navigation the controller type is still keyboard.
		Assert.Equal(TG_ControllerInputManager.ControllerType.KEYBOARD, input.CurrentTypeControllerState);
	}
}
