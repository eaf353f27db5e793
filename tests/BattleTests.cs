using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The battle as a player reaches it: a new run, then the battle a world-map battle node starts (TG_WorldMap.StartBattle).
[Collection("Game")]
public class BattleTests
{
	// A new run typed from the start; the world map then starts the battle of a battle node, as its node does.
	// (Tests share one process and its save: after the first new run, later tests go on with that run from the world map,
	// its portal healed as a new run's.)
	static bool s_RunStarted;
	static void NewRunIntoBattle(string battleID)
	{
		// LevelEditorMapTests builds a level editor outside any scene and leaves it: its map previewer would make this battle a test-play
		foreach (Rensarex.FFT.LevelEditor.TG_MapPreviewer previewer in Object.FindObjectsOfType<Rensarex.FFT.LevelEditor.TG_MapPreviewer>())
			Object.DestroyImmediate(previewer.transform.root.gameObject);
		if (!s_RunStarted)
		{
			Play.From(TG_SceneNames.SPLASHSCENE);
			Play.Type("frames 400", "click newGameButton", "click MainButton#1", "frames 60", "click ContinueButton",
				"type seedInputField 42", "click StartGameButton", "frames 300");
			s_RunStarted = true;
		}
		else
		{
			TG_GameData run = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData;
			run.Health = run.MaxHealth;
			run.isSurrendered = false;
			Play.From(TG_SceneNames.WORLDMAP);
			Play.Type("frames 120");
		}
		TG_WorldMap worldMap = MyTools_GenericSingleton<TG_WorldMap>.Instance;
		if (worldMap.currentNode == null || worldMap.currentNode.nodeData.randomSeeds == null || worldMap.currentNode.nodeData.randomSeeds.Count == 0)
		{
			// the world map's node generation is another helper's work: a battle node of its own until it lands
			worldMap.currentNode = new GameObject("BattleNode").AddComponent<TG_Node>();
			worldMap.currentNode.nodeData.NodeType = TG_NodeData.NODETYPE.BATTLE;
			worldMap.currentNode.nodeData.randomSeeds = new System.Collections.Generic.List<int> { 42 };
		}
		worldMap.StartBattle(TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE, battleID, "", "");
		Play.Type("frames 120");
	}

	static TG_BattleSceneManager Battle => Object.FindObjectOfType<TG_BattleSceneManager>();

	[Fact]
	public void Battle_load_builds_the_map_and_runs_the_states_to_the_battle()
	{
		NewRunIntoBattle("battle_plains_survive");
		Assert.Equal(TG_SceneNames.BATTLESCENE, SceneManager.GetActiveScene().name);
		Assert.Equal("Plains_01", MyTools_GenericSingleton<TG_MapManager>.Instance.GetActiveMap().MapName);
		TG_SO_RuntimeSetsDatabase sets = Battle.RuntimeSetsDatabase;
		Assert.Single(sets.playerBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE));
		Assert.Single(sets.enemyBuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.ENEMY_BASE));
		Assert.Equal(16 * 9, AstarPath.active.data.gridGraph.nodes.Length);
		Assert.False(AstarPath.active.data.gridGraph.nodes[4 * 16 + 1].Walkable); // under the player base
		Assert.Equal(4, GameObject.Find("PropHolder").transform.childCount); // the theme's trees
		Assert.Equal(2, Object.FindObjectsOfType<TG_Signpost>().Length);
		Play.Type("frames 900");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
		Assert.Equal(4, MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.InHand.Count(c => c != null)); // the starter cards
	}

	[Fact]
	public void Surviving_the_period_wins_and_the_end_screen_goes_back_to_the_world_map_with_the_result()
	{
		NewRunIntoBattle("battle_plains_survive");
		Play.Type("frames 900", "frames 4500");
		Assert.Equal("BS_VictoryEnd", Battle.CurrentState.name);
		TG_SO_Persistents persistents = (TG_SO_Persistents)Program.LoadAsset("TG_SO_Persistents", typeof(TG_SO_Persistents));
		Assert.Equal(TG_BattlePersistents.BattleResult.WIN, persistents.battlePersistents.lastBattleResult);
		Assert.True(Program.Find("YouWinImage").activeInHierarchy);
		Play.Type("click MapButton", "frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void Pause_settings_and_surrender_lose_the_battle()
	{
		NewRunIntoBattle("battle_plains_01");
		Play.Type("frames 900", "key Escape");
		Assert.Equal("BS_Paused", Battle.CurrentState.name);
		Assert.Equal(0f, Time.timeScale);
		Play.Type("key Escape");
		Assert.Equal("BS_Battling", Battle.CurrentState.name);
		Assert.Equal(1f, Time.timeScale);
		Play.Type("click SettingButton");
		Assert.True(Play.Get<Button>("SurrenderButton").gameObject.activeInHierarchy);
		Play.Type("click SurrenderButton", "click YesButton", "frames 60");
		Assert.Equal("BS_Defeat", Battle.CurrentState.name);
		Assert.True(Program.Find("YouLoseImage").activeInHierarchy);
		Assert.True(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.isSurrendered);
	}
}
