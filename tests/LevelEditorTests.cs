using System.IO;
using System.Linq;
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The level editor as a player uses it from the start: the mouse over the grid (the camera looks straight down,
// 30 screen pixels per world unit, so "mouse X Z" points at the grid's X/30, Z/30; a cell is 2 units, 60 pixels).
[Collection("Game")]
public class LevelEditorTests : System.IDisposable
{
	public LevelEditorTests() => Play.NewPlayer();

	// the editor's objects (and the previewer it keeps across scenes) go with each test
	public void Dispose()
	{
		foreach (MonoBehaviour m in new MonoBehaviour[] { Editor, Object.FindObjectOfType<TG_GridManager>(), Object.FindObjectOfType<TG_AIEditorManager>(), MyTools_GenericSingleton<TG_MapPreviewer>.Instance })
			if (m != null) Object.DestroyImmediate(m.transform.root.gameObject);
	}

	static TG_LevelEditorManager Editor => MyTools_GenericSingleton<TG_LevelEditorManager>.Instance;
	static TG_GridManager Grid => Editor.GridManager;
	static float HeightAt(float x, float z) => Grid.Vertices.Where(v => v.x == x && v.z == z).Max(v => v.y);
	static TG_BattleSceneManager Battle => Object.FindObjectOfType<TG_BattleSceneManager>();

	static void NewMap(string x, string z)
	{
		Play.From(TG_SceneNames.LEVELEDITOR);
		Play.Type("click NewMapUI/OpenWindowButton", "type MapWidthXInputField " + x, "type MapWidthZInputField " + z, "click CreateButton");
	}

	[Fact]
	public void A_map_is_sculpted_painted_furnished_routed_saved_loaded_and_test_played()
	{
		NewMap("6", "5");
		Assert.Throws<System.ArgumentException>(() => Program.Find("MapWidthXInputField")); // the closed window's fields are gone
		Assert.Equal(30, Grid.GridDataList.Count);
		Play.Type(
			"mouse 118 62", "key Mouse0",                                  // slope: the vertex at (4, 2) goes up half a cell
			"key Alpha4", "toggle Toggle#3 on", "mouse 30 30", "key Mouse0", // paint cell 0 with the third top paint
			"key Alpha5", "mouse 270 30", "key Mouse0",                    // a rock on cell 4
			"key Alpha7", "mouse 330 270", "key Mouse0",                   // a spawn point on cell 29
			"click AddEntityViewerManager/NextButton", "mouse 30 90", "key Mouse0", // the player base on cell 6
			"click AddEntityViewerManager/NextButton", "mouse 330 210", "key Mouse0", // the enemy base on cell 23
			"click AIEditorButton", "mouse 90 90", "key Mouse0", "mouse 270 210", "key Mouse0", // signposts on cells 7 and 22
			"click EditSignPostButton", "mouse 90 110", "key Mouse0",     // the first one's NORTH arm
			"mouse 90 210", "key Mouse0", "mouse 150 210", "key Mouse0",   // two waypoints
			"mouse 270 210", "key Mouse1",                                 // it leads to the second signpost
			"click OpenSaveWindowButton", "type MapNameInputField Hills", "click SaveButton");

		string json = File.ReadAllText(Path.Combine(Application.persistentDataPath, "Map", "Hills.map"));
		TG_MapData saved = JsonUtility.FromJson<TG_MapData>(json);
		Assert.Equal(3f, saved.Vertices.Where(v => v.x == 4 && v.z == 2).Max(v => v.y));
		Assert.Equal(2, saved.GridDataList[0].TopPaintIndex);
		Assert.Equal("PROP_ROCK", saved.PlacedProps.Single().ID);
		Assert.Equal(new[] { "SPAWN_POINT", "PLAYER_BASE", "ENEMY_BASE" }, saved.PlacedAddEntities.Select(e => e.ID));
		Assert.Equal(new[] { 29 }, saved.PlacedAddEntities[0].PlacedGridIndex);
		TG_DirectionData north = saved.PlacedSignPostDataList[0].DirectionDataList.Single(d => d.ID == "NORTH");
		Assert.Equal(new[] { 19, 20 }, north.WaypointList.Select(w => w.m_GridIndexes[0]));
		Assert.Equal(new[] { 22 }, north.NextSignpostGridIndexes);

		// a fresh map, then the saved one loaded back
		Play.Type("click NewMapUI/OpenWindowButton", "type MapWidthXInputField 3", "type MapWidthZInputField 3", "click CreateButton",
			"click OpenLoadWindowButton", "select MapListDropdown 0", "click LoadButton");
		Assert.Equal("Hills", Editor.LastMapName);
		Assert.Equal(3f, HeightAt(4, 2));

		// test-play: the battle scene gets the editor's latest map; quitting the preview comes back to it
		Play.Type("click TestMapButton");
		Assert.Equal(TG_SceneNames.BATTLESCENE, SceneManager.GetActiveScene().name);
		TG_MapData tested = MyTools_GenericSingleton<TG_MapPreviewer>.Instance.MapToTest;
		Assert.Equal(6, tested.MapWidthX);
		Assert.Single(tested.PlacedProps);
		// the editor's own build (no analytics manager, the scene's game data): the battle deals the hand, the squads march and win
		Play.Type("frames 900");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
		Assert.Equal(2000, Battle.RuntimeSetsDatabase.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0].GetCurrentHealth());
		foreach (TG_SquadCardUI squad in Object.FindObjectsOfType<TG_SquadCardUI>().Where(c => c.CardComponents.MainPanel.activeSelf).ToList())
			Play.Type("drag " + squad.name + " 0 600");
		Play.Type("frames 2400");
		Assert.StartsWith("BS_Victory", Battle.CurrentState.name);
		Play.Type("click QuitPreviewButton");
		Assert.Equal(TG_SceneNames.LEVELEDITOR, SceneManager.GetActiveScene().name);
		Assert.False(Editor.NewMapUI.IsOpen);
		Assert.Equal(3f, HeightAt(4, 2));
	}

	[Fact]
	public void Sculpting_raises_lowers_to_the_floor_extrudes_and_flattens_a_dragged_range()
	{
		NewMap("4", "4");
		Play.Type("mouse 62 62", "key Mouse0", "key Mouse0");   // slope up twice: +1 each
		Assert.Equal(4f, HeightAt(2, 2));
		Play.Type("key Mouse1", "key Mouse1", "key Mouse1");     // down three times: never under the floor (one cell)
		Assert.Equal(2f, HeightAt(2, 2));
		Play.Type("key Alpha2", "mouse 150 150", "key Mouse0");  // extrude the vertex nearest (5, 5)
		Assert.Equal(3f, Grid.Vertices.Max(v => v.y));
		Play.Type("key Alpha1", "mouse 2 2", "key Mouse0");      // corner (0, 0) up to 3, then flatten from it across to (6, 0)
		Play.Type("key Alpha3", "mouse 2 2", "hold Mouse0", "mouse 178 2", "release Mouse0");
		Assert.All(new[] { 0f, 2f, 4f, 6f }, x => Assert.Equal(3f, HeightAt(x, 0)));
	}

	[Fact]
	public void Undo_brings_back_the_state_before_the_last_change_and_stops_at_the_first()
	{
		NewMap("4", "4");
		Play.Type("key Z");                                      // nothing before the new map
		Assert.Equal(2f, Grid.Vertices.Max(v => v.y));
		Play.Type("key Alpha5", "mouse 30 30", "key Mouse0", "key Alpha6", "key Mouse0"); // place a rock, delete it
		Assert.Empty(Editor.GetLatestMapData().PlacedProps);
		Play.Type("key Z");
		Assert.Equal("PROP_ROCK", Editor.GetLatestMapData().PlacedProps.Single().ID);
		Assert.False(Grid.GridDataList[0].IsAvailable);       // the cell is taken again
		Play.Type("key Alpha5", "mouse 30 30", "key Mouse0");  // a second rock on a taken cell is refused
		Assert.Single(Editor.GetLatestMapData().PlacedProps);
	}
}
