/*
 * Holds parsed rows for two tables: an all-integer table of per-tier card weights, soul bounds and
 * an upgrade chance, and a special battle table whose cells carry text, a tier and pipe- or
 * comma-separated lists. Each constructor takes every cell as a string and converts it at once, so
 * a row is complete once built. Both row types implement IGoogle2uRow through the same members: a
 * fixed Length, an integer indexer that forwards to GetStringDataByIndex, GetStringData for lookup
 * by column name, and a ToString override. The index order, the name cases and Length must stay in
 * step with each other whenever a column is added or moved.
 */
namespace Google2u {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	
	/// <summary>
	/// One row of the card distribution table, with sixteen integer columns; a field whose cell
	/// fails to parse keeps its default of 0.
	/// </summary>
	[System.Serializable]
	public class G2U_RandomBattleCardDistributionRow : IGoogle2uRow {
		public int _tier;
		public int _minSoul;
		public int _maxSoul;
		public int _squad_common;
		public int _squad_uncommon;
		public int _squad_rare;
		public int _squad_epic;
		public int _spell_common;
		public int _spell_uncommon;
		public int _spell_rare;
		public int _spell_epic;
		public int _utility_common;
		public int _utility_uncommon;
		public int _utility_rare;
		public int _utility_epic;
		public int _upgraded_chance;

		/// <summary>
		/// Parses each cell separately with the same TryParse pattern, so one bad cell is logged
		/// and leaves only its own field at 0 while the rest still parse.
		/// </summary>
		public G2U_RandomBattleCardDistributionRow(string __id, string __tier
			, string __minSoul, string __maxSoul, string __squad_common, string __squad_uncommon, string __squad_rare
			, string __squad_epic, string __spell_common, string __spell_uncommon, string __spell_rare, string __spell_epic
			, string __utility_common, string __utility_uncommon, string __utility_rare, string __utility_epic, string __upgraded_chance){ 
			int tier;
			// NumberStyles.Any with the invariant culture accepts surrounding spaces, a sign and
			// thousands separators, so " 1,200 " gives 1200; "3.0" parses to 3, but "2.5" fails
			// because an int cannot hold the fraction. A null cell also makes TryParse return
			// false.
			if(Int32.TryParse(__tier, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tier) == true){
				_tier = tier;
			}else{
				// Logging does not stop construction, so a malformed sheet still yields a row
				// object.
				Debug.LogError("Failed To Convert _tier string: " + __tier + " to int");
			}
			int minSoul;
			if(Int32.TryParse(__minSoul, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out minSoul) == true){
				_minSoul = minSoul;
			}else{
				Debug.LogError("Failed To Convert _minSoul string: " + __minSoul + " to int");
			}
			int maxSoul;
			if(Int32.TryParse(__maxSoul, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out maxSoul) == true){
				_maxSoul = maxSoul;
			}else{
				Debug.LogError("Failed To Convert _maxSoul string: " + __maxSoul + " to int");
			}
			int squad_common;
			if(Int32.TryParse(__squad_common, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out squad_common) == true){
				_squad_common = squad_common;
			}else{
				Debug.LogError("Failed To Convert _squad_common string: " + __squad_common + " to int");
			}
			int squad_uncommon;
			if(Int32.TryParse(__squad_uncommon, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out squad_uncommon) == true){
				_squad_uncommon = squad_uncommon;
			}else{
				Debug.LogError("Failed To Convert _squad_uncommon string: " + __squad_uncommon + " to int");
			}
			int squad_rare;
			if(Int32.TryParse(__squad_rare, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out squad_rare) == true){
				_squad_rare = squad_rare;
			}else{
				Debug.LogError("Failed To Convert _squad_rare string: " + __squad_rare + " to int");
			}
			int squad_epic;
			if(Int32.TryParse(__squad_epic, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out squad_epic) == true){
				_squad_epic = squad_epic;
			}else{
				Debug.LogError("Failed To Convert _squad_epic string: " + __squad_epic + " to int");
			}
			int spell_common;
			if(Int32.TryParse(__spell_common, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out spell_common) == true){
				_spell_common = spell_common;
			}else{
				Debug.LogError("Failed To Convert _spell_common string: " + __spell_common + " to int");
			}
			int spell_uncommon;
			if(Int32.TryParse(__spell_uncommon, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out spell_uncommon) == true){
				_spell_uncommon = spell_uncommon;
			}else{
				Debug.LogError("Failed To Convert _spell_uncommon string: " + __spell_uncommon + " to int");
			}
			int spell_rare;
			if(Int32.TryParse(__spell_rare, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out spell_rare) == true){
				_spell_rare = spell_rare;
			}else{
				Debug.LogError("Failed To Convert _spell_rare string: " + __spell_rare + " to int");
			}
			int spell_epic;
			if(Int32.TryParse(__spell_epic, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out spell_epic) == true){
				_spell_epic = spell_epic;
			}else{
				Debug.LogError("Failed To Convert _spell_epic string: " + __spell_epic + " to int");
			}
			int utility_common;
			if(Int32.TryParse(__utility_common, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out utility_common) == true){
				_utility_common = utility_common;
			}else{
				Debug.LogError("Failed To Convert _utility_common string: " + __utility_common + " to int");
			}
			int utility_uncommon;
			if(Int32.TryParse(__utility_uncommon, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out utility_uncommon) == true){
				_utility_uncommon = utility_uncommon;
			}else{
				Debug.LogError("Failed To Convert _utility_uncommon string: " + __utility_uncommon + " to int");
			}
			int utility_rare;
			if(Int32.TryParse(__utility_rare, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out utility_rare) == true){
				_utility_rare = utility_rare;
			}else{
				Debug.LogError("Failed To Convert _utility_rare string: " + __utility_rare + " to int");
			}
			int utility_epic;
			if(Int32.TryParse(__utility_epic, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out utility_epic) == true){
				_utility_epic = utility_epic;
			}else{
				Debug.LogError("Failed To Convert _utility_epic string: " + __utility_epic + " to int");
			}
			int upgraded_chance;
			if(Int32.TryParse(__upgraded_chance, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out upgraded_chance) == true){
				_upgraded_chance = upgraded_chance;
			}else{
				Debug.LogError("Failed To Convert _upgraded_chance string: " + __upgraded_chance + " to int");
			}
		}

