/*
 * Drives the editor scenes with Play's command strings (click, type, toggle, frames) and checks
 * each result twice: in the live UI, and in the JSON files the editors write under the mod folder.
 * The Json helper re-reads a file from disk each time, so the assertions see what a later start
 * would read rather than in-memory objects. Each test uses its own module name (EventMod,
 * ScenarioMod, RuleMod, ImageMod), so each writes to its own folder. The Game collection keeps
 * these tests from running in parallel with other tests that share the same player and files.
 */
using System;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The editors as a modder reaches them from the editor main menu: mod modules, events and scenarios saved into the mod's JSON.
[Collection("Game")]
public class EditorTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts from Play.NewPlayer() before
	/// it loads any scene.
	/// </summary>
	public EditorTests() => Play.NewPlayer();

	/// <summary>
	/// Shared path of the list entry buttons that open modules and events; the tests append #n to
	/// this path to pick a later entry.
	/// </summary>
	const string ListButton = "editorButtonListTransform/eventEditorButtonPrefab(Clone)/button";

	/// <summary>
	/// Folder of one mod module: the game's data path, the mod root from TG_FileDirectoryManager,
	/// then the module title typed in the editor, for example EventMod.
	/// </summary>
	static string ModFolder(string module) => Path.Combine(Application.dataPath, TG_FileDirectoryManager.module_ModPath, module);

	/// <summary>
	/// Reads a file from the module's json subfolder on disk; a missing file throws in
	/// File.ReadAllText, so the test fails there.
	/// </summary>
	static JSONNode Json(string module, string file) => JSON.Parse(File.ReadAllText(Path.Combine(ModFolder(module), "json", file)));

	// event editor: a new module from the template, a new RANDOM event with texts and a weighted choice, read back on the next start
	[Fact]
	public void Event_editor_saves_a_new_event_into_the_mod_and_reads_it_back()
	{
		// Starts in the editor main menu; the 100 frames after the click let the event editor come
		// up before its controls are looked up.
		Play.From(TG_SceneNames.EDITOR_MAINMENU);
		Play.Type("click eventEditorButton", "frames 100");
		// Before Add Module is pressed, the title field is not there, and Play.Type throws
		// ArgumentException for a target it cannot find.
		Assert.Throws<ArgumentException>(() => Play.Type("type moduleTitleInputField Ghostmod"));   // the module editor opens with Add Module
		// Creates module EventMod, then event shrine from the third event toggle and the fourth
		// biome toggle, which the assertions below read back as a random starter in plains. It
		// also gives the event a title, a dialog and one choice that targets shrine itself with
		// chance 3, then saves the choice.
		Play.Type("click addNewButton", "type TG_EventEditor/moduleEditorUI/moduleTitleInputField EventMod", "click createModuleButton", "frames 30",
			"click " + ListButton + "#2",
			"click addNewButton", "type titleInputField shrine",
			"toggle eventToggleHolder/eventTogglePrefab(Clone)/toggle#3 on",
			"toggle biomeToggleHolder/biomeTogglePrefab(Clone)/toggle#4 on",
			"click createButton", "click editButton",
			"type eventEditorUI/titleEditorUI/editorInputField The Shrine",
			"type eventEditorUI/dialogEditorUI/editorInputField You find an old shrine.",
			"click addChoiceButton", "click eventChoiceButtonHolder/eventChoiceButtonPrefab(Clone)/button",
			"type choiceTextContentEditor/textContentEditor/editorInputField Pray",
			"type targetEventsPrefab(Clone)/searchBar/searchInput shrine",
			"type targetEventsPrefab(Clone)/eventChanceInput 3",
			"click saveChoiceButton");

		// The saved event sits under data in event_content.json, keyed by the id that was typed as
		// its title.
		JSONNode ev = Json("EventMod", "event_content.json")["data"]["shrine"];
		Assert.Equal("plains", (string)ev["biome"][0]);
		// The choice points back at its own event, so target_event_id equals shrine; the chance of
		// 3 typed into the choice is stored as a number and read with AsInt.
		Assert.Equal("shrine", (string)ev["choice"][0]["target_events"][0]["target_event_id"]);
		Assert.Equal(3, ev["choice"][0]["target_events"][0]["chance"].AsInt);
		// Marking the event as random lists its id in RANDOM_EVENT_STARTERS in event_title.json.
		Assert.Equal("shrine", (string)Json("EventMod", "event_title.json")["data"]["RANDOM_EVENT_STARTERS"][0]);
		// Texts are only checked as present somewhere in text_content.json, so the test does not
		// depend on the keys they are stored under.
		Assert.Contains("The Shrine", File.ReadAllText(Path.Combine(ModFolder("EventMod"), "json", "text_content.json")));
		// a command's type narrows its targets: UPGRADE has no Souls
		Play.Type("click editCommandsButton", "click addButton", "toggle commandOptionGroup/toggleHolder/togglePrefab(Clone)/toggle#2 on");
		// Switching on the second command option leaves exactly one xInput field, and that field
		// belongs to the RandomFlat tag toggle.
		Assert.Equal("RandomFlat", Program.Find("xInput").GetComponentInParent<TG_EventEditor_EventTagEditor_Toggle>()._eventTag);
		Assert.Throws<ArgumentException>(() => Program.Find("xInput#2"));   // Flat's, switched off, takes nothing
		Play.Type("toggle commandTypeGroup/toggleHolder/togglePrefab(Clone)/toggle#2 on");
		// The second command type toggle carries the UPGRADE tag, so switching it on selects
		// UPGRADE.
		Assert.Equal("UPGRADE", Program.Find("commandTypeGroup/toggleHolder/togglePrefab(Clone)/toggle#2").GetComponentInParent<TG_EventEditor_EventTagEditor_Toggle>()._eventTag);
		// Once UPGRADE is picked, no toggle in the target group carries the Souls tag.
		Assert.DoesNotContain(UnityEngine.Object.FindObjectOfType<TG_EventEditor_EventTagEditor_ToggleManager>().commandTargetGroup
			.GetComponentsInChildren<TG_EventEditor_EventTagEditor_Toggle>(), t => t._eventTag == "Souls");

		// Second visit through the menus: open the first module, then its event list, then the
		// first event, then edit it.
		Play.From(TG_SceneNames.EDITOR_MAINMENU);
		Play.Type("click eventEditorButton", "frames 100", "click " + ListButton, "click editModuleButton", "frames 30",
			"click " + ListButton + "#2", "click " + ListButton, "click editButton");
		// The preview shows the saved title and choice text, so both made it back from the saved
		// files.
		Assert.Equal("The Shrine", Play.Get<Text>("eventPreviewUI/titleText").text);
		Assert.Equal("Pray", Play.Get<Text>("eventPreviewUI/buttonGroupContainer/choiceButtonPrefab(Clone)/buttonText").text);
	}

	// scenario editor: a scenario with its sector and enemy relics, uploaded, then offered by a new run's module picker
	[Fact]
	public void Scenario_editor_saves_a_scenario_a_new_run_can_pick()
	{
		Play.From(TG_SceneNames.EDITOR_MAINMENU);
		// Builds ScenarioMod with scenario long_march: endless on and campaign off, one sector
		// with a boss, boss event, sector end event and elite event, and one enemy relic entry for
		// sector 1 with two Iron Banner.
		Play.Type("click scenarioEditorButton", "frames 100",
			"click addNewButton", "type moduleTitleInputField ScenarioMod", "click createModuleButton", "frames 30",
			"click addNewButton", "type titleInputField long_march", "click createButton", "click editButton",
			"type scenarioEditorUI/titleEditorUI/editorInputField The Long March",
			"toggle gamemodeToggle_endless on", "toggle gamemodeToggle_campaign off",
			"click sectorDataButtonPrefab(Clone)/editButton",
			"type bossSearchBar/searchInput Lord of the Plains",
			"type bossEventSearchBar/searchInput event_boss_plains_1",
			"type sectorEndEventSearchBar/searchInput event_sector_end_1",
			"type eliteEventSearchBarPrefab(Clone)/searchBar/searchInput event_elite_plains_1",
			"click sectorDataEditorUI/saveButton",
			"click addRelicPerSector_Button", "click relicPerSectorPrefab(Clone)/addRelicButton",
			"type relicPerSectorPrefab(Clone)/sectorNumInputField 1",
			"type relicDataUIPrefab(Clone)/relicSearchBar/searchInput Iron Banner",
			"type relicDataUIPrefab(Clone)/relicAmountInputField 2",
			"click scenarioEditorUI/saveButton");

		// The console message appears once the save has gone through.
		Assert.Equal("Scenario Saved", Play.Get<Text>("scenarioEditorUI/consoleText").text);
		JSONNode scenario = Json("ScenarioMod", "scenario_base.json")["data"]["long_march"];
		// Only the endless toggle is on, so the game mode is written as ENDLESS.
		Assert.Equal("ENDLESS", (string)scenario["gamemode"]);
		// The boss is searched by its display name but stored by id, so Lord of the Plains becomes
		// boss_plains; the relic below is likewise stored as an id.
		Assert.Equal("boss_plains", (string)scenario["sector_data"][0]["bossID"]);
		Assert.Equal("event_elite_plains_1", (string)scenario["sector_data"][0]["elite_event"][0]);
		Assert.Equal("relic_enemy_iron_banner", (string)scenario["enemy_relic"][0]["relic_data"][0]["relicID"]);

		// Backs out of the scenario and module editors, selects the module and uploads it, so the
		// front end can offer it.
		Play.Type("click scenarioEditorUI/backButton", "click editorControlsUI/backButton", "click " + ListButton, "click uploadModuleButton");
		Play.From(TG_SceneNames.SPLASHSCENE);
		// 400 frames cover the splash screen. A new game in the first slot then opens the module
		// picker, and 60 frames let it fill.
		Play.Type("frames 400", "click newGameButton", "click MainButton#1", "frames 60");
		// The uploaded module is listed in the picker and is already switched on.
		Assert.True(Play.Get<Toggle>("modPickerUI/ModModuleHolder/ScenarioMod").isOn);
		Play.Type("click modPickerUI/ConfirmButton", "frames 120", "click ContinueButton", "click GameModeButton/button", "click NextScenarioButton");
		// Stepping to the next scenario shows it by its typed title rather than by the id
		// long_march.
		Assert.Equal("The Long March", Play.Get<Text>("scenarioSelectionUI/ScenarioTitleText").text);
	}

	// editor main menu: opens an editor, comes back from it, quits after confirmation
	[Fact]
	public void Editor_main_menu_opens_the_editors_and_quits()
	{
		// The finally block clears Application's quit flag, so a quit requested here does not
		// carry into later tests.
		try
		{
			Play.From(TG_SceneNames.EDITOR_MAINMENU);
			Play.Type("click scenarioEditorButton", "frames 100");
			// The active scene name shows that the click really switched to the scenario editor.
			Assert.Equal(TG_SceneNames.SCENARIOEDITOR, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			// Leaving the editor asks for confirmation; YesButton accepts, and 100 frames let the
			// main menu load again.
			Play.Type("click editorControlsUI/exitButton", "click YesButton", "frames 100");
			Assert.Equal(TG_SceneNames.EDITOR_MAINMENU, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Play.Type("click exitButton", "click YesButton");
			// Quitting from the editor main menu also asks first; after Yes, the request shows in
			// QuitRequested.
			Assert.True(StandInPlayer.QuitRequested);
		}
		finally { Application.s_QuitRequested = false; }
	}

	// the editors refuse an empty or taken title, an unknown event and an unknown relic with the code's messages
	[Fact]
	public void Editors_refuse_empty_titles_and_unknown_events_or_relics()
	{
		Play.From(TG_SceneNames.EDITOR_MAINMENU);
		// Pressing create with no title typed leaves the module uncreated.
		Play.Type("click scenarioEditorButton", "frames 100", "click addNewButton", "click createModuleButton");
		Assert.Equal("Title can't be empty!", Play.Get<Text>("moduleTitleWarningText").text);
		// Creates RuleMod, goes back to the list and tries the same title again, which the module
		// editor turns down.
		Play.Type("type moduleTitleInputField RuleMod", "click createModuleButton", "frames 30", "click editorControlsUI/backButton",
			"click addNewButton", "type moduleTitleInputField RuleMod", "click createModuleButton");
		Assert.Equal("That title already exist!", Play.Get<Text>("moduleTitleWarningText").text);

		// Confirms the warning, opens the existing RuleMod and makes a scenario named rules whose
		// sector end event names an id that does not exist.
		Play.Type("click moduleEditorUI/confirmButton", "click " + ListButton, "click editModuleButton", "frames 30",
			"click addNewButton", "type titleInputField rules", "click createButton", "click editButton",
			"click sectorDataButtonPrefab(Clone)/editButton",
			"type sectorEndEventSearchBar/searchInput no_such_event", "click sectorDataEditorUI/saveButton");
		// Contains is used, so other text in the console around this message does not break the
		// check.
		Assert.Contains("Sector end event \"no_such_event\" not found!", Play.Get<Text>("sectorDataEditorUI/consoleText").text);

		// Adds an enemy relic entry for sector 1 naming Bone Charm, which the scenario save
		// reports as not found.
		Play.Type("click addRelicPerSector_Button", "click relicPerSectorPrefab(Clone)/addRelicButton",
			"type relicPerSectorPrefab(Clone)/sectorNumInputField 1",
			"type relicDataUIPrefab(Clone)/relicSearchBar/searchInput Bone Charm", "click scenarioEditorUI/saveButton");
		// Assert.Equal compares the text exactly, including the trailing newline after the
		// message.
		Assert.Equal("Relic event for \"Bone Charm\" not found!\n", Play.Get<Text>("scenarioEditorUI/consoleText").text);
		// The scenario file is still written, but the relic that could not be resolved is left
		// out, so relic_data is empty.
		Assert.Equal(0, Json("RuleMod", "scenario_base.json")["data"]["rules"]["enemy_relic"][0]["relic_data"].Count);
	}

	// a PNG put in the mod's image folders is imported when the module loads (TG_ImageImporter) and can be chosen for an event
	[Fact]
	public void Mod_images_are_imported_and_chosen_as_portrait_and_background()
	{
		Play.From(TG_SceneNames.EDITOR_MAINMENU);
		// Creates ImageMod with one event, hermit, whose third event toggle is on.
		Play.Type("click eventEditorButton", "frames 100",
			"click addNewButton", "type moduleTitleInputField ImageMod", "click createModuleButton", "frames 30",
			"click " + ListButton + "#2", "click addNewButton", "type titleInputField hermit",
			"toggle eventToggleHolder/eventTogglePrefab(Clone)/toggle#3 on", "click createButton");
		// Any valid PNG will do. The file name without its extension becomes the image id that is
		// looked up below, as hermit and cave.
		Texture2D image = new Texture2D(4, 4);
		// The portrait and event background folders are relative paths inside the module folder,
		// taken from TG_FileDirectoryManager.
		File.WriteAllBytes(Path.Combine(ModFolder("ImageMod"), TG_FileDirectoryManager.image_charaPortraitPath, "hermit.png"), image.EncodeToPNG());
		File.WriteAllBytes(Path.Combine(ModFolder("ImageMod"), TG_FileDirectoryManager.image_eventBGPath, "cave.png"), image.EncodeToPNG());

		// The images are written after the module was created, so the module is opened again here
		// to pick them up.
		Play.From(TG_SceneNames.EDITOR_MAINMENU);
		Play.Type("click eventEditorButton", "frames 100", "click " + ListButton, "click editModuleButton", "frames 30",
			"click " + ListButton + "#2", "click " + ListButton, "click editButton");
		TG_SO_ImageDatabase images = UnityEngine.Object.FindObjectOfType<TG_EventEditor_UIGroup_EventImgContent>().imageDatabase;
		// FindIndex counts from zero and the button selector counts from one, hence the +1; for
		// example, index 0 selects button#1.
		int portraits = images.GetAllPortraitSpriteGroupList().FindIndex(g => g.ID == "hermit") + 1;
		int backgrounds = images.GetAllEventSpriteGroupList().FindIndex(g => g.ID == "cave") + 1;
		// Portraits are picked from the static button prefab, which matches the type static saved
		// below.
		Play.Type("click portraitEditorUI/imagePickerButtonsHolder/imagePickerStaticButtonPrefab(Clone)/button#" + portraits,
			"click eventImageEditorUI/imagePickerButtonsHolder/imagePickerButtonPrefab(Clone)/button#" + backgrounds,
			"click eventEditorUI/saveButton");

		JSONNode ev = Json("ImageMod", "event_content.json")["data"]["hermit"];
		// The portrait is stored as an image id plus a type, while the background is stored only
		// as its id under eventImg.
		Assert.Equal("hermit", (string)ev["portrait"]["image_id"]);
		Assert.Equal("static", (string)ev["portrait"]["type"]);
		Assert.Equal("cave", (string)ev["eventImg"]);
	}

	// mod JSON is written pretty-printed and read back the same; the base module's JSON stays as it is
	[Fact]
	public void Mod_json_is_saved_pretty_and_base_json_is_left_alone()
	{
		// A unique temp file name built from a GUID in N format (32 hex digits, no dashes); the
		// finally block deletes the file.
		string file = Path.Combine(Path.GetTempPath(), "tg-editor-" + Guid.NewGuid().ToString("N") + ".json");
		try
		{
			// SaveTextFile_Mod returns the text it wrote, and that text has to match the file
			// exactly.
			string saved = TG_EditorUtility.SaveTextFile_Mod(file, "{\"data\":{\"e\":{\"tier\":1,\"biome\":[\"plains\"]}}}");
			Assert.Equal(saved, File.ReadAllText(file));
			// The input is a single line, so getting back more than five lines shows the JSON was
			// re-indented.
			Assert.True(saved.Split('\n').Length > 5);
			// Parsing the pretty text again shows it holds the same data.
			Assert.Equal("plains", (string)JSON.Parse(saved)["data"]["e"]["biome"][0]);

			TextAsset baseAsset = new TextAsset("{\"data\":{}}");
			// Saving to a base TextAsset leaves the asset's text as it was.
			TG_EditorUtility.SaveTextFile_Base(baseAsset, "{\"data\":{\"changed\":1}}");
			Assert.Equal("{\"data\":{}}", baseAsset.text);
		}
		finally { File.Delete(file); }
	}
}
