/*
 * Holds one row of unit data. Its constructor takes every column as text, trims the text columns,
 * and parses the numeric ones with the invariant culture. A value that fails to parse is logged as
 * an error and leaves its field at the type's default of zero, so the row is still built. Callers
 * then read the same thirteen columns back as strings, either by position (the indexer and
 * GetStringDataByIndex) or by column name (GetStringData). An unknown position or name gives an
 * empty string rather than an error.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using System.Globalization;
using Sirenix.OdinInspector;


namespace Google2u
{
//Generated! - Do not change!
 [Serializable]
 public class G2U_UnitRow:IGoogle2uRow
 {
	//columnHeaders 
	public Int32 _tier;
	public String _name;
	public String _archetype;
	public String _faction;
	public Int32 _level;
	public String _unitSize;
	public Single _populationCost;
	public Int32 _bounty;
	public Int32 _health;
	public Single _armor;
	public Single _viewDistance;
	public Single _moveSpeed;
	public String _ability;
	
	/// <summary>
	/// Arguments arrive in column order. The text columns must be non-null, because Trim is called
	/// on each of them directly. A numeric column that fails to parse does not stop construction;
	/// only that field stays 0.
	/// </summary>
	public G2U_UnitRow(string __ID, string __tier, string __name, string __archetype, string __faction, string __level, string __unitSize, string __populationCost, string __bounty, string __health, string __armor, string __viewDistance, string __moveSpeed, string __ability )
	{
		Int32 temp_tier;
		// NumberStyles.Any with the invariant format accepts surrounding spaces and ',' as a
		// thousands separator. So " 7 " gives 7 and "1,200" gives 1200, while "1.5" fails for an
		// integer, logs the error, and leaves _tier at 0.
		if (Int32.TryParse(__tier, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_tier))
		{
			this._tier = temp_tier;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _tier string: " + __tier + " to int");
		}
		
		this._name = __name.Trim();
		
		this._archetype = __archetype.Trim();
		
		this._faction = __faction.Trim();
		
		Int32 temp_level;
		if (Int32.TryParse(__level, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_level))
		{
			this._level = temp_level;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _level string: " + __level + " to int");
		}
		
		this._unitSize = __unitSize.Trim();
		
		Single temp_populationCost;
		// Because the invariant culture fixes the decimal point to '.', "2.5" parses as 2.5 on any
		// machine, whatever its local number settings.
		if (Single.TryParse(__populationCost, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_populationCost))
		{
			this._populationCost = temp_populationCost;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _populationCost string: " + __populationCost + " to float");
		}
		
		Int32 temp_bounty;
		if (Int32.TryParse(__bounty, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_bounty))
		{
			this._bounty = temp_bounty;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _bounty string: " + __bounty + " to int");
		}
		
		Int32 temp_health;
		if (Int32.TryParse(__health, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_health))
		{
			this._health = temp_health;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _health string: " + __health + " to int");
		}
		
		Single temp_armor;
		if (Single.TryParse(__armor, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_armor))
		{
			this._armor = temp_armor;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _armor string: " + __armor + " to float");
		}
		
		Single temp_viewDistance;
		if (Single.TryParse(__viewDistance, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_viewDistance))
		{
			this._viewDistance = temp_viewDistance;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _viewDistance string: " + __viewDistance + " to float");
		}
		
		Single temp_moveSpeed;
		if (Single.TryParse(__moveSpeed, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat, out temp_moveSpeed))
		{
			this._moveSpeed = temp_moveSpeed;
		}
		else{
			UnityEngine.Debug.LogError("Failed To Convert _moveSpeed string: " + __moveSpeed + " to float");
		}
		
		this._ability = __ability.Trim();
		
	}	
	
	/// <summary>
	/// The 13 here matches the data indices 0 to 12 handled in GetStringDataByIndex. If a column is
	/// added or removed, both places must change together.
	/// </summary>
	public int Length
	{
		get
		{
		  return 13;
		}
	}
	/// <summary>
	/// This is a read-only positional accessor; it uses the same index-to-column mapping and the
	/// same empty-string fallback as GetStringDataByIndex.
	/// </summary>
	public string this[int i]
	{
		get
		{

			return GetStringDataByIndex(i);
			
		}
	}
	
	/// <summary>
	/// Indices follow the constructor's column order, starting with tier at 0. Anything outside 0
	/// to 12 falls through the switch and returns the empty initial value. Numbers are formatted
	/// with plain ToString, which uses the current culture, whereas parsing used the invariant one.
	/// </summary>
	public string GetStringDataByIndex(int index)
	{
		string tempData = string.Empty;
		
		switch (index)
		{
			case 0:

				tempData = this._tier.ToString();
				break;
			case 1:

				tempData = this._name.ToString();
				break;
			case 2:

				tempData = this._archetype.ToString();
				break;
			case 3:

				tempData = this._faction.ToString();
				break;
			case 4:

				tempData = this._level.ToString();
				break;
			case 5:

				tempData = this._unitSize.ToString();
				break;
			case 6:

				tempData = this._populationCost.ToString();
				break;
			case 7:

				tempData = this._bounty.ToString();
				break;
			case 8:

				tempData = this._health.ToString();
				break;
			case 9:

				tempData = this._armor.ToString();
				break;
			case 10:

				tempData = this._viewDistance.ToString();
				break;
			case 11:

				tempData = this._moveSpeed.ToString();
				break;
			case 12:

				tempData = this._ability.ToString();
				break;
		}
		return tempData;
	}
	
	/// <summary>
	/// Names must match exactly, including case, so "Tier" returns an empty string. That empty
	/// result looks the same as a text column whose trimmed value is empty.
	/// </summary>
	public string GetStringData(string colID)
	{
		string tempData = string.Empty;
		
		switch (colID)
		{
			case "tier":

				tempData = this._tier.ToString();
				break;
			case "name":

				tempData = this._name.ToString();
				break;
			case "archetype":

				tempData = this._archetype.ToString();
				break;
			case "faction":

				tempData = this._faction.ToString();
				break;
			case "level":

				tempData = this._level.ToString();
				break;
			case "unitSize":

				tempData = this._unitSize.ToString();
				break;
			case "populationCost":

				tempData = this._populationCost.ToString();
				break;
			case "bounty":

				tempData = this._bounty.ToString();
				break;
			case "health":

				tempData = this._health.ToString();
				break;
			case "armor":

				tempData = this._armor.ToString();
				break;
			case "viewDistance":

				tempData = this._viewDistance.ToString();
				break;
			case "moveSpeed":

				tempData = this._moveSpeed.ToString();
				break;
			case "ability":

				tempData = this._ability.ToString();
				break;
		}
		return tempData;
	}
	/// <summary>
	/// Builds debug text listing all thirteen columns as "{column : value} " pairs, for example
	/// "{tier : 1} {name : X} ...". The result ends with a trailing space.
	/// </summary>
	public override string ToString ()
	{
		string result = string.Empty;

		result = "" 
						+ "{tier : " + this._tier.ToString() + "} "

						+ "{name : " + this._name.ToString() + "} "

						+ "{archetype : " + this._archetype.ToString() + "} "

						+ "{faction : " + this._faction.ToString() + "} "

						+ "{level : " + this._level.ToString() + "} "

						+ "{unitSize : " + this._unitSize.ToString() + "} "

						+ "{populationCost : " + this._populationCost.ToString() + "} "

						+ "{bounty : " + this._bounty.ToString() + "} "

						+ "{health : " + this._health.ToString() + "} "

						+ "{armor : " + this._armor.ToString() + "} "

						+ "{viewDistance : " + this._viewDistance.ToString() + "} "

						+ "{moveSpeed : " + this._moveSpeed.ToString() + "} "

						+ "{ability : " + this._ability.ToString() + "} ";
		return result;	
	}
	
}
}//Close namespace