		/// <summary>
		/// Fixed at 16, one per case 0 to 15 in GetStringDataByIndex; change both together.
		/// </summary>
		public int Length{
			get{
				return 16;
			}
		}
		/// <summary>
		/// Positional access used through the row interface; same result as GetStringDataByIndex.
		/// </summary>
		public string this[int i]{
			get{
				return GetStringDataByIndex(i);
			}
		}
		/// <summary>
		/// Maps positions 0 to 15 to fields in declaration order; any other index, including a
		/// negative one, returns an empty string instead of throwing. For example, index 3 with
		/// _squad_common set to 40 gives "40".
		/// </summary>
		public string GetStringDataByIndex(int index){
			string str = System.String.Empty;
			switch(index){
			case 0: str = _tier.ToString(); break;
			case 1: str = _minSoul.ToString(); break;
			case 2: str = _maxSoul.ToString(); break;
			case 3: str = _squad_common.ToString(); break;
			case 4: str = _squad_uncommon.ToString(); break;
			case 5: str = _squad_rare.ToString(); break;
			case 6: str = _squad_epic.ToString(); break;
			case 7: str = _spell_common.ToString(); break;
			case 8: str = _spell_uncommon.ToString(); break;
			case 9: str = _spell_rare.ToString(); break;
			case 10: str = _spell_epic.ToString(); break;
			case 11: str = _utility_common.ToString(); break;
			case 12: str = _utility_uncommon.ToString(); break;
			case 13: str = _utility_rare.ToString(); break;
			case 14: str = _utility_epic.ToString(); break;
			case 15: str = _upgraded_chance.ToString(); break;
			 default: break;
			}
			return str;
		}
		/// <summary>
		/// Names are the field names without the leading underscore and match case-sensitively, so
		/// "Tier" or an unknown name returns an empty string.
		/// </summary>
		public string GetStringData(string colID){
			string str = System.String.Empty;
			switch(colID){
			case "tier": str = _tier.ToString(); break;
			case "minSoul": str = _minSoul.ToString(); break;
			case "maxSoul": str = _maxSoul.ToString(); break;
			case "squad_common": str = _squad_common.ToString(); break;
			case "squad_uncommon": str = _squad_uncommon.ToString(); break;
			case "squad_rare": str = _squad_rare.ToString(); break;
			case "squad_epic": str = _squad_epic.ToString(); break;
			case "spell_common": str = _spell_common.ToString(); break;
			case "spell_uncommon": str = _spell_uncommon.ToString(); break;
			case "spell_rare": str = _spell_rare.ToString(); break;
			case "spell_epic": str = _spell_epic.ToString(); break;
			case "utility_common": str = _utility_common.ToString(); break;
			case "utility_uncommon": str = _utility_uncommon.ToString(); break;
			case "utility_rare": str = _utility_rare.ToString(); break;
			case "utility_epic": str = _utility_epic.ToString(); break;
			case "upgraded_chance": str = _upgraded_chance.ToString(); break;
			 default: break;
			}
			return str;
		}
		/// <summary>
		/// Produces "{tier : 1} {minSoul : 0} ..." for all sixteen columns, each pair followed by a
		/// space, including after the last one.
		/// </summary>
		public override string ToString(){
			return System.String.Empty +
			"{tier : " + _tier.ToString() + "} " + 
			"{minSoul : " + _minSoul.ToString() + "} " + 
			"{maxSoul : " + _maxSoul.ToString() + "} " + 
			"{squad_common : " + _squad_common.ToString() + "} " + 
			"{squad_uncommon : " + _squad_uncommon.ToString() + "} " + 
			"{squad_rare : " + _squad_rare.ToString() + "} " + 
			"{squad_epic : " + _squad_epic.ToString() + "} " + 
			"{spell_common : " + _spell_common.ToString() + "} " + 
			"{spell_uncommon : " + _spell_uncommon.ToString() + "} " + 
			"{spell_rare : " + _spell_rare.ToString() + "} " + 
			"{spell_epic : " + _spell_epic.ToString() + "} " + 
			"{utility_common : " + _utility_common.ToString() + "} " + 
			"{utility_uncommon : " + _utility_uncommon.ToString() + "} " + 
			"{utility_rare : " + _utility_rare.ToString() + "} " + 
			"{utility_epic : " + _utility_epic.ToString() + "} " + 
			"{upgraded_chance : " + _upgraded_chance.ToString() + "} ";
		}
	}


