/*
 * Builds a level editor scene by hand instead of loading one. Prefabs are created inactive,
 * components are wired into their private serialized fields through reflection, and Fill gives
 * every remaining empty reference a child object or a fresh instance. With the scene active, the
 * test creates a 6x5 map through TG_NewMapUI, places two signposts and two waypoints through
 * TG_AIEditorManager's own methods, and saves through TG_MapSaveLoadUI's buttons. It then wipes
 * everything with a 5x5 map and loads the file back. The final checks compare grid size, signpost
 * cells, rotation, waypoints and the link between signposts with what was placed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Rensarex.FFT.LevelEditor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Level editor: a map made by TG_GridManager, with signposts from TG_AIEditorManager, saved through TG_MapSaveLoadUI to a
// .map file and loaded back.
[Collection("Game")]
public class LevelEditorMapTests
{
	/// <summary>
	/// Public and non-public instance members, so private serialized fields and methods can be
	/// reached.
	/// </summary>
	const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// Walks up through the base types with DeclaredOnly, because a plain GetField does not return
	/// private fields declared on a base class.
	/// </summary>
	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType) { var f = t.GetField(name, F | BindingFlags.DeclaredOnly); if (f != null) return f; }
		// No type in the chain declares the name, so the test stops at the field name it asked
		// for.
		throw new MissingFieldException(name);
	}
	static T Get<T>(object o, string name) => (T)Field(o.GetType(), name).GetValue(o);
	static void Set(object o, string name, object v) => Field(o.GetType(), name).SetValue(o, v);
	/// <summary>
	/// Takes the first method with that name and argument count; overloads with the same count are
	/// not told apart.
	/// </summary>
	static object Call(object o, string name, params object[] args) =>
		o.GetType().GetMethods(F).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

	// gives every empty serialized field of a component a plain child object, as a scene would
	static void Fill(Component c, Dictionary<Type, Component> shared, int depth = 0)
	{
		// The depth limit of 4 stops the recursion when new components keep bringing further
		// component fields.
		if (depth > 4) return;
		// Stops at MonoBehaviour, so Unity's own base fields are left alone.
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(F | BindingFlags.DeclaredOnly))
			{
				// Only fields Unity would serialize are filled: public or marked SerializeField,
				// and not static.
				if (f.IsStatic || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
				object v = f.GetValue(c);
				// Fields already set are skipped; a Unity object that compares equal to null
				// through Unity's == is treated as empty.
				if (v != null && !(v is Object o && o == null)) continue;
				Type ft = f.FieldType;
				// GameObject and Transform fields get a new child named after the field, and
				// ScriptableObject fields get a fresh instance; abstract types are skipped.
				if (ft == typeof(GameObject)) f.SetValue(c, Child(c, f.Name).gameObject);
				else if (ft == typeof(Transform)) f.SetValue(c, Child(c, f.Name));
				else if (typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, ScriptableObject.CreateInstance(ft));
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					// Components are shared by type, so every field of a type already in the map
					// points at that one instance.
					if (shared.TryGetValue(ft, out Component s)) { f.SetValue(c, s); continue; }
					Component n = Child(c, f.Name).gameObject.AddComponent(ft);
					// Only TG_ types go into the shared map; other components, such as UI parts,
					// get a new object for each field.
					if (ft.Name.StartsWith("TG_")) shared[ft] = n;
					f.SetValue(c, n);
					// The new component is filled in turn, one level deeper.
					Fill(n, shared, depth + 1);
				}
			}
	}
	/// <summary>
	/// A new empty child; SetParent with false keeps its local position at the origin of the
	/// parent.
	/// </summary>
	static Transform Child(Component c, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(c.transform, false);
		return go.transform;
	}

	static TG_SO_ModelData Model(string id, GameObject prefab)
	{
		var m = ScriptableObject.CreateInstance<TG_SO_ModelData>();
		// The id and prefab are private fields, so they are set through reflection.
		Set(m, "m_ID", id); Set(m, "m_Prefab", prefab);
		return m;
	}
	static TG_SO_ModelDataDatabase Database(params TG_SO_ModelData[] models)
	{
		var db = ScriptableObject.CreateInstance<TG_SO_ModelDataDatabase>();
		db.m_ModelDataList = models.ToList();
		return db;
	}

	[Fact]
	public void A_map_made_in_the_level_editor_is_saved_to_a_map_file_and_loaded_back_with_its_signposts()
	{
		// Sets UNITY_PLAYER_ROOT to a new folder under temp, unique per run through its GUID.
		Environment.SetEnvironmentVariable("UNITY_PLAYER_ROOT", Path.Combine(Path.GetTempPath(), "tg-leveleditor-" + Guid.NewGuid().ToString("N")));

		// The camera tagged MainCamera and the EventSystem exist before any editor component
		// becomes active.
		var camera = new GameObject("Main Camera"); camera.tag = "MainCamera"; camera.AddComponent<Camera>();
		new GameObject("EventSystem").AddComponent<EventSystem>();

		// prefabs (kept inactive, as prefab assets are)
		var prefabs = new GameObject("Prefabs"); prefabs.SetActive(false);
		// Each prefab hangs under the inactive Prefabs object, so none of them is active in the
		// hierarchy and none of their start-up runs.
		GameObject Prefab(string name) { var p = new GameObject(name); p.transform.SetParent(prefabs.transform, false); return p; }
		GameObject prop = Prefab("Prop"); prop.AddComponent<TG_PlacedProp>();
		GameObject entity = Prefab("Entity"); entity.AddComponent<TG_PlacedAddEntity>();
		GameObject waypoint = Prefab("Waypoint"); waypoint.AddComponent<TG_PlacedWaypoint>();
		GameObject signpost = Prefab("Signpost");
		var placedSignpost = signpost.AddComponent<TG_PlacedSignpost>();
		Set(placedSignpost, "m_CenterRenderer", signpost.AddComponent<MeshRenderer>());
		// The signpost prefab carries two direction children, NORTH and EAST, each with its id and
		// listed in SignPostDirectionList; GetDirectionByID finds them by these ids.
		foreach (string id in new[] { "NORTH", "EAST" })
		{
			var dir = new GameObject(id); dir.transform.SetParent(signpost.transform, false);
			var direction = dir.AddComponent<TG_PlacedSignpostDirection>();
			Set(direction, "m_ID", id);
			placedSignpost.SignPostDirectionList.Add(direction);
		}
		GameObject marker = Prefab("Marker"); marker.AddComponent<TG_GridMarker>();

		// the level editor scene
		var root = new GameObject("LevelEditor"); root.SetActive(false);
		// The root was made inactive before any component was added, so no Awake or OnEnable runs
		// on half-wired components.
		var shared = new Dictionary<Type, Component>();
		var editor = root.AddComponent<TG_LevelEditorManager>();
		// Registered before Fill runs, so Fill hands this same manager to every field of its type.
		shared[typeof(TG_LevelEditorManager)] = editor;
		var gridGo = new GameObject("Grid"); gridGo.transform.SetParent(root.transform, false);
		var grid = gridGo.AddComponent<TG_GridManager>();
		shared[typeof(TG_GridManager)] = grid;
		grid.GetComponent<MeshRenderer>().material = new Material();
		Set(grid, "m_VertexMarkerPrefab", Prefab("VertexMarker"));
		Set(grid, "m_GridMarkerPrefab", marker);
		Set(grid, "m_PropsViewerManager", Child(grid, "Props").gameObject.AddComponent<TG_ModelViewerManager>());
		Set(grid, "m_AddEntityViewerManager", Child(grid, "Entities").gameObject.AddComponent<TG_ModelViewerManager>());
		Set(Get<TG_ModelViewerManager>(grid, "m_PropsViewerManager"), "m_ModelDatabase", Database(Model("PROP_ROCK", prop)));
		Set(Get<TG_ModelViewerManager>(grid, "m_AddEntityViewerManager"), "m_ModelDatabase", Database(Model("ENTITY_TOWER", entity)));
		var theme = ScriptableObject.CreateInstance<TG_SO_ThemeData>(); Set(theme, "m_ThemeName", "GRASSLAND");
		var themes = ScriptableObject.CreateInstance<TG_SO_ThemeDatabase>(); themes.DataList.Add(theme);
		Set(grid, "m_ThemeDatabase", themes);
		var paints = new List<TG_GridPaint>();
		// Three paint objects, each filled, form the list of the top paint selector.
		for (int i = 0; i < 3; i++) { var p = Child(grid, "Paint" + i).gameObject.AddComponent<TG_GridPaint>(); Fill(p, shared); paints.Add(p); }
		var top = Child(grid, "TopPaints").gameObject.AddComponent<TG_GridPaintTextureSelector>(); Set(top, "m_GridPaintList", paints);
		Set(grid, "m_TopGridPaints", top);
		var ai = Child(editor, "AIEditor").gameObject.AddComponent<TG_AIEditorManager>();
		shared[typeof(TG_AIEditorManager)] = ai;
		Set(ai, "m_WaypointsPrefab", waypoint);
		var signposts = Child(ai, "Signposts").gameObject.AddComponent<TG_ModelViewerManager>();
		Set(signposts, "m_ModelDatabase", Database(Model("SIGNPOST", signpost)));
		Set(ai, "m_SignpostViewerManager", signposts);
		var previewer = Child(editor, "MapPreviewer").gameObject.AddComponent<TG_MapPreviewer>();
		Set(editor, "m_GridManager", grid);
		Set(editor, "m_AIEditorManager", ai);
		// After the manual wiring, Fill covers every remaining empty field of every behaviour,
		// including inactive ones because of the true argument.
		foreach (Component c in root.GetComponentsInChildren<MonoBehaviour>(true).ToList()) Fill(c, shared);
		// The side paint selector that Fill created is set to the SIDE paint type.
		Set(Get<TG_GridPaintTextureSelector>(grid, "m_SideGridPaints"), "m_PaintType", TG_GridPaintTextureSelector.PaintType.SIDE);

		root.SetActive(true);
		// Activating the root starts the components; two frames let their start-up finish.
		StandInPlayer.RunFrames(2);

		// no map yet: the new map window asks for the size
		TG_NewMapUI newMapUI = editor.NewMapUI;
		// No map is loaded yet, so the new map window is open from the start.
		Assert.True(newMapUI.IsOpen);
		Get<InputField>(newMapUI, "m_MapWidthXInputField").text = "6";
		Get<InputField>(newMapUI, "m_MapWidthZInputField").text = "5";
		Get<Button>(newMapUI, "m_CreateButton").onClick.Invoke();
		Assert.False(newMapUI.IsOpen);
		// A width of 6 by 5 gives 30 grid cells.
		Assert.Equal(30, grid.GridDataList.Count);

		// two signposts; the first one's NORTH direction has two waypoints and leads to the second
		Call(ai, "PlaceSignpost", signpost, "SIGNPOST", new[] { 0 }, Vector3.zero, Quaternion.identity);
		// Signposts go on cells 0 and 29, the first and last of the 30; the second is turned 90
		// degrees about y.
		Call(ai, "PlaceSignpost", signpost, "SIGNPOST", new[] { 29 }, Vector3.zero, Quaternion.Euler(0, 90, 0));
		var placed = Get<List<TG_PlacedSignpost>>(ai, "m_SignpostList");
		TG_PlacedSignpostDirection north = placed[0].GetDirectionByID("NORTH");
		// Waypoints on cells 7 and then 14 are added to the first signpost's NORTH direction, in
		// that order.
		Call(ai, "PlaceWaypoint", waypoint, new[] { 7 }, Vector3.zero, placed[0], north, false);
		Call(ai, "PlaceWaypoint", waypoint, new[] { 14 }, Vector3.zero, placed[0], north, false);
		north.NextSignpost = placed[1];
		editor.SaveMapChanges();

		// save through the save window
		TG_MapSaveLoadUI saveLoadUI = editor.MapSaveLoadUI;
		saveLoadUI.OpenSaveWindow();
		Get<InputField>(saveLoadUI, "m_MapNameInputField").text = "MyMap";
		Get<Button>(saveLoadUI, "m_SaveButton").onClick.Invoke();
		// Maps are written to a Map folder under persistentDataPath, named after the typed name
		// with a .map extension.
		string file = Path.Combine(Application.persistentDataPath, "Map", "MyMap.map");
		Assert.True(File.Exists(file));
		Assert.Equal("MyMap", editor.LastMapName);
		string json = File.ReadAllText(file);
		// The file is checked as JSON text holding the signpost list, their cell indexes and their
		// world angle.
		Assert.Contains("\"m_PlacedSignPostDataList\"", json);
		Assert.Contains("\"m_SignpostGridIndexes\"", json);
		Assert.Contains("\"m_WorldAngle\"", json);

		// a fresh map wipes it all
		newMapUI.OpenNewMapWindow();
		Get<InputField>(newMapUI, "m_MapWidthXInputField").text = "5";
		Get<InputField>(newMapUI, "m_MapWidthZInputField").text = "5";
		Get<Button>(newMapUI, "m_CreateButton").onClick.Invoke();
		// A 5x5 map gives 25 cells. placed is the same list object taken earlier and is now empty,
		// and the last map name is cleared.
		Assert.Equal(25, grid.GridDataList.Count);
		Assert.Empty(placed);
		Assert.Equal(string.Empty, editor.LastMapName);

		// load through the load window
		saveLoadUI.OpenLoadWindow();
		var dropdown = Get<Dropdown>(saveLoadUI, "m_MapListDropdown");
		// The saved map is the first option in the load dropdown, and load uses that selection.
		Assert.Equal("MyMap", dropdown.options[0].text);
		Get<Button>(saveLoadUI, "m_LoadButton").onClick.Invoke();
		// Five frames pass before the rebuilt signposts and links are checked.
		StandInPlayer.RunFrames(5);

		Assert.Equal("MyMap", editor.LastMapName);
		Assert.Equal(30, grid.GridDataList.Count);
		Assert.Equal(6, grid.MapWidthX);
		Assert.Equal(2, placed.Count);
		Assert.Equal(new[] { 0 }, placed[0].PlacedGridIndexes);
		Assert.Equal(new[] { 29 }, placed[1].PlacedGridIndexes);
		// The 90 degree turn comes back as the y of WorldAngle, compared to two decimal places.
		Assert.Equal(90f, placed[1].Data.WorldAngle.y, 2);
		TG_PlacedSignpostDirection loadedNorth = placed[0].GetDirectionByID("NORTH");
		// Waypoints come back in placement order: 7, then 14.
		Assert.Equal(new[] { 7, 14 }, loadedNorth.WaypointList.Select(w => w.GridIndexes[0]).ToArray());
		// The link points at the loaded second signpost itself, not at a copy.
		Assert.Same(placed[1], loadedNorth.NextSignpost);
		Assert.Empty(placed[0].GetDirectionByID("EAST").WaypointList);
		Assert.Null(placed[0].GetDirectionByID("EAST").NextSignpost);

		TG_MapData latest = editor.GetLatestMapData();
		Assert.Equal(2, latest.PlacedSignPostDataList.Count);
		// In the saved data, the link is kept as the next signpost's cell indexes, here 29.
		Assert.Equal(new[] { 29 }, latest.PlacedSignPostDataList[0].DirectionDataList.First(d => d.ID == "NORTH").NextSignpostGridIndexes);
	}
}
