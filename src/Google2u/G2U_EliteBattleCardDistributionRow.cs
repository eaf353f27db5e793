/*
 * Converts one row of text cells from a spreadsheet-style table into nineteen integer fields, and
 * reads those fields back as strings by column position or by column name. The constructor parses
 * each cell into its matching public field. The indexer, GetStringDataByIndex, GetStringData and
 * ToString then only read those fields and never change them. The fields stay public and the class
 * is marked serializable so Unity can store the values with an asset. Both readers must list the
 * columns in the same order as the constructor parameters, skipping the id.
 */
using UnityEngine;
using System.Globalization;

namespace Google2u
{
	[System.Serializable]
	public class G2U_EliteBattleCardDistributionRow : IGoogle2uRow
	{
		/// <summary>
		/// Takes every column as a raw string and fills the fields in parameter order. A parse
		/// failure never throws: it logs an error and leaves that field at 0, which is the default
		/// for a new int field. Later parses still run, so one bad cell does not stop the rest of
		/// the row.
		/// </summary>
		public G2U_EliteBattleCardDistributionRow( string __id,
		                                          string __tier,
		                                          string __minSoul,
		                                          string __maxSoul,
		                                          string __squad_common,
		                                          string __squad_uncommon,
		                                          string __squad_rare,
		                                          string __squad_epic,
		                                          string __spell_common,
		                                          string __spell_uncommon,
		                                          string __spell_rare,
		                                          string __spell_epic,
		                                          string __utility_common,
		                                          string __utility_uncommon,
		                                          string __utility_rare,
		                                          string __utility_epic,
		                                          string __upgraded_chance,
		                                          string __relic_common,
		                                          string __relic_uncommon,
		                                          string __relic_rare  )
		{
			// NumberStyles.Any with the invariant culture accepts surrounding whitespace, a sign
			// and comma thousands separators. For example, " 1,250 " becomes 1250 no matter what
			// the player's locale is. Text that is not a number, or a value too large for an int
			// such as "3000000000", makes TryParse return false.
			int temp_tier = 0;
			if( int.TryParse( __tier, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_tier ) )
			{
				_tier = temp_tier;
			}
			else
			{
				// The message holds the raw input so a bad cell can be found. Since _tier is then
				// never assigned, it reads as 0 and can't be told apart from a real 0 in the
				// sheet.
				Debug.LogError( "Failed To Convert _tier string: " + __tier + " to int" );
			}
			int temp_minSoul = 0;
			if( int.TryParse( __minSoul, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_minSoul ) )
			{
				_minSoul = temp_minSoul;
			}
			else
			{
				Debug.LogError( "Failed To Convert _minSoul string: " + __minSoul + " to int" );
			}
			int temp_maxSoul = 0;
			if( int.TryParse( __maxSoul, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_maxSoul ) )
			{
				_maxSoul = temp_maxSoul;
			}
			else
			{
				Debug.LogError( "Failed To Convert _maxSoul string: " + __maxSoul + " to int" );
			}
			int temp_squad_common = 0;
			if( int.TryParse( __squad_common, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_squad_common ) )
			{
				_squad_common = temp_squad_common;
			}
			else
			{
				Debug.LogError( "Failed To Convert _squad_common string: " + __squad_common + " to int" );
			}
			int temp_squad_uncommon = 0;
			if( int.TryParse( __squad_uncommon, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_squad_uncommon ) )
			{
				_squad_uncommon = temp_squad_uncommon;
			}
			else
			{
				Debug.LogError( "Failed To Convert _squad_uncommon string: " + __squad_uncommon + " to int" );
			}
			int temp_squad_rare = 0;
			if( int.TryParse( __squad_rare, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_squad_rare ) )
			{
				_squad_rare = temp_squad_rare;
			}
			else
			{
				Debug.LogError( "Failed To Convert _squad_rare string: " + __squad_rare + " to int" );
			}
			int temp_squad_epic = 0;
			if( int.TryParse( __squad_epic, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_squad_epic ) )
			{
				_squad_epic = temp_squad_epic;
			}
			else
			{
				Debug.LogError( "Failed To Convert _squad_epic string: " + __squad_epic + " to int" );
			}
			// The spell, utility and relic groups below follow the same pattern. Each rarity cell
			// has its own field and its own log message naming that field.
			int temp_spell_common = 0;
			if( int.TryParse( __spell_common, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_spell_common ) )
			{
				_spell_common = temp_spell_common;
			}
			else
			{
				Debug.LogError( "Failed To Convert _spell_common string: " + __spell_common + " to int" );
			}
			int temp_spell_uncommon = 0;
			if( int.TryParse( __spell_uncommon, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_spell_uncommon ) )
			{
				_spell_uncommon = temp_spell_uncommon;
			}
			else
			{
				Debug.LogError( "Failed To Convert _spell_uncommon string: " + __spell_uncommon + " to int" );
			}
			int temp_spell_rare = 0;
			if( int.TryParse( __spell_rare, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_spell_rare ) )
			{
				_spell_rare = temp_spell_rare;
			}
			else
			{
				Debug.LogError( "Failed To Convert _spell_rare string: " + __spell_rare + " to int" );
			}
			int temp_spell_epic = 0;
			if( int.TryParse( __spell_epic, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_spell_epic ) )
			{
				_spell_epic = temp_spell_epic;
			}
			else
			{
				Debug.LogError( "Failed To Convert _spell_epic string: " + __spell_epic + " to int" );
			}
			int temp_utility_common = 0;
			if( int.TryParse( __utility_common, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_utility_common ) )
			{
				_utility_common = temp_utility_common;
			}
			else
			{
				Debug.LogError( "Failed To Convert _utility_common string: " + __utility_common + " to int" );
			}
			int temp_utility_uncommon = 0;
			if( int.TryParse( __utility_uncommon, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_utility_uncommon ) )
			{
				_utility_uncommon = temp_utility_uncommon;
			}
			else
			{
				Debug.LogError( "Failed To Convert _utility_uncommon string: " + __utility_uncommon + " to int" );
			}
			int temp_utility_rare = 0;
			if( int.TryParse( __utility_rare, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_utility_rare ) )
			{
				_utility_rare = temp_utility_rare;
			}
			else
			{
				Debug.LogError( "Failed To Convert _utility_rare string: " + __utility_rare + " to int" );
			}
			int temp_utility_epic = 0;
			if( int.TryParse( __utility_epic, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_utility_epic ) )
			{
				_utility_epic = temp_utility_epic;
			}
			else
			{
				Debug.LogError( "Failed To Convert _utility_epic string: " + __utility_epic + " to int" );
			}
			// Stored as a plain int like the rest. The row does no range check, so any integer the
			// sheet holds, including a negative one, is kept as is.
			int temp_upgraded_chance = 0;
			if( int.TryParse( __upgraded_chance, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_upgraded_chance ) )
			{
				_upgraded_chance = temp_upgraded_chance;
			}
			else
			{
				Debug.LogError( "Failed To Convert _upgraded_chance string: " + __upgraded_chance + " to int" );
			}
			int temp_relic_common = 0;
			if( int.TryParse( __relic_common, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_relic_common ) )
			{
				_relic_common = temp_relic_common;
			}
			else
			{
				Debug.LogError( "Failed To Convert _relic_common string: " + __relic_common + " to int" );
			}
			int temp_relic_uncommon = 0;
			if( int.TryParse( __relic_uncommon, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_relic_uncommon ) )
			{
				_relic_uncommon = temp_relic_uncommon;
			}
			else
			{
				Debug.LogError( "Failed To Convert _relic_uncommon string: " + __relic_uncommon + " to int" );
			}
			int temp_relic_rare = 0;
			// Last column, and index 18 in GetStringDataByIndex.
			if( int.TryParse( __relic_rare, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_relic_rare ) )
			{
				_relic_rare = temp_relic_rare;
			}
			else
			{
				Debug.LogError( "Failed To Convert _relic_rare string: " + __relic_rare + " to int" );
			}
		}
		