	/// <summary>
	/// One row of the special battle table; list columns are filled by splitting a single cell.
	/// </summary>
	[System.Serializable]
	public class G2U_SpecialBattleDatabaseRow : IGoogle2uRow {
		public string _biome;
		public int _tier;
		/// <summary>
		/// Filled from a pipe-separated cell, each entry trimmed.
		/// </summary>
		public List<string> _objectives;
		public List<string> _relics;
		/// <summary>
		/// Filled from a comma-separated cell, unlike the pipe-separated lists around it.
		/// </summary>
		public List<int> _relicsCount;
		public List<string> _mapIDs;
		public List<string> _armyIDs;
		public List<string> _patternIDs;
		public string _bossID;
		public string _battleType;

		/// <summary>
		/// Text and list arguments are used directly with Trim and Split, so each must be non-null
		/// or construction throws a NullReferenceException.
		/// </summary>
		public G2U_SpecialBattleDatabaseRow(string __battleID, string __biome, string __tier
			, string __objectives, string __relics, string __relicsCount, string __mapIDs, string __armyIDs, string __patternIDs, string __bossID, string __battleType){ 
			// Lists are created before any parsing, so a column with an empty cell ends up as an
			// empty list rather than null.
			_objectives = new List<string>();
			_relics = new List<string>();
			_relicsCount = new List<int>();
			_mapIDs = new List<string>();
			_armyIDs = new List<string>();
			_patternIDs = new List<string>();
			// Only surrounding whitespace is removed; the text is otherwise stored as given.
			_biome = __biome.Trim();
			int tier;
			// Same rule as the card distribution row: on failure _tier stays 0 and an error is
			// logged.
			if(Int32.TryParse(__tier, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out tier) == true){
				_tier = tier;
			}else{
				Debug.LogError("Failed To Convert _tier string: " + __tier + " to int");
			}
			// RemoveEmptyEntries drops entries between adjacent pipes, so "a||b" yields two items;
			// an entry of only spaces, as in "a| |b", is kept and then trims to an empty string.
			string[] objectivesArr = __objectives.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < objectivesArr.Length; i++){
				_objectives.Add(objectivesArr[i].Trim());
			}
			string[] relicsArr = __relics.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < relicsArr.Length; i++){
				_relics.Add(relicsArr[i].Trim());
			}
			// Shared by every pass of the loop below; TryParse overwrites it each time.
			int relicsCount;
			// Entries are not trimmed here, but NumberStyles.Any tolerates surrounding spaces, so
			// "1, 2" parses as 1 and 2.
			string[] relicsCountArr = __relicsCount.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < relicsCountArr.Length; i++){
				if(Int32.TryParse(relicsCountArr[i], System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out relicsCount) == true){
					_relicsCount.Add(relicsCount);
				}else{
					// A failed entry still adds a 0, so "1,x,3" gives [1, 0, 3] and the later
					// counts keep their positions. Nothing checks that this list's length matches
					// _relics.
					_relicsCount.Add(0);
					Debug.LogError("Failed To Convert _relicsCount string: " + relicsCountArr[i] + " to int");
				}
			}
			// Same pipe split and trim as the objectives and relics columns.
			string[] mapIDsArr = __mapIDs.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < mapIDsArr.Length; i++){
				_mapIDs.Add(mapIDsArr[i].Trim());
			}
			string[] armyIDsArr = __armyIDs.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < armyIDsArr.Length; i++){
				_armyIDs.Add(armyIDsArr[i].Trim());
			}
			string[] patternIDsArr = __patternIDs.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			for(int i = 0; i < patternIDsArr.Length; i++){
				_patternIDs.Add(patternIDsArr[i].Trim());
			}
			// Kept as a single trimmed string, not split, even if it contains pipes.
			_bossID = __bossID.Trim();
			_battleType = __battleType.Trim();
		}

		/// <summary>
		/// Fixed at 10, one per case 0 to 9 in GetStringDataByIndex; the battle ID argument has no
		/// position.
		/// </summary>
		public int Length{
			get{
				return 10;
			}
		}
		public string this[int i]{
			get{
				return GetStringDataByIndex(i);
			}
		}
		/// <summary>
		/// For list columns (indexes 2 to 7) the result is List&lt;T&gt;.ToString(), which yields
		/// the type name such as "System.Collections.Generic.List`1[System.String]", not the items.
		/// Indexes outside 0 to 9 return an empty string.
		/// </summary>
		public string GetStringDataByIndex(int index){
			string str = System.String.Empty;
			switch(index){
			case 0: str = _biome.ToString(); break;
			case 1: str = _tier.ToString(); break;
			case 2: str = _objectives.ToString(); break;
			case 3: str = _relics.ToString(); break;
			case 4: str = _relicsCount.ToString(); break;
			case 5: str = _mapIDs.ToString(); break;
			case 6: str = _armyIDs.ToString(); break;
			case 7: str = _patternIDs.ToString(); break;
			case 8: str = _bossID.ToString(); break;
			case 9: str = _battleType.ToString(); break;
			 default: break;
			}
			return str;
		}
		/// <summary>
		/// Names match the field names without the underscore, case-sensitively; list columns
		/// return the list's type name as in GetStringDataByIndex.
		/// </summary>
		public string GetStringData(string colID){
			string str = System.String.Empty;
			switch(colID){
			case "biome": str = _biome.ToString(); break;
			case "tier": str = _tier.ToString(); break;
			case "objectives": str = _objectives.ToString(); break;
			case "relics": str = _relics.ToString(); break;
			case "relicsCount": str = _relicsCount.ToString(); break;
			case "mapIDs": str = _mapIDs.ToString(); break;
			case "armyIDs": str = _armyIDs.ToString(); break;
			case "patternIDs": str = _patternIDs.ToString(); break;
			case "bossID": str = _bossID.ToString(); break;
			case "battleType": str = _battleType.ToString(); break;
			 default: break;
			}
			return str;
		}
		/// <summary>
		/// Same brace format as the card distribution row; list columns show the type name, not
		/// their entries.
		/// </summary>
		public override string ToString(){
			return System.String.Empty +
			"{biome : " + _biome.ToString() + "} " + 
			"{tier : " + _tier.ToString() + "} " + 
			"{objectives : " + _objectives.ToString() + "} " + 
			"{relics : " + _relics.ToString() + "} " + 
			"{relicsCount : " + _relicsCount.ToString() + "} " + 
			"{mapIDs : " + _mapIDs.ToString() + "} " + 
			"{armyIDs : " + _armyIDs.ToString() + "} " + 
			"{patternIDs : " + _patternIDs.ToString() + "} " + 
			"{bossID : " + _bossID.ToString() + "} " + 
			"{battleType : " + _battleType.ToString() + "} ";
		}
	}
}
