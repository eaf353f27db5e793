/*
 * Drives the game as a player would. Each test types input from the splash screen into a new run
 * seeded 42, has the world map start a named battle, then steps frames and checks the battle scene
 * manager's state, the runtime sets of units and buildings, the mana asset and the UI. The asset
 * helpers load shared ScriptableObjects, so a value a test changes on one stays for the tests
 * after it unless it is put back, as the debugger switch is in a finally. Battle looks the manager
 * up again on each use, so it follows scene changes. The Game collection keeps these tests from
 * running in parallel with others in it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The battle as a player reaches it: a new run, then the battle a world-map battle node starts (TG_WorldMap.StartBattle).
[Collection("Game")]
public class BattleTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so Play.NewPlayer runs before every test in this
	/// class.
	/// </summary>
	public BattleTests() => Play.NewPlayer();

	// A new run typed from the start; the world map then starts the named battle from its current node, as a battle node does.
	static void NewRunIntoBattle(string battleID, string passage = "", string drafted = null)
	{
		// LevelEditorMapTests builds a level editor outside any scene and leaves it: its map previewer would make this battle a test-play
		foreach (Rensarex.FFT.LevelEditor.TG_MapPreviewer previewer in Object.FindObjectsOfType<Rensarex.FFT.LevelEditor.TG_MapPreviewer>())
			Object.DestroyImmediate(previewer.transform.root.gameObject);
		// Starting at the splash scene runs the whole startup path the way a launched game does.
		Play.From(TG_SceneNames.SPLASHSCENE);
		// Waits out the splash, picks new game in the first slot, goes past the commander screen
		// and starts with seed 42, so every test begins from the same seeded run; the last 300
		// frames let the world map load.
		Play.Type("frames 400", "click newGameButton", "click MainButton#1", "frames 60", "click ContinueButton",
			"type seedInputField 42", "click StartGameButton", "frames 300");
		// The world map singleton exists only once the frames above have loaded its scene.
		TG_WorldMap worldMap = MyTools_GenericSingleton<TG_WorldMap>.Instance;
		worldMap.worldMapUI.eventUI.currentPassageName = passage; // the event passage the battle comes from
		if (drafted != null) MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSpell(Asset<TG_SO_SpellData>(drafted), 0); // a spell the run drafted
		// Only the battle ID is chosen here; the two trailing strings are passed empty.
		worldMap.StartBattle(TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE, battleID, "", "");
		// Gives the battle scene time to load before the caller looks for its manager.
		Play.Type("frames 120");
	}

	/// <summary>
	/// Looked up on each use, so it is null until the battle scene is loaded and points to the
	/// current scene's manager afterwards.
	/// </summary>
	static TG_BattleSceneManager Battle => Object.FindObjectOfType<TG_BattleSceneManager>();

	[Fact]
	public void Battle_load_builds_the_map_and_runs_the_states_to_the_battle()
	{
		NewRunIntoBattle("battle_plains_survive");
		Assert.Equal(TG_SceneNames.BATTLESCENE, SceneManager.GetActiveScene().name);
		// Plains_01 is the map this battle ID sets up.
		Assert.Equal("Plains_01", MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap().MapName);
		TG_SO_RuntimeSetsDatabase sets = Battle.RuntimeSetsDatabase;
		Assert.Single(sets.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE));
		Assert.Single(sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE));
		// The pathfinding grid holds one node per map cell, 16 wide and 9 deep. A node's index is
		// row times 16 plus column, so 4 * 16 + 1 is column 1 of row 4.
		Assert.Equal(16 * 9, AstarPath.active.data.gridGraph.nodes.Length);
		Assert.False(AstarPath.active.data.gridGraph.nodes[4 * 16 + 1].Walkable); // under the player base
		Assert.Equal(4, GameObject.Find("PropHolder").transform.childCount); // the theme's trees
		Assert.Equal(2, Object.FindObjectsOfType<TG_Signpost>().Length);
		// 900 frames carry the scene through its loading states to the battle itself; the same
		// wait opens most tests below.
		Play.Type("frames 900");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
		Assert.True(Program.Find("GroupButtonCamera").activeInHierarchy); // hidden while loading, shown again
		Assert.Equal(4, MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand.Count(c => c != null)); // the starter cards
		Assert.Equal("2000/2000", Play.Get<Text>("PlayerBaseUI/HealthText").text); // each base's UI shows its own health
		Assert.Equal("200/200", Play.Get<Text>("EnemyBaseUI/HealthText").text);
		// The text floors the current mana over a maximum of 100, so 12.7 mana reads 12/100.
		Assert.Equal(Mathf.FloorToInt(Mana.GetCurrentMana()) + "/100", Play.Get<Text>("ResourcesPanel/ManaText").text);
	}

	[Fact]
	public void Surviving_the_period_wins_and_the_end_screen_goes_back_to_the_world_map_with_the_result()
	{
		NewRunIntoBattle("battle_plains_survive");
		// After the 900-frame load, the next 4500 frames outlast this battle's survival period.
		Play.Type("frames 900", "frames 4500");
		Assert.Equal("BS_VictoryEnd", Battle.CurrentState.name);
		// The persistents asset outlives the scene, so the result can be read here and again by
		// the world map.
		TG_SO_Persistents persistents = (TG_SO_Persistents)Program.LoadAsset("TG_SO_Persistents", typeof(TG_SO_Persistents));
		Assert.Equal(TG_BattlePersistents.BattleResult.WIN, persistents.battlePersistents.lastBattleResult);
		Assert.True(Program.Find("YouWinImage").activeInHierarchy);
		// The end screen's map button brings the run back to the world map.
		Play.Type("click MapButton", "frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, SceneManager.GetActiveScene().name);
		// A second battle started straight away shows that mana left over from the first is not
		// carried in.
		MyTools_GenericSingleton<TG_WorldMap>.Instance.StartBattle(TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE, "battle_plains_01", "", "");
		Play.Type("frames 120");
		Assert.Equal(persistents.m_ChoosenCommanderData.StartingMana, Mana.GetCurrentMana()); // the next battle starts at the starting mana
	}

	[Fact]
	public void Pause_settings_and_surrender_lose_the_battle()
	{
		NewRunIntoBattle("battle_plains_01");
		// Escape pauses the battle.
		Play.Type("frames 900", "key Escape");
		Assert.Equal("BS_Paused", Battle.CurrentState.name);
		// Pausing stops game time by setting the time scale to zero.
		Assert.Equal(0f, Time.timeScale);
		// A second Escape resumes the battle and puts the time scale back to one.
		Play.Type("key Escape");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
		Assert.Equal(1f, Time.timeScale);
		Play.Type("click SettingButton");
		Assert.True(Play.Get<Button>("SurrenderButton").gameObject.activeInHierarchy);
		// The first surrender is refused with No, so the battle is still on.
		Play.Type("click SurrenderButton", "click NoButton");
		Assert.Throws<System.ArgumentException>(() => Program.Find("YesButton")); // the closed confirmation takes no click
		// Only a confirmed surrender loses the battle.
		Play.Type("click SurrenderButton", "click YesButton", "frames 60");
		Assert.Equal("BS_Defeat", Battle.CurrentState.name);
		Assert.True(Program.Find("YouLoseImage").activeInHierarchy);
		// The surrender is also recorded on the run's save data.
		Assert.True(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.isSurrendered);
	}

	/// <summary>
	/// Loaded on each use. The asset holds the battle's mana, so a value set on it here is the
	/// value the battle sees.
	/// </summary>
	static TG_SO_BattleResources Mana => (TG_SO_BattleResources)Program.LoadAsset("TG_SO_BattleResources", typeof(TG_SO_BattleResources));
	static TG_SO_RuntimeSetsDatabase Sets => Battle.RuntimeSetsDatabase;

	[Fact]
	public void Cards_dragged_up_cost_their_mana_a_squad_spawns_at_the_player_base_a_utility_applies_its_effects_and_perk()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// The first squad card whose main panel is shown, that is, one in the hand.
		TG_SquadCardUI card = Object.FindObjectsOfType<TG_SquadCardUI>().First(c => c.CardComponents.MainPanel.activeSelf);
		// The price is read from the card face, so the test follows whatever the card costs.
		float cost = float.Parse(card.CardComponents.CostText.text);
		Battle.SetBuildingManaGenerator(false); // (mana stays as set)
		// With generation off, mana becomes exactly the card's cost.
		Mana.AddMana(cost);
		Play.Type("frames 2");
		// Holds the card up and lets go after mana is drained, so mana is empty afterwards.
		LetGoWhenUnplayable(card);
		// Subtracting the maximum empties mana whatever it held; the zero checks below show it
		// stops at zero.
		Mana.AddMana(-Mana.GetMaxMana());
		Play.Type("frames 2");
		Assert.False(card.Interactable); // refused: not enough mana
		// Drags the card to screen point (0, 600), up out of the hand; with no mana it spawns
		// nothing.
		Play.Type("drag " + card.name + " 0 600", "frames 60");
		Assert.Equal(0, Sets.playerUnitRuntimeSets.Count);
		Mana.AddMana(cost);
		Play.Type("frames 2");
		// With exactly the cost in hand, the drag plays the card, leaving zero mana and three
		// units of its squad.
		Play.Type("drag " + card.name + " 0 600", "frames 10");
		Assert.Equal(0f, Mana.GetCurrentMana());
		Assert.Equal(3, Sets.playerUnitRuntimeSets.Count);
		TG_Building playerBase = Sets.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];
		// The squad appears within 4 units of the player base.
		Assert.True(Vector3.Distance(Sets.playerUnitRuntimeSets.GetObject(0).GetPosition(), playerBase.GetPosition()) < 4f);

		// The first utility card shown in the hand.
		TG_UtilityCardUI meditate = Object.FindObjectsOfType<TG_UtilityCardUI>().First(c => c.CardComponents.MainPanel.activeSelf);
		// Starting from 0 mana, adding 1 pays its price of 1, then its effect adds 2, leaving 2.
		Mana.AddMana(1);
		Play.Type("frames 2", "drag " + meditate.name + " 0 600", "frames 60");
		Assert.Equal(2f, Mana.GetCurrentMana()); // 1 paid, 2 gained
		var perks = Asset<TG_SO_PerkPersistent>("PerkPersistent");
		Assert.Contains(perks.ActivePerks, p => p.PerkData.PerkID == "perk_meditation"); // and its perk:
		Play.Type("frames 2");
		// The rate is the time between mana gains, so a value below the base's 2 seconds means
		// faster gathering.
		Assert.True(playerBase.GetManaGenerationRate() < 2f); // the base gathers mana faster
	}

	[Fact]
	public void Mulligan_redraws_the_hand_for_its_price_then_cools_down()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900", "frames 600"); // past the first cooldown
		// The mulligan button hangs off the player base manager singleton.
		TG_MulliganButton mulligan = MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.MulliganButton;
		// A counter of zero means the mulligan is ready.
		Assert.Equal(0f, mulligan.CooldownCounter);
		Battle.SetBuildingManaGenerator(false); // (mana stays as set)
		Mana.AddMana(10);
		float before = Mana.GetCurrentMana();
		Play.Type("click MulliganButton/MainButton", "frames 10");
		// A precision of 0 compares the two values rounded to whole numbers.
		Assert.Equal(before - 1, Mana.GetCurrentMana(), 0); // the normal price
		Play.Type("frames 120");
		// Once used, the mulligan starts its cooldown.
		Assert.True(mulligan.CooldownCounter > 0);
		// With mana drained, a mulligan during the cooldown cannot be paid for.
		Mana.AddMana(-Mana.GetMaxMana());
		Play.Type("frames 2");
		Assert.False(Play.Get<Button>("MulliganButton/MainButton").interactable); // the cooldown price is not at hand
	}

	[Fact]
	public void Clicking_a_signpost_turns_the_route_and_waits_its_delay_shortcuts_and_keys_move_the_camera()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// Only a signpost with more than one route can be turned.
		TG_Signpost signpost = Object.FindObjectsOfType<TG_Signpost>().First(s => s.waypointController.playerDirectionWaypointList.Count > 1);
		TG_WaypointGroup route = signpost.waypointController.currentWaypointGroup;
		// A click turns the route at once.
		Play.Type("click " + signpost.name);
		Assert.NotSame(route, signpost.waypointController.currentWaypointGroup);
		TG_WaypointGroup turned = signpost.waypointController.currentWaypointGroup;
		// A click right after the turn is ignored while the signpost's delay runs.
		Play.Type("click " + signpost.name);
		Assert.Same(turned, signpost.waypointController.currentWaypointGroup); // not before the delay
		// After the delay, a click turns it again, back to the starting route, so this signpost
		// turns between two routes.
		Play.Type("frames 120", "click " + signpost.name);
		Assert.Same(route, signpost.waypointController.currentWaypointGroup);

		Play.Type("mouse " + Screen.width / 2 + " " + Screen.height / 2); // the pointer off the screen's edges
		// CamHolder is the moving part of the isometric camera rig; its position and rotation
		// change with the inputs below.
		Transform camera = MyTools_GenericSingleton<Rensarex.FFT.IsometricCamera.TG_IsometricCamera>.Instance.transform.Find("CamHolder");
		Vector3 at = camera.position;
		// The shortcut button moves the rig to another place.
		Play.Type("click ShortcutButton", "frames 120");
		Assert.NotEqual(at, camera.position);
		at = camera.position;
		// W pans, Q rotates and Equals zooms; each key gets enough frames to move the rig.
		Play.Type("key W", "frames 30");
		Assert.NotEqual(at, camera.position); // pan
		Quaternion facing = camera.rotation;
		Vector3 looking = Camera.main.transform.forward;
		Play.Type("key Q", "frames 60");
		Assert.NotEqual(facing, camera.rotation); // rotate
		Assert.NotEqual(looking, Camera.main.transform.forward); // the main camera follows the rig
		// Zoom is read as a ratio from the camera singleton before and after the key.
		float zoom = MyTools_GenericSingleton<Rensarex.FFT.IsometricCamera.TG_IsometricCamera>.Instance.GetZoomRatio();
		Play.Type("key Equals", "frames 60");
		Assert.NotEqual(zoom, MyTools_GenericSingleton<Rensarex.FFT.IsometricCamera.TG_IsometricCamera>.Instance.GetZoomRatio()); // zoom

		var squads = MyTools_GenericSingleton<TG_SquadManager>.Instance;   // units spawned while Z hides the UI get their own
		squads.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), new Vector3(9, 2, 9), true);
		Play.Type("frames 30", "key Z", "key Z");                          // the first Z shows the UI already shown
		squads.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), new Vector3(9, 2, 12), true);
		Play.Type("frames 30", "key Z");
		// All player units in the runtime set, both summoned squads among them.
		var units = Enumerable.Range(0, Sets.playerUnitRuntimeSets.Count).Select(Sets.playerUnitRuntimeSets.GetObject).ToList();
		// No two units share a UnitUI, so a unit spawned while the UI was hidden did not reuse
		// another unit's.
		Assert.Equal(units.Count, units.Select(u => u.UnitUI).Distinct().Count());
	}

	[Fact]
	public void Enemy_waves_march_along_the_waypoints_and_attack_the_player_base()
	{
		NewRunIntoBattle("battle_plains_01");
		// 900 frames to load, then 1500 more for the first wave to spawn.
		Play.Type("frames 900", "frames 1500");
		Assert.True(Sets.enemyUnitRuntimeSets.Count >= 3); // the army's squad, by the spawn pattern
		TG_Building playerBase = Sets.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];
		// The base's health is noted before the wave reaches it.
		int health = playerBase.GetCurrentHealth();
		// 1800 more frames let the wave march its route and hit the base.
		Play.Type("frames 1800");
		Assert.True(playerBase.GetCurrentHealth() < health);
	}

	/// <summary>
	/// Casts whatever the loader returns, so a name that loads an asset of another type throws an
	/// invalid cast.
	/// </summary>
	static T Asset<T>(string name) where T : ScriptableObject => (T)Program.LoadAsset(name, typeof(T));

	// a card held up in slow motion that can no longer be played when let go (its mana gone) still ends the slow motion
	static void LetGoWhenUnplayable(TG_BattleCardUI card)
	{
		// The pointer sits at (0, 600), the same point the typed drags use.
		var data = new PointerEventData(EventSystem.current) { position = new Vector2(0, 600) };
		// The events go straight to the card's handlers, so the release can be sent after mana is
		// changed mid-drag.
		ExecuteEvents.ExecuteHierarchy(card.gameObject, data, ExecuteEvents.pointerDownHandler);
		for (int i = 0; i < 2; i++) // the second drag starts from the card already held up
			ExecuteEvents.ExecuteHierarchy(card.gameObject, data, ExecuteEvents.dragHandler);
		// A held card slows time, so the scale is no longer one.
		Assert.NotEqual(1f, Time.timeScale);
		// Mana is drained while the card is held, so it cannot be played when let go.
		Mana.AddMana(-Mana.GetMaxMana());
		Play.Type("frames 2");
		ExecuteEvents.ExecuteHierarchy(card.gameObject, data, ExecuteEvents.pointerUpHandler);
		// Letting go restores normal time and clears the dragging flag even though nothing was
		// played.
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.IsDraggingCard);
	}

	[Fact]
	public void Each_objective_kind_is_reached_by_its_own_condition_and_destroying_the_base_wins()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		TG_BattleSceneManager battle = Battle;

		// capture: a village is taken by the player's attacks only (the enemy's leave it)
		var capture = Asset<TG_SO_BO_CaptureEnemyVillages>("Objective_CaptureVillages");
		// The first village in the enemy's building set.
		TG_Building village = Sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE)[0];
		Assert.False(capture.IsObjectiveCompleted(battle));
		// 1000 damage from the enemy's side, with armor ignored, leaves the village with the
		// enemy.
		village.TakeDamage(1000, TG_Allegiance.ENEMY, false, true);
		Assert.Equal(TG_Allegiance.ENEMY, village.CurrentAllegiance);
		// The same damage from the player's side turns the village over to the player.
		village.TakeDamage(1000, TG_Allegiance.PLAYER, false, true);
		Assert.Equal(TG_Allegiance.PLAYER, village.CurrentAllegiance);
		Assert.True(capture.IsObjectiveCompleted(battle));
		// The Steam stat is read back after the capture.
		Steamworks.SteamUserStats.GetStat("HAUNT_VILLAGES", out int haunted);
		Assert.Equal(1, haunted); // counted in Steam, in this player's folder

		// kill the boss: only a boss unit's death counts
		var killBoss = Asset<TG_SO_BO_KillBossUnit>("Objective_KillBoss");
		// The false puts this squad on the enemy side, as true puts the player's squads elsewhere
		// in these tests.
		MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_LordOfThePlains"), new Vector3(25, 2, 9), false);
		Play.Type("frames 10");
		// The first enemy unit whose data is marked as a boss; First throws if none has spawned.
		TG_Unit boss = Enumerable.Range(0, Sets.enemyUnitRuntimeSets.Count).Select(Sets.enemyUnitRuntimeSets.GetObject).First(u => u.UnitData.IsBoss);
		Assert.False(killBoss.IsObjectiveCompleted(battle));
		// 10000 damage with armor ignored kills it.
		boss.TakeDamage(10000, TG_Allegiance.PLAYER, false, true);
		Play.Type("frames 5"); // its dead state counts it
		Assert.True(killBoss.IsObjectiveCompleted(battle));

		// survive: the time elapsed in battle
		var survive = Asset<TG_SO_BO_SurviveForPeriod>("Objective_Survive");
		// Compared against the elapsed time, not a fixed answer, so it holds whenever the check
		// runs: complete at 60 seconds or more, not before.
		Assert.Equal(MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.BattleElapsedTime >= 60, survive.IsObjectiveCompleted(battle));

		// destroy the base: this battle's objective, so the battle is won
		TG_Building enemyBase = Sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
		enemyBase.TakeDamage(enemyBase.GetMaxHealth() + 10, TG_Allegiance.PLAYER, false, false); // armor taken off
		// A disabled base counts as destroyed.
		Assert.True(enemyBase.IsDisabled());
		// The state machine needs a few frames to move to victory.
		Play.Type("frames 10");
		Assert.Equal("BS_Victory", Battle.CurrentState.name);
	}

	[Fact]
	public void The_boss_battle_is_won_by_killing_the_boss_its_army_sends()
	{
		NewRunIntoBattle("battle_boss_plains");
		Play.Type("frames 900", "frames 1500"); // its first wave
		// The boss comes with the army's first wave; First throws if that wave has none.
		TG_Unit boss = Enumerable.Range(0, Sets.enemyUnitRuntimeSets.Count).Select(Sets.enemyUnitRuntimeSets.GetObject).First(u => u.UnitData.IsBoss);
		// The battle goes on while the boss lives.
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
		boss.TakeDamage(10000, TG_Allegiance.PLAYER, false, true);
		Play.Type("frames 10");
		// Killing the boss alone wins this battle.
		Assert.Equal("BS_Victory", Battle.CurrentState.name);
	}

	[Fact]
	public void The_inventory_pauses_the_battle_and_debug_keys_work_only_with_the_debugger_switch_on()
	{
		NewRunIntoBattle("battle_plains_01");
		// The inventory button pauses the battle.
		Play.Type("frames 900", "click InventoryButton", "frames 2");
		Assert.Equal("BS_Paused", Battle.CurrentState.name);
		// The pause state tells the inventory pause apart from an Escape pause.
		Assert.Equal(TG_PauseStates.INVENTORY, Battle.PauseState);
		// Escape closes the inventory and resumes.
		Play.Type("key Escape", "frames 2");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);

		// Alpha2 is the debug shortcut tried below.
		Play.Type("key Alpha2", "frames 5");
		Assert.Equal("BS_Battling", Battle.CurrentState.name); // the debugger asset's switch is off
		var debugger = Asset<TG_SO_BattleSceneDebugger>("TG_SO_BattleSceneDebugger");
		// The switch lives on a shared asset, so the finally turns it off again even if the keys
		// throw.
		debugger.m_ActivateShortcutCheat = true;
		try { Play.Type("key Alpha2", "frames 5"); }
		finally { debugger.m_ActivateShortcutCheat = false; }
		// With the switch on, Alpha2 wins the battle.
		Assert.Equal("BS_Victory", Battle.CurrentState.name);
	}

	[Fact]
	public void Played_squads_march_fight_the_wave_and_destroy_the_enemy_base()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// 50 mana covers two squad cards.
		Mana.AddMana(50);
		// Each pass plays the first squad card shown, then gives the squad 400 frames to move off.
		foreach (int wave in new[] { 1, 2 })
		{
			TG_SquadCardUI card = Object.FindObjectsOfType<TG_SquadCardUI>().First(c => c.CardComponents.MainPanel.activeSelf);
			Play.Type("frames 2", "drag " + card.name + " 0 600", "frames 400");
		}
		// 600 more frames let the squads meet the wave.
		Play.Type("frames 600");
		Assert.True(MyTools_GenericSingleton<TG_SquadManager>.Instance.EnemyUnit_DeadCounter >= 3); // the wave died, then decayed:
		Assert.True(Sets.enemyUnitRuntimeSets.Count < MyTools_GenericSingleton<TG_SquadManager>.Instance.EnemyUnit_DeadCounter + 3);
		Play.Type("frames 1800");
		// 1800 more frames for the squads to reach and destroy the enemy base.
		Assert.True(Battle.IsEnemyBaseDestroyed());
		// StartsWith accepts both BS_Victory and BS_VictoryEnd, since the end screen may already
		// follow.
		Assert.StartsWith("BS_Victory", Battle.CurrentState.name);
	}

	[Fact]
	public void The_tutorial_passage_shows_the_battle_tutorial_before_the_battle()
	{
		// This passage brings up the battle tutorial.
		NewRunIntoBattle("battle_plains_01", "event_gamestart_tutorial_1");
		Play.Type("frames 900");
		// The tutorial state comes before battling.
		Assert.Equal("BS_Tutorial", Battle.CurrentState.name);
		// Two pages: Next goes to the second, and Finish closes it.
		Assert.Equal("1 / 2", Play.Get<Text>("PageText").text);
		Play.Type("click NextButton", "click FinishButton", "frames 60");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
	}

	[Fact]
	public void Mana_comes_from_the_players_buildings_at_the_commanders_rates_only_while_generating()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// With generation off, 300 frames at empty mana add nothing.
		Battle.SetBuildingManaGenerator(false);
		Mana.AddMana(-Mana.GetMaxMana());
		Play.Type("frames 300");
		Assert.Equal(0f, Mana.GetCurrentMana());
		// Generation is turned back on for the player's buildings.
		Battle.SetBuildingManaGenerator(true);
		// 250 frames are long enough for two of the base's gains but not a third.
		Play.Type("frames 250");
		Assert.Equal(2f, Mana.GetCurrentMana()); // the base: 1 every 2 s
		TG_Building village = Sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE)[0];
		// The village is captured with player damage, then its generator is switched on.
		village.TakeDamage(1000, TG_Allegiance.PLAYER, false, true);
		village.SetManaGeneratorStatus(true);
		// Mana is emptied again so only the next 250 frames count: 2 from the base plus 1 from the
		// village make 3.
		Mana.AddMana(-Mana.GetMaxMana());
		Play.Type("frames 250");
		Assert.Equal(3f, Mana.GetCurrentMana()); // and the captured village: 1 every 4 s
	}

	[Fact]
	public void Units_see_buildings_of_the_other_side_within_view_and_take_their_signposts_current_route()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// The unit action that looks for buildings of the other side within view.
		var scan = Asset<TG_SO_ScanBuildingWithinViewDistance>("UA_ScanBuildings");
		TG_Building village = Sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.VILLAGE)[0];
		TG_Building playerBase = Sets.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];
		// Spawns a squad, waits for it, takes the newest unit of the chosen side, moves it to the
		// exact point and runs the scan once on it.
		TG_Unit Spawn(Vector3 at, bool player)
		{
			var squads = MyTools_GenericSingleton<TG_SquadManager>.Instance;
			squads.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), at, player);
			Play.Type("frames 40"); // (one squad every half second)
			var set = player ? Sets.playerUnitRuntimeSets : Sets.enemyUnitRuntimeSets;
			// The newest unit is last in the set.
			TG_Unit unit = set.GetObject(set.Count - 1);
			// Placed exactly, so the distance to the building is the offset given.
			unit.transform.position = at;
			scan.UpdateAction(unit);
			return unit;
		}
		// 4 units off an enemy village, a player unit targets that village.
		Assert.Same(village, Spawn(village.GetPosition() + new Vector3(4, 0, 0), true).TempTargetedBuilding); // the enemy's village, in view
		Assert.Null(Spawn(village.GetPosition() + new Vector3(4, 0, 0), false).TempTargetedBuilding); // its own side's village
		// An enemy unit 4 units from the player base targets the base.
		Assert.Same(playerBase, Spawn(playerBase.GetPosition() + new Vector3(4, 0, 0), false).TempTargetedBuilding);
		// At 14 units the base is beyond view.
		Assert.Null(Spawn(playerBase.GetPosition() + new Vector3(14, 0, 0), false).TempTargetedBuilding); // out of view

		// A signpost that can turn, as in the signpost test.
		TG_Signpost first = Object.FindObjectsOfType<TG_Signpost>().First(s => s.waypointController.playerDirectionWaypointList.Count > 1);
		var route = Asset<TG_SO_ScanNextSignpostAndWaypoint>("UA_ScanNextSignpostAndWaypoint");
		TG_Unit walker = Spawn(first.GetPosition() + new Vector3(0, 0, 1), true);
		// Cleared so StartAction finds the signpost again from the unit's position.
		walker.NextSignpost = null;
		route.StartAction(walker);
		// The walker takes the signpost's current route.
		Assert.Same(first.waypointController.currentWaypointGroup, walker.CurrentWaypointGroup);
		// The signpost is turned between the two calls.
		first.waypointController.ChangeCurrentWaypoint();
		route.StartAction(walker); // near its last signpost: the turned route
		Assert.Same(first.waypointController.currentWaypointGroup, walker.CurrentWaypointGroup);
		// The walker heads for the first waypoint of that route.
		Assert.Same(walker.CurrentWaypointGroup.waypointList[0], walker.NextWaypoint);
	}

	[Fact]
	public void Archers_shoot_arrows_that_fly_to_their_target_and_hurt_it()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		var squads = MyTools_GenericSingleton<TG_SquadManager>.Instance;
		// Player archers at x 9 and enemy skeletons at x 21, 12 units apart, so the archers have a
		// target.
		squads.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_SkeletonArchers"), new Vector3(9, 2, 9), true);
		Play.Type("frames 40");
		squads.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), new Vector3(21, 2, 9), false);
		TG_Projectile arrow = null;
		// Polls every 5 frames, up to 60 times, for the first projectile.
		for (int i = 0; i < 60 && arrow == null; i++)
		{
			Play.Type("frames 5");
			arrow = Object.FindObjectsOfType<TG_Projectile>().FirstOrDefault();
		}
		Assert.NotNull(arrow);
		// Two positions taken 5 frames apart show the arrow moving.
		Vector3 shotFrom = arrow.transform.position;
		Play.Type("frames 5");
		Assert.NotEqual(shotFrom, arrow.transform.position); // in flight
		Play.Type("frames 300");
		var enemies = Enumerable.Range(0, Sets.enemyUnitRuntimeSets.Count).Select(Sets.enemyUnitRuntimeSets.GetObject).ToList();
		// Either a death or any lost health on an enemy counts as a hit.
		Assert.True(squads.EnemyUnit_DeadCounter > 0 || enemies.Any(u => u.GetCurrentHealth() < u.GetMaxHealth()));
	}

	[Fact]
	public void The_enemy_base_shoots_the_players_units_it_sees()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		TG_Building enemyBase = Sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE)[0];
		// The base watches while no player unit is near.
		Assert.Equal("BLD_Watch", enemyBase.CurrentState.name);
		// A player squad 5 units in front of the base draws its fire.
		MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), enemyBase.GetPosition() + new Vector3(-5, 0, 0), true);
		Play.Type("frames 10");
		// The base switches to shooting.
		Assert.Equal("BLD_Shoot", enemyBase.CurrentState.name);
		Play.Type("frames 180");
		var hurt = Enumerable.Range(0, Sets.playerUnitRuntimeSets.Count).Select(Sets.playerUnitRuntimeSets.GetObject);
		// A player death or any lost health shows the shots landed.
		Assert.True(MyTools_GenericSingleton<TG_SquadManager>.Instance.PlayerUnit_DeadCounter > 0 || hurt.Any(u => u.GetCurrentHealth() < u.GetMaxHealth()));
	}

	// The screen point the battle's main camera (looking down on the map) shows a map point at.
	static string ScreenPoint(Vector3 world)
	{
		// Converts the map point to pixel coordinates of the main camera.
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// Rounded and spaced as "x y", the form the drag command takes.
		return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
	}

	[Fact]
	public void A_spell_card_dropped_on_the_map_hurts_the_enemies_in_its_area()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		var squads = MyTools_GenericSingleton<TG_SquadManager>.Instance;
		// An enemy squad at x 17 to aim the spell at.
		squads.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), new Vector3(17, 2, 9), false);
		Play.Type("frames 5");
		// The newest enemy unit is last in the set.
		TG_Unit target = Sets.enemyUnitRuntimeSets.GetObject(Sets.enemyUnitRuntimeSets.Count - 1);
		Mana.AddMana(10);
		// The first spell card shown in the hand.
		TG_SpellCardUI fireball = Object.FindObjectsOfType<TG_SpellCardUI>().First(c => c.CardComponents.MainPanel.activeSelf);
		Play.Type("frames 2");
		// Releasing the held card after its mana is drained checks that slow motion ends for a
		// spell card too. It leaves mana empty, so 10 more is added next.
		LetGoWhenUnplayable(fireball);
		Mana.AddMana(10);
		// Dragged onto the screen point over the target.
		Play.Type("frames 2", "drag " + fireball.name + " " + ScreenPoint(target.GetPosition()), "frames 60");
		// The target has lost at least 40 health or is dead.
		Assert.True(target.GetCurrentHealth() <= target.GetMaxHealth() - 40 || target.IsDead);
	}

	[Fact]
	public void When_the_enrage_timer_runs_out_the_waves_come_faster_for_a_while()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		var enemyMods = Asset<TG_SO_GlobalStatsMod>("EnemyGlobalStatsMod");
		// The enemy's chunk-time multiplier before the timer runs out.
		float before = enemyMods.MultiplyChunkTimeMod;
		// Generation is off and the base's health is raised so the battle runs its full length.
		Battle.SetBuildingManaGenerator(false);
		Sets.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0].SetCurrentHealth(100000); // (holds out)
		Play.Type("frames 7260"); // 2 minutes
		// During the enrage the multiplier is one higher.
		Assert.Equal(before + 1, enemyMods.MultiplyChunkTimeMod);
		Play.Type("frames 1860"); // the enraging time
		// Afterwards it is back where it started.
		Assert.Equal(before, enemyMods.MultiplyChunkTimeMod);
	}

	[Fact]
	public void A_land_mine_laid_by_a_card_hurts_the_enemies_on_it_each_tick_until_its_lifetime_ends()
	{
		// Blight is added to the run's spells before the battle so it can be drawn.
		NewRunIntoBattle("battle_plains_01", drafted: "Spell_Blight");
		Play.Type("frames 900");
		Vector3 at = new Vector3(21, 2, 9);
		MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), at, false);
		Play.Type("frames 5");
		TG_Unit victim = Sets.enemyUnitRuntimeSets.GetObject(Sets.enemyUnitRuntimeSets.Count - 1);
		// The victim is held in place and new waves are stopped, so it stays on the mine.
		victim.StopMovement();
		Battle.EnemiesManager.enabled = false; // (no new wave in the way)
		Mana.AddMana(10);
		// Finds a card in the hand by the end of its name, requiring its main panel shown and its
		// object active.
		TG_BattleCardUI InHand(string card) => Object.FindObjectsOfType<TG_BattleCardUI>().FirstOrDefault(c => c.CardComponents.MainPanel.activeSelf && c.gameObject.activeInHierarchy && c.name.EndsWith(card));
		if (InHand("Blight") == null) Play.Type("frames 2", "drag " + InHand("Meditate").name + " 0 600", "frames 30"); // the one card left in the pile comes after a play
		TG_BattleCardUI blight = InHand("Blight");
		// Dropped onto the victim's screen point, which lays the mine.
		Play.Type("frames 2", "drag " + blight.name + " " + ScreenPoint(victim.GetPosition()), "frames 70");
		// Exactly one mine exists.
		Assert.Single(Object.FindObjectsOfType<TG_LandMineController>());
		int health = victim.GetCurrentHealth();
		// Its first tick has already hurt the victim.
		Assert.True(health < victim.GetMaxHealth());
		// 330 more frames for further ticks and for the mine's lifetime to end.
		Play.Type("frames 330");
		Assert.True(victim.GetCurrentHealth() < health || victim.IsDead);
		Assert.Equal(0, Object.FindObjectsOfType<TG_LandMineController>().Length); // gone after its lifetime
	}

	[Fact]
	public void The_bosss_ability_buffs_the_units_near_it_which_then_heal_while_the_buff_lasts()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// No waves, so only the boss is in play.
		Battle.EnemiesManager.enabled = false;
		MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_LordOfThePlains"), new Vector3(21, 2, 9), false);
		Play.Type("frames 5");
		// The last unit in the set is taken as the boss just spawned.
		TG_Unit boss = Sets.enemyUnitRuntimeSets.GetObject(Sets.enemyUnitRuntimeSets.Count - 1);
		// 100 damage leaves room for the heal to show.
		boss.TakeDamage(100, TG_Allegiance.PLAYER, false, true);
		int hurt = boss.GetCurrentHealth();
		Play.Type("frames 60");
		Assert.Equal(hurt, boss.GetCurrentHealth()); // not before 3 s unhurt
		Play.Type("frames 200");
		Assert.True(boss.GetCurrentHealth() > hurt); // mended by its buff
	}

	[Fact]
	public void The_starting_relic_gives_mana_for_every_three_enemies_slain()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900");
		// No waves and no generated mana, so any mana that appears comes from the relic.
		Battle.EnemiesManager.enabled = false;
		Battle.SetBuildingManaGenerator(false);
		// A squad to kill, at x 21.
		MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSummonedSquad_Free(Asset<TG_SO_SquadData>("Squad_Skeletons"), new Vector3(21, 2, 9), false);
		Play.Type("frames 5");
		// Mana is emptied before the kills.
		Mana.AddMana(-Mana.GetMaxMana());
		// the relic's kill count goes on from earlier battles of this process (and fires only on exactly three): from zero here
		Asset<TG_SO_RelicPersistents>("PlayerRelicPersistents").ActiveRelics.First(r => r.RelicData.RelicID == "relic_soul_jar").EnemyUnit_DeadCounter = 0;
		// Three living enemy units, so the squad must have at least three.
		var wave = Enumerable.Range(0, Sets.enemyUnitRuntimeSets.Count).Select(Sets.enemyUnitRuntimeSets.GetObject).Where(u => !u.IsDead).Take(3).ToList();
		wave[0].TakeDamage(1000, TG_Allegiance.PLAYER, false, true);
		wave[1].TakeDamage(1000, TG_Allegiance.PLAYER, false, true);
		// After two kills there is no mana yet.
		Play.Type("frames 5");
		Assert.Equal(0f, Mana.GetCurrentMana());
		// The third kill makes the count three and yields 10 mana.
		wave[2].TakeDamage(1000, TG_Allegiance.PLAYER, false, true);
		Play.Type("frames 5");
		Assert.Equal(10f, Mana.GetCurrentMana()); // the Soul Jar
	}
}
