/*
 * Fills the shared inventory UI with almanac contents from four card databases. Each Show method
 * opens the UI, pulls a list from a database, keeps only base cards (level 1, not an upgrade of
 * another card, not generated) and hands the result to playerInventoryUI. ShowAllInventory merges
 * squads, spells and utility cards into one deck list and also passes the relics.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_AlmanacManager : MonoBehaviour
{
    public TG_PlayerInventoryUI playerInventoryUI;
    public TG_SO_SquadDatabase squadDatabase;
    public TG_SO_SpellDatabase spellDatabase;
    public TG_SO_UtilityCardDatabase utilityDatabase;
    public TG_SO_RelicDatabase relicDatabase;

    /// <summary>
    /// Always shows every category at once by handing off to ShowAllInventory.
    /// </summary>
    public void ShowAlmanac()
    {
        ShowAllInventory();
    }
    public void HideAlmanac()
    {
        playerInventoryUI.HideInventoryUI();
    }

    public void HideInventory()
    {
       
    }

    public void ShowAllInventory()
    {
        playerInventoryUI.ShowInventoryUI();

        List<TG_SO_CardData> squadsSpellsAndUtilitys = new List<TG_SO_CardData>();

        // Squads are taken only for faction ID "AD", while spells and utility cards come from the
        // whole database with no faction filter.
        var squads = squadDatabase.GetCardDataListByFactionID<TG_SO_SquadData>("AD");
        // Walks backwards so RemoveAt never shifts an item not yet visited: with 3 items, removing
        // index 2 and then 1 leaves index 0 where it was.
        for (int i = squads.Count - 1; i >= 0; i--)
        {
            // A card stays only if all three tests pass; a level 2 card, or a level 1 card with
            // one entry in SquadUpgradeFrom, is dropped.
            if (squads[i].CardLevel != 1 || squads[i].SquadUpgradeFrom.Count > 0 || squads[i].CheckIfCardIsGenerated())
            {
                squads.RemoveAt(i);
            }
        }

        var spells = spellDatabase.GetCardDataList<TG_SO_SpellData>();
        for (int i = spells.Count - 1; i >= 0; i--)
        {
            if (spells[i].CardLevel != 1 || spells[i].SpellUpgradeFrom.Count > 0 || spells[i].CheckIfCardIsGenerated())
            {
                spells.RemoveAt(i);
            }
        }

		var utilitys = utilityDatabase.GetCardDataList<TG_SO_UtilityCardData>();
		for (int i = utilitys.Count - 1; i >= 0; i--)
		{
			if (utilitys[i].CardLevel != 1 || utilitys[i].UtilityUpgradeFrom.Count > 0 || utilitys[i].CheckIfCardIsGenerated())
			{
				utilitys.RemoveAt(i);
			}
		}

		// The order of these calls sets the deck order given to the UI: all squads first, then
		// spells, then utility cards.
		squadsSpellsAndUtilitys.AddRange(squads);
        squadsSpellsAndUtilitys.AddRange(spells);
        squadsSpellsAndUtilitys.AddRange(utilitys);

        // Relics pass through unfiltered, with no level or upgrade check.
        var relics = relicDatabase.GetRelicDataList();


        playerInventoryUI.AssignDeck(squadsSpellsAndUtilitys);
        playerInventoryUI.AssignRelic(relics);
        playerInventoryUI.StartAlmanac();
    }


    /// <summary>
    /// Uses the same squad filter as ShowAllInventory, but here StartAlmanac is called before
    /// AssignDeck and no relics are assigned.
    /// </summary>
    public void ShowSquadInventory()
    {
        playerInventoryUI.ShowInventoryUI();

        List<TG_SO_CardData> squads = new List<TG_SO_CardData>();
  
        var squadsDataList = squadDatabase.GetCardDataListByFactionID<TG_SO_SquadData>("AD");
        for (int i = squadsDataList.Count - 1; i >= 0; i--)
        {
            if (squadsDataList[i].CardLevel != 1 || squadsDataList[i].SquadUpgradeFrom.Count > 0 || squadsDataList[i].CheckIfCardIsGenerated())
            {
                squadsDataList.RemoveAt(i);
            }
        }
        squads.AddRange(squadsDataList);

        playerInventoryUI.StartAlmanac();
        playerInventoryUI.AssignDeck(squads);
    }

    public void ShowSpellInventory()
    {
        playerInventoryUI.ShowInventoryUI();

        List<TG_SO_CardData> spells = new List<TG_SO_CardData>();

        var spellsDataList = spellDatabase.GetCardDataList<TG_SO_SpellData>();
        for (int i = spellsDataList.Count - 1; i >= 0; i--)
        {
            if (spellsDataList[i].CardLevel != 1 || spellsDataList[i].SpellUpgradeFrom.Count > 0 || spellsDataList[i].CheckIfCardIsGenerated())
            {
                spellsDataList.RemoveAt(i);
            }
        }
        spells.AddRange(spellsDataList);

        playerInventoryUI.StartAlmanac();
        playerInventoryUI.AssignDeck(spells);
    }

    public void ShowUtilityInventory()
    {
        playerInventoryUI.ShowInventoryUI();

        List<TG_SO_CardData> utilitys = new List<TG_SO_CardData>();

        var utilityDataList = utilityDatabase.GetCardDataList<TG_SO_UtilityCardData>();
        for (int i = utilityDataList.Count - 1; i >= 0; i--)
        {
            if (utilityDataList[i].CardLevel != 1 || utilityDataList[i].UtilityUpgradeFrom.Count > 0 || utilityDataList[i].CheckIfCardIsGenerated())
            {
                utilityDataList.RemoveAt(i);
            }
        }

        utilitys.AddRange(utilityDataList);

        playerInventoryUI.StartAlmanac();
        playerInventoryUI.AssignDeck(utilitys);
    }

    public void ShowRelicInventory()
    {
        playerInventoryUI.ShowInventoryUI();
        
        var relics = relicDatabase.GetRelicDataList();

        playerInventoryUI.AssignRelic(relics);
        // Relics open through StartBrowsing with the RELIC state instead of StartAlmanac, and no
        // deck list is assigned.
        playerInventoryUI.StartBrowsing(TG_PlayerInventoryUI.State.RELIC);
    }
}