		/// <summary>
		/// Nineteen columns: the parsed fields, without the id. Valid indexes run from 0 to 18, and
		/// a caller looping to Length reaches each field once.
		/// </summary>
		public int Length { get { return 19; } }
		public string this[int i] { get { return GetStringDataByIndex ( i ); } }
		
		/// <summary>
		/// Maps a zero-based column position to a field, in constructor order: 0 is tier, 3 to 6
		/// are the squad rarities, 15 is upgraded_chance and 18 is relic_rare. Any index outside 0
		/// to 18, negative ones included, matches no case and returns the empty string rather than
		/// throwing.
		/// </summary>
		public string GetStringDataByIndex( int index )
		{
			string value = string.Empty;
			switch (index) 
			{
			case 0:
				// int.ToString() uses the current culture. It can differ from the invariant format
				// used to parse, which mainly matters for negative signs.
				value = _tier.ToString ();
				break;
			case 1:
				value = _minSoul.ToString ();
				break;
			case 2:
				value = _maxSoul.ToString ();
				break;
			case 3:
				value = _squad_common.ToString ();
				break;
			case 4:
				value = _squad_uncommon.ToString ();
				break;
			case 5:
				value = _squad_rare.ToString ();
				break;
			case 6:
				value = _squad_epic.ToString ();
				break;
			case 7:
				value = _spell_common.ToString ();
				break;
			case 8:
				value = _spell_uncommon.ToString ();
				break;
			case 9:
				value = _spell_rare.ToString ();
				break;
			case 10:
				value = _spell_epic.ToString ();
				break;
			case 11:
				value = _utility_common.ToString ();
				break;
			case 12:
				value = _utility_uncommon.ToString ();
				break;
			case 13:
				value = _utility_rare.ToString ();
				break;
			case 14:
				value = _utility_epic.ToString ();
				break;
			case 15:
				value = _upgraded_chance.ToString ();
				break;
			case 16:
				value = _relic_common.ToString ();
				break;
			case 17:
				value = _relic_uncommon.ToString ();
				break;
			case 18:
				value = _relic_rare.ToString ();
				break;
			}
			return value;
		}

