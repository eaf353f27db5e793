/*
 * Plays runs on the world map from the main menu. A fixed seed builds the sector map, nodes are
 * clicked by their row and column, and scripted clicks answer the event, reward, shop, rest and
 * inventory screens. No battle is fought here: BattleEnds writes a result to the persistents
 * asset, sets the run's health, then reloads the world map. The run's data is read straight from
 * the save container singleton, and NewRun clears slot 1 first. The later tests check the map
 * generator, requirement and command tags, price modifiers and sector changes directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The run's world map as a player reaches it from a new run: map, nodes, events, battles, rewards, shop, rest, deck,
// sector end and game over. A battle's result comes back the way TG_BattleSceneManager.Win/Lose leave it (persisted),
// then the world map loads, as the battle scene's end does.
[Collection("Game")]
public class WorldMapTests
{
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// The live run data, which changes as the clicks below are handled.
	/// </summary>
	static TG_GameData Run => MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData;
	static TG_WorldMap Map => MyTools_GenericSingleton<TG_WorldMap>.Instance;
	static TG_SO_Persistents Persistents => (TG_SO_Persistents)Program.LoadAsset("TG_SO_Persistents", typeof(TG_SO_Persistents));
	static string Text(string name) => Play.Get<Text>(name).text;
	static bool Interactable(string name) => Play.Get<Button>(name).interactable;
	/// <summary>
	/// A card counts as owned if its ID is in any of the three card lists.
	/// </summary>
	static bool Owns(string cardId) => Run.SquadSaveData.Any(c => c.CardID == cardId) || Run.SpellSaveData.Any(c => c.CardID == cardId)
		|| Run.UtilitySaveData.Any(c => c.CardID == cardId);

	// main menu -> new game in slot 1 -> commander -> seed -> world map, past the starting event (+50 souls)
	static void NewRun(int seed, bool endless = false)
	{
		// Starts from the main menu; any run already in slot 1 is deleted so new game does not
		// meet a saved run.
		Play.From(TG_SceneNames.MAINMENU);
		if (TG_SaveDataManager.LoadGameData(1) != null) TG_SaveDataManager.DeleteGameDataByIndex(1);
		Play.Type("click newGameButton", "click MainButton#1", "frames 60", "click ContinueButton");
		// Endless mode is picked on the same screen, before the seed.
		if (endless) Play.Type("click GameModeButton/button");
		// The seed fixes the map, and the first choice and continue answer the starting event.
		Play.Type("type seedInputField " + seed,
			"click StartGameButton", "frames 300", "click choiceButtonPrefab(Clone)/button", "click defaultContinueButton");
	}

	// a click on the map node at (x, y), as the host's click sends it
	static void Node(int x, int y)
	{
		// Rows come first: nodeArray[y][x] is column x of row y, and it is null where there is no
		// node.
		TG_Node node = Map.mapNodeManager.nodeArray[y][x];
		ExecuteEvents.ExecuteHierarchy(node.button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		// 200 frames let the node's screen open.
		Play.Type("frames 200");
	}

	// the battle scene ends: its persisted result (as Win/Lose set it), then back to the world map
	static void BattleEnds(bool won)
	{
		// Set as a finished battle leaves them: done, with a win or a loss.
		Persistents.battlePersistents.haveDoneBattle = true;
		Persistents.battlePersistents.lastBattleResult = won ? TG_BattlePersistents.BattleResult.WIN : TG_BattlePersistents.BattleResult.LOSE;
		// A win leaves 1500 health and a loss leaves none.
		Run.Health = won ? 1500 : 0;
		// Reloading the world map is what the battle's end does.
		MyTools_GenericSingleton<TG_ChangeScreen>.Instance.ChangeScreen(TG_SceneNames.WORLDMAP, true);
		Play.Type("frames 300");
	}

	// a row-1 battle won: souls taken, the card draft skipped for souls
	static void WinBattleAt(int x, int y)
	{
		Node(x, y);
		// Scouts and starts the battle, then ends it as won without playing it.
		Play.Type("click battleButton", "click startBattleButton", "frames 100");
		BattleEnds(true);
		// Continues, takes the souls reward, opens the card draft, and turns the draft into souls
		// with a confirmation.
		Play.Type("click defaultContinueButton", "click rewardButtonPrefab(Clone)/rewardButton", "click rewardButtonPrefab(Clone)/rewardButton",
			"frames 60", "click draftingUI/convertToSoulsButton/button", "click YesButton", "frames 60");
	}

	/// <summary>
	/// Writes the map as text: rows split by "|", nodes by commas, a missing node as "-", and each
	/// node as its type, "&gt;" and the columns of its next nodes split by "/". A battle node
	/// leading to columns 1 and 2 reads BATTLE&gt;1/2.
	/// </summary>
	static string MapText() => string.Join("|", Map.mapNodeManager.nodeArray.Select(row =>
		string.Join(",", row.Select(n => n == null ? "-" : n.nodeData.NodeType + ">" + string.Join("/", n.m_NextNodes.Select(m => m.xIndex))))));

	[Fact]
	public void The_sector_map_comes_from_the_seed_and_a_continued_run_restores_it()
	{
		// Seed 55 and seed 42 give different maps, and seed 55 again gives the same text.
		NewRun(55);
		string map = MapText();
		NewRun(42);
		Assert.NotEqual(map, MapText());
		NewRun(55);
		Assert.Equal(map, MapText());
		// With slot 1 holding a run, the same two clicks go straight to the world map instead of a
		// new run's screens.
		Play.From(TG_SceneNames.MAINMENU);
		Play.Type("click newGameButton", "click MainButton#1", "frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, Scene);
		Assert.Equal(map, MapText());
		// The continued run stands on the starting node.
		Assert.Same(Map.mapNodeManager.StartingNode, Map.currentNode);
	}

	[Fact]
	public void Moving_to_a_battle_node_opens_its_battle_and_saves_the_position()
	{
		NewRun(55);
		// Column 1 of row 1 holds a battle in this seed.
		Node(1, 1);
		Assert.Equal("Village Guards", Text("eventUI/titleText"));
		Assert.True(Interactable("eventUI/battleButton"));
		// The move is saved to slot 1 at once.
		Assert.Equal(new Vector2(1, 1), TG_SaveDataManager.LoadGameData(1).lastNodePosition);
	}

	[Fact]
	public void An_event_gates_a_choice_by_its_requirement_and_its_commands_give_a_card_and_an_upgrade()
	{
		NewRun(55);
		// The first battle is won so that the shrine in row 2 can be reached.
		WinBattleAt(1, 1);
		Node(1, 2);
		Assert.Equal("A Forgotten Shrine", Text("eventUI/titleText"));
		// Choice 3 is open, while choice 4 is locked by its souls requirement.
		Assert.True(Interactable("choiceButtonPrefab(Clone)/button#3"));
		Assert.False(Interactable("choiceButtonPrefab(Clone)/button#4"));    // needs more than 500 souls
		Play.Type("click choiceButtonPrefab(Clone)/button#3", "frames 60");  // study: GET_Spell_Preset, UPGRADE_Card_Random
		Assert.Equal("Old Lore", Text("eventUI/titleText"));
		// The clicks take Skeleton Warriors and Soul Bolt from the screens the two commands open.
		Play.Type("click Skeleton Warriors/ItemInventoryUI/cardButton", "key Escape", "frames 300", "click continueButton", "frames 60",
			"click Soul Bolt/ItemInventoryUI/cardButton", "frames 60");
		Assert.True(Owns("spell_soul_bolt"));
		Assert.True(Owns("squad_skeleton_warriors"));
	}

	[Fact]
	public void Scouting_a_battle_shows_the_enemy_and_starting_it_loads_the_battle_with_its_data()
	{
		NewRun(55);
		Node(1, 1);
		// Scouting shows the enemy squad and the battle's objectives before it starts.
		Play.Type("click battleButton");
		Assert.Equal("Skeletons", Text("EnemySquadGroup/Skeletons/CardComponents/NameText"));
		Assert.Equal("Haunt every enemy village.", Text("ObjectiveListItemPrefab(Clone)/objectiveText"));
		// Starting loads the battle scene.
		Play.Type("click startBattleButton", "frames 60");
		Assert.Equal(TG_SceneNames.BATTLESCENE, Scene);
		// The army, map, event type and win event are written to the persistents for the battle to
		// read.
		Assert.Equal("army_plains_skeletons", Persistents.battlePersistents.enemyArmyData.ArmyID);
		Assert.NotNull(Persistents.battlePersistents.currentMapData);
		Assert.Equal(TG_EventPersistents.EVENTTYPE.NORMAL_BATTLE, Persistents.eventPersistents.lastEventType);
		Assert.Equal("event_battle_plains_1_win", Persistents.eventPersistents.battleWinEventID);
	}

	[Fact]
	public void A_won_battle_rewards_souls_and_a_card_draft_that_can_be_skipped_for_souls()
	{
		NewRun(55);
		Node(1, 1);
		Play.Type("click battleButton", "click startBattleButton", "frames 100");
		BattleEnds(true);
		Assert.Equal("Victory", Text("eventUI/titleText"));
		Play.Type("click defaultContinueButton");
		// The souls reward shows its amount before it is taken.
		Assert.Equal("+41 Souls", Text("rewardButtonPrefab(Clone)/rewardText"));
		int souls = Run.Souls;
		Play.Type("click rewardButtonPrefab(Clone)/rewardButton");
		// Taking it adds exactly 41.
		Assert.Equal(souls + 41, Run.Souls);
		Play.Type("click rewardButtonPrefab(Clone)/rewardButton", "frames 60");   // draft a card: three different ones to choose from
		// Counted by distinct names under the draft's card holder, so three different cards are
		// offered.
		Assert.Equal(3, Object.FindObjectsOfType<TG_ItemInventoryButton>().Where(b => b.transform.parent.name == "cardHolderRectTransform").Select(b => b.name).Distinct().Count());
		Play.Type("click draftingUI/convertToSoulsButton/button", "click YesButton", "frames 60");
		// Skipping the draft for souls adds 30 more.
		Assert.Equal(souls + 41 + 30, Run.Souls);
	}

	[Fact]
	public void An_elite_node_opens_the_sector_bosss_elite_battle_and_its_win_adds_a_relic_draft()
	{
		// Seed 43 places an elite node at column 3 of row 2.
		NewRun(43);
		// The draftable relic pool is a private field, read by reflection to check its size.
		var relicPool = (System.Collections.Generic.List<TG_SO_RelicData>)typeof(TG_SO_RelicDatabase)
			.GetField("currentDraftableRelicPoolAll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Map.relicDatabase);
		int relicsInPool = relicPool.Count;
		WinBattleAt(3, 1);
		Node(3, 2);
		Assert.Equal("The Knight Captain", Text("eventUI/titleText"));
		Play.Type("click battleButton", "click startBattleButton", "frames 100");
		// The battle is recorded as elite.
		Assert.Equal(TG_EventPersistents.EVENTTYPE.ELITE_BATTLE, Persistents.eventPersistents.lastEventType);
		BattleEnds(true);
		Play.Type("click defaultContinueButton", "frames 30");
		// The elite win adds a boss relic draft among the rewards.
		Assert.Contains("Draft a boss relic", Object.FindObjectsOfType<TG_RewardButton>().Select(b => b.rewardText.text));
		Assert.Equal(relicsInPool, relicPool.Count);   // the relics offered stay draftable later on
	}

	[Fact]
	public void The_shop_sells_each_kind_for_souls_refuses_when_short_and_removes_a_card_for_souls()
	{
		// Seed 42 puts a shop at column 3 of row 2, after the battle at column 2 of row 1.
		NewRun(42);
		WinBattleAt(2, 1);
		Node(3, 2);
		Play.Type("click shopButton", "frames 60");
		int souls = Run.Souls, squads = Run.SquadSaveData.Count;
		// Buying Skeletons adds one squad.
		Play.Type("click shopUI/slotPanel/deckGroup/Skeletons/ItemInventoryUI/cardButton");
		Assert.Equal(squads + 1, Run.SquadSaveData.Count);
		for (int i = 0; i < 10; i++) Run.AddSpell((TG_SO_SpellData)Program.LoadAsset("Spell_Fireball", typeof(TG_SO_SpellData)), i); // ten spells, few relics
		// Bone Charm is a relic.
		Play.Type("click Bone Charm/ItemInventoryUI/cardButton");
		Assert.Contains(Run.RelicSaveData, r => r.RelicID == "relic_bone_charm");
		Assert.True(Map.worldMapUI.inventoryButton.gameObject.activeSelf);   // the relic inventory is not full: no forced discard
		// The two purchases took 60 and 120 souls.
		Assert.Equal(souls - 60 - 120, Run.Souls);
		Assert.False(Interactable("Ghouls/ItemInventoryUI/cardButton"));   // 40 souls: too few left
		// Clicking the unaffordable card changes nothing.
		Play.Type("click Ghouls/ItemInventoryUI/cardButton");
		Assert.Equal(souls - 60 - 120, Run.Souls);
		// The card-removal button is also off at this point.
		Assert.False(Interactable("discardButton"));
		// 1000 souls come from the cheat panel, then the test leaves the shop.
		Play.Type("click Add1000SoulsButton", "click shopUI/backButton", "frames 30");
		Node(3, 2);                                                        // the shop again, priced for the souls now held
		Play.Type("click shopUI/slotPanel/deckGroup/Soul Bolt/ItemInventoryUI/cardButton", "click shopUI/slotPanel/deckGroup/Meditate/ItemInventoryUI/cardButton");
		Assert.True(Owns("spell_soul_bolt") && Run.UtilitySaveData.Count == 2);
		souls = Run.Souls;
		// Removing Meditate through the discard button and a confirmation costs 75 souls and
		// leaves one utility card.
		Play.Type("click discardButton", "frames 30", "click playerInventoryUI/slotPanel/deckGroup/Meditate/ItemInventoryUI/cardButton", "click YesButton", "frames 60");
		Assert.Equal(souls - 75, Run.Souls);
		Assert.Single(Run.UtilitySaveData);
	}

	/// <summary>
	/// One run per rest choice.
	/// </summary>
	[Theory]
	[InlineData("restButton")]
	[InlineData("gainSoulsButton")]
	[InlineData("scavengeButton")]
	[InlineData("destroyCardButton")]
	[InlineData("upgradeButton")]
	public void Resting_offers_five_choices(string choice)
	{
		NewRun(55);
		WinBattleAt(1, 1);
		Node(0, 2);
		// Figures are noted before the choice, one for each case checked below.
		int health = Run.Health, souls = Run.Souls, relics = Run.RelicSaveData.Count, utilities = Run.UtilitySaveData.Count;
		Play.Type("click " + choice, "frames 60");
		// Choices that open a card screen need a pick to finish.
		if (choice == "scavengeButton") Play.Type("click Bone Charm/ItemInventoryUI/cardButton", "frames 60");
		if (choice == "destroyCardButton") Play.Type("click Meditate/ItemInventoryUI/cardButton", "click YesButton", "frames 60");
		if (choice == "upgradeButton") Play.Type("click Skeletons/ItemInventoryUI/cardButton", "frames 60", "click Skeleton Archers/ItemInventoryUI/cardButton",
			"frames 300", "click continueButton", "frames 60");
		// Every choice except destroying a card returns to the campfire screen.
		if (choice != "destroyCardButton") Assert.Equal("Campfire", Text("eventUI/titleText"));
		switch (choice)
		{
			case "restButton": Assert.Equal(health + 400, Run.Health); break;                  // 20% of 2000
			// The souls gained fall between 100 and 200.
			case "gainSoulsButton": Assert.InRange(Run.Souls - souls, 100, 200); break;
			case "scavengeButton": Assert.Equal(relics + 1, Run.RelicSaveData.Count); break;
			case "destroyCardButton": Assert.Equal(utilities - 1, Run.UtilitySaveData.Count); break;
			// Upgrading Skeletons yields Skeleton Archers.
			case "upgradeButton": Assert.True(Owns("squad_skeleton_archers")); break;
		}
	}

	[Fact]
	public void The_inventory_lists_the_deck_and_shows_a_card_in_detail()
	{
		NewRun(55);
		Play.Type("click inventoryButton", "frames 30");
		// Only buttons in the deck group of the player inventory are counted, leaving out other
		// inventories on screen.
		Assert.Equal(4, Object.FindObjectsOfType<TG_ItemInventoryButton>().Count(b => b.transform.parent.name == "deckGroup" && b.transform.parent.parent.parent.name == "playerInventoryUI"));
		// Clicking a card opens its detail view.
		Play.Type("click Fireball/ItemInventoryUI/cardButton", "frames 30");
		Assert.Equal("Fireball", Text("baseDetailInfoUI/previewButtonHolder/Fireball/CardComponents/NameText"));
		// Back closes the detail view, then the inventory.
		Play.Type("click infoPanel/backButton", "click playerInventoryUI/backButton", "frames 30");
		Assert.False(Map.worldMapUI.playerInventoryUI.gameObject.activeSelf);
	}

	[Fact]
	public void The_last_sector_boss_won_ends_the_campaign_as_a_win()
	{
		NewRun(55);   // this seed's run starts on the scenario's last sector data
		WinBattleAt(1, 1);
		// Goes down column 0 through rows 2 to 6 to the boss node, answering and closing each
		// node's screen.
		Node(0, 2); Play.Type("click restButton", "frames 60", "click defaultContinueButton");
		Node(0, 3); Play.Type("click defaultContinueButton");
		Node(0, 4); Play.Type("click choiceButtonPrefab(Clone)/button#1", "frames 30", "click defaultContinueButton");
		Node(0, 5); Play.Type("click defaultContinueButton");
		Node(0, 6); Play.Type("click restButton", "frames 60", "click defaultContinueButton");
		Play.Type("click bossNodePrefab(Clone)/button", "frames 200", "click battleButton");
		Assert.Equal("<b>Bone Mending</b>", Text("EnemySquadGroup/Lord of the Plains/CardComponents/DescText"));   // the boss scouted by its name
		Play.Type("click startBattleButton", "frames 100");
		// The battle is recorded as a boss battle.
		Assert.Equal(TG_EventPersistents.EVENTTYPE.BOSS_BATTLE, Persistents.eventPersistents.lastEventType);
		BattleEnds(true);
		Play.Type("click defaultContinueButton", "frames 30");
		string[] rewards = Object.FindObjectsOfType<TG_RewardButton>().Select(b => b.rewardText.text).ToArray();
		Assert.Contains("Draft a boss relic", rewards);
		Assert.Contains("+1000 HP", rewards);
		// Takes the rewards in turn, drafting Recall and Bone Charm along the way.
		Play.Type("click rewardButtonPrefab(Clone)/rewardButton", "frames 30", "click rewardButtonPrefab(Clone)/rewardButton", "frames 60",
			"click Recall/ItemInventoryUI/cardButton", "frames 60", "click rewardButtonPrefab(Clone)/rewardButton", "frames 60",
			"click Bone Charm/ItemInventoryUI/cardButton", "frames 60", "click rewardButtonPrefab(Clone)/rewardButton", "frames 60");
		Assert.Equal(2000, Run.Health);                                      // healed by half the maximum
		Assert.Equal("The Sector Falls", Text("eventUI/titleText"));
		Play.Type("click defaultContinueButton", "frames 300");
		// Winning the last sector ends the run at game over.
		Assert.Equal(TG_SceneNames.GAMEOVER, Scene);
	}

	[Fact]
	public void Game_over_counts_the_runs_exp_levels_up_unlocks_and_deletes_the_run()
	{
		NewRun(55);
		WinBattleAt(1, 1);
		TG_GlobalData global = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.globalData;
		global.AddCommanderEXP(Run.CommanderID, -global.GetCommanderEXP(Run.CommanderID));   // a commander at level 0 (other tests' runs count too)
		// The analytics event count before the run ends.
		int events = DeltaDNA.DDNA.Instance.RecordedEvents.Count;
		// Surrendering from the settings ends the run.
		Play.Type("click settingButton", "frames 30", "click SurrenderButton", "frames 30", "click YesButton", "frames 300");
		Assert.Equal(TG_SceneNames.GAMEOVER, Scene);
		Assert.Equal("Lv.2", Text("CommanderLevelUpUI/LevelText"));          // one battle won: 100 EXP, level 1
		Assert.Equal("New relic unlocked", Text("RewardContentPrefab/RewardText"));
		// Ending the run records analytics events.
		Assert.True(DeltaDNA.DDNA.Instance.RecordedEvents.Count > events);
		Play.Type("click mainMenuButton", "frames 300");
		Assert.Equal(TG_SceneNames.MAINMENU, Scene);
		// The run's save in slot 1 is gone.
		Assert.Null(TG_SaveDataManager.LoadGameData(1));
	}

	[Fact]
	public void The_cheat_panel_adds_souls_and_health_and_the_figures_follow()
	{
		NewRun(55);
		int souls = Run.Souls, health = Run.Health;
		// The cheat buttons add 1000 souls and 1000 health.
		Play.Type("click Add1000SoulsButton", "click Add1000HealthButton");
		Assert.Equal(souls + 1000, Run.Souls);
		Assert.Equal((souls + 1000).ToString(), Text("worldMapUI/soulsText"));
		// Health shows as current over maximum.
		Assert.Equal(Run.Health + "/" + Run.MaxHealth, Text("worldMapUI/healthText"));
		// Health may be capped by the maximum, so the test only checks that it did not fall.
		Assert.True(Run.Health >= health);
		Play.Type("click CloseButton");
		Assert.Throws<System.ArgumentException>(() => Program.Find("Add1000SoulsButton")); // the closed panel takes no click
	}

	// ---- the rules these rest on ----

	[Fact]
	public void Generated_maps_keep_their_shape_for_any_seed()
	{
		NewRun(55);
		// One node manager regenerates its array for each seed; the run is needed only to have it
		// loaded.
		TG_MapNodeManager nodes = Map.mapNodeManager;
		for (int seed = 1; seed <= 30; seed++)
		{
			nodes.GenerateNodeArrayInit(seed);
			TG_Node[][] rows = nodes.nodeArray;
			Assert.Single(rows[0], n => n != null);                                     // one start
			// Row 1 holds only battles, and row 6 holds only rests, each of which leads to the
			// boss node alone.
			Assert.All(rows[1].Where(n => n != null), n => Assert.Equal(TG_NodeData.NODETYPE.BATTLE, n.nodeData.NodeType));
			Assert.All(rows[6].Where(n => n != null), n => Assert.Equal(TG_NodeData.NODETYPE.REST, n.nodeData.NodeType));
			Assert.All(rows[6].Where(n => n != null), n => Assert.Equal(new[] { nodes.FinalNode }, n.m_NextNodes));
			Assert.Equal(TG_NodeData.NODETYPE.BOSS, nodes.FinalNode.nodeData.NodeType);
			for (int y = 1; y < 7; y++)
				Assert.All(rows[y].Where(n => n != null), n => Assert.NotEmpty(n.m_PreviousNodes));  // every node is reached
			// Each link goes one row down and at most one column aside.
			for (int y = 0; y < 6; y++)
				Assert.All(rows[y].Where(n => n != null), n => Assert.All(n.m_NextNodes, m => Assert.True(m.yIndex == y + 1 && System.Math.Abs(m.xIndex - n.xIndex) <= 1)));
		}
	}

	[Fact]
	public void Requirement_tags_compare_the_run_and_command_tags_change_it()
	{
		NewRun(55);
		// The tag manager is a shared asset.
		TG_EventTagManager tags = (TG_EventTagManager)Program.LoadAsset("TG_EventTagManager", typeof(TG_EventTagManager));
		// With 30 souls, more than 20 passes, but adding less than 25 fails because every tag must
		// hold.
		Run.Souls = 30;
		Assert.True(tags.CheckRequirementTag(new System.Collections.Generic.List<string> { "HAVE_Souls_More_20" }));
		Assert.False(tags.CheckRequirementTag(new System.Collections.Generic.List<string> { "HAVE_Souls_More_20", "HAVE_Souls_Less_25" }));
		Assert.False(tags.CheckRequirementTag(new System.Collections.Generic.List<string> { "HAVE_Relic_Preset_relic_bone_charm" })); // not owned yet
		int health = Run.Health;
		Map.ResetRewardUI();                                   // as an event's start runs its commands
		Map.worldMapUI.eventUI.CheckCommandTag(new System.Collections.Generic.List<string> { "GET_Health_Flat_-100", "GET_Souls_Flat_-20", "GET_Relic_Preset_relic_bone_charm" }, 0);
		Map.CheckRewardUI(null);
		Assert.Equal(health - 100, Run.Health);
		Assert.Equal(Run.Health + "/" + Run.MaxHealth, Text("worldMapUI/healthText"));
		// 30 souls minus 20 leaves 10.
		Assert.Equal("10", Text("worldMapUI/soulsText"));
		Play.Type("frames 60");                                // a single reward is taken at once: the relic's one-card draft
		Play.Type("click Bone Charm/ItemInventoryUI/cardButton", "frames 60");
		Assert.Contains(Run.RelicSaveData, r => r.RelicID == "relic_bone_charm");
		Assert.True(tags.CheckRequirementTag(new System.Collections.Generic.List<string> { "HAVE_Relic_Preset_relic_bone_charm" }));
	}

	[Fact]
	public void Shop_prices_follow_the_global_price_modifier()
	{
		NewRun(42);
		WinBattleAt(2, 1);
		TG_SO_GlobalStatsMod mod = (TG_SO_GlobalStatsMod)Program.LoadAsset("PlayerGlobalStatsMod", typeof(TG_SO_GlobalStatsMod));
		mod.SaveCardPriceMod(0.5f, TG_CardType.SQUAD);                  // as a relic effect (ChangeCardShopPrice) saves it
		// The modifier sits on a shared asset, so the finally takes the 0.5 back off even if an
		// assertion fails.
		try
		{
			Node(3, 2);
			Play.Type("click shopButton", "frames 60");
			Assert.Equal("90", Text("shopUI/slotPanel/deckGroup/Skeletons/ItemInventoryUI/buyPriceText"));
			int souls = Run.Souls;
			Play.Type("click shopUI/slotPanel/deckGroup/Skeletons/ItemInventoryUI/cardButton");
			Assert.Equal(souls - 90, Run.Souls);
		}
		finally { mod.SaveCardPriceMod(-0.5f, TG_CardType.SQUAD); }
	}

	[Fact]
	public void A_lost_battle_ends_the_run()
	{
		NewRun(55);
		Node(1, 1);
		Play.Type("click battleButton", "click startBattleButton", "frames 100");
		// A lost battle leaves no health.
		BattleEnds(false);
		Play.Type("click defaultContinueButton", "frames 300");
		Assert.Equal(TG_SceneNames.GAMEOVER, Scene);
	}

	[Theory]
	[InlineData(TG_GameMode.CAMPAIGN)]
	[InlineData(TG_GameMode.ENDLESS)]
	public void A_sector_ended_before_the_last_goes_on_to_the_next_sector(TG_GameMode mode)
	{
		NewRun(55, mode == TG_GameMode.ENDLESS);
		Assert.Equal(mode, Run.GameMode);
		// Index 1 is set so that the change has a following sector.
		Run.CurrentSectorDataIndex = 1;                // not the scenario's last sector data
		// ChangeSector is called directly.
		Map.ChangeSector();
		Play.Type("frames 300");
		Assert.Equal(TG_SceneNames.WORLDMAP, Scene);
		// The sector count goes to 2.
		Assert.Equal(2, Run.CurrentSectorNum);
		Assert.Equal("Sector #2", Text("worldMapUI/currentSectorNumText"));
		// The campaign moves to the data at index 2, while endless may take index 1 or 2.
		Assert.InRange(Run.CurrentSectorDataIndex, mode == TG_GameMode.CAMPAIGN ? 2 : 1, 2);
		// The new sector starts on its starting node.
		Assert.Same(Map.mapNodeManager.StartingNode, Map.currentNode);
	}
}