		/// <summary>
		/// Looks up a field by its column header, written without the leading underscore; for
		/// example "minSoul" returns _minSoul as text. The switch is case-sensitive and exact, so
		/// "MinSoul", "_minSoul" or an unknown header all give the empty string.
		/// </summary>
		public string GetStringData( string colID )
		{
			string value = string.Empty;
			switch (colID) 
			{
			case "tier":
				value = _tier.ToString ();
				break;
			case "minSoul":
				value = _minSoul.ToString ();
				break;
			case "maxSoul":
				value = _maxSoul.ToString ();
				break;
			case "squad_common":
				value = _squad_common.ToString ();
				break;
			case "squad_uncommon":
				value = _squad_uncommon.ToString ();
				break;
			case "squad_rare":
				value = _squad_rare.ToString ();
				break;
			case "squad_epic":
				value = _squad_epic.ToString ();
				break;
			case "spell_common":
				value = _spell_common.ToString ();
				break;
			case "spell_uncommon":
				value = _spell_uncommon.ToString ();
				break;
			case "spell_rare":
				value = _spell_rare.ToString ();
				break;
			case "spell_epic":
				value = _spell_epic.ToString ();
				break;
			case "utility_common":
				value = _utility_common.ToString ();
				break;
			case "utility_uncommon":
				value = _utility_uncommon.ToString ();
				break;
			case "utility_rare":
				value = _utility_rare.ToString ();
				break;
			case "utility_epic":
				value = _utility_epic.ToString ();
				break;
			case "upgraded_chance":
				value = _upgraded_chance.ToString ();
				break;
			case "relic_common":
				value = _relic_common.ToString ();
				break;
			case "relic_uncommon":
				value = _relic_uncommon.ToString ();
				break;
			case "relic_rare":
				value = _relic_rare.ToString ();
				break;
			}
			return value;
		}

		/// <summary>
		/// Builds one debug line of "{name : value} " pairs for all nineteen fields, in column
		/// order, so a row can be checked in the log at a glance.
		/// </summary>
		public override string ToString()
		{
			return string.Empty
			+ "{tier : " + _tier.ToString () + "} "
			+ "{minSoul : " + _minSoul.ToString () + "} "
			+ "{maxSoul : " + _maxSoul.ToString () + "} "
			+ "{squad_common : " + _squad_common.ToString () + "} "
			+ "{squad_uncommon : " + _squad_uncommon.ToString () + "} "
			+ "{squad_rare : " + _squad_rare.ToString () + "} "
			+ "{squad_epic : " + _squad_epic.ToString () + "} "
			+ "{spell_common : " + _spell_common.ToString () + "} "
			+ "{spell_uncommon : " + _spell_uncommon.ToString () + "} "
			+ "{spell_rare : " + _spell_rare.ToString () + "} "
			+ "{spell_epic : " + _spell_epic.ToString () + "} "
			+ "{utility_common : " + _utility_common.ToString () + "} "
			+ "{utility_uncommon : " + _utility_uncommon.ToString () + "} "
			+ "{utility_rare : " + _utility_rare.ToString () + "} "
			+ "{utility_epic : " + _utility_epic.ToString () + "} "
			+ "{upgraded_chance : " + _upgraded_chance.ToString () + "} "
			+ "{relic_common : " + _relic_common.ToString () + "} "
			+ "{relic_uncommon : " + _relic_uncommon.ToString () + "} "
			+ "{relic_rare : " + _relic_rare.ToString () + "} ";
		}

		/// <summary>
		/// Public fields, left as 0 when their cell failed to parse. Changing them after
		/// construction changes what every reader method returns.
		/// </summary>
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
		public int _relic_common;
		public int _relic_uncommon;
		public int _relic_rare;
	}
}
