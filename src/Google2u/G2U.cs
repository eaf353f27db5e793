/*
 * Holds typed spreadsheet rows for buildings and for a building's basic attack, one class per
 * sheet, both implementing IGoogle2uRow. Each constructor receives every column as raw text. It
 * trims the text columns and parses numeric and boolean columns culture-independently. When a
 * parse fails it logs a Unity error and leaves the field at its default of zero or false. After
 * construction, callers read the public fields directly, or read them back as text through Length,
 * the integer indexer, GetStringDataByIndex, GetStringData by column name, and ToString. Index
 * order and column names in these accessors follow the constructor's parameter order after the
 * leading id argument, so adding a column means updating the fields, the constructor, Length and
 * all three text accessors together.
 */
using System.Globalization;
using UnityEngine;

namespace Google2u {
	using System;

    /// <summary>
    /// Serializable lets Unity's serializer store the public fields below. One instance holds one
    /// building row of nine typed columns: one trimmed text, five ints, two floats and one boolean.
    /// </summary>
    [System.Serializable]
	/// <summary>
	/// Building row.
	/// </summary>
	public class G2U_BuildingRow : IGoogle2uRow{		
		/// <summary>
		/// Trimmed text of the name column, reached as index 0 or column name "name" in the
		/// accessors below.
		/// </summary>
		public string  _name;
		public int  _xSize;
		public int  _zSize;
		public int  _health;
		public float  _goldSpawnRate;
		public int  _goldPerSpawn;
		public int  _population;
		public float  _viewDistance;
		public bool  _canBeCaptured;

		/// <summary>
		/// Initializes a new instance of the <see cref="Google2u.G2U_BuildingRow"/> class.
		/// </summary>
		public G2U_BuildingRow(string __id , 
		string __name , 
		string __xSize , 
		string __zSize , 
		string __health , 
		string __goldSpawnRate , 
		string __goldPerSpawn , 
		string __population , 
		string __viewDistance , 
		string __canBeCaptured )
		{
			// Trim strips surrounding whitespace, so " Tower " is stored as "Tower"; a null
			// argument throws here, before any numeric column is parsed.
			_name = __name.Trim();
			// The local starts at 0 only to satisfy the out parameter; the field itself is
			// assigned only when TryParse succeeds.
			int parsedXSize = 0;
			// NumberStyles.Any with the invariant culture accepts group separators, a sign,
			// parentheses and a zero fraction: "1,000" gives 1000, "(4)" gives -4 and "3.0" gives
			// 3, while "3.5" or an empty cell fails.
			if (int.TryParse(__xSize, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedXSize)){
				_xSize = parsedXSize;
				}else{
					// A failure only logs an error and construction continues, so _xSize keeps the
					// default 0 that C# gives an unassigned int field instead of throwing.
					Debug.LogError("Failed To Convert _xSize string: " + __xSize + " to int");
					}
			int parsedZSize = 0;
			if (int.TryParse(__zSize, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedZSize)){
				_zSize = parsedZSize;
				}else{
					Debug.LogError("Failed To Convert _zSize string: " + __zSize + " to int");
					}
			int parsedHealth = 0;
			if (int.TryParse(__health, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedHealth)){
				_health = parsedHealth;
				}else{
					Debug.LogError("Failed To Convert _health string: " + __health + " to int");
					}
			// Float columns use the same culture-independent rules, so "0.25" parses to 0.25 even
			// where the locale writes decimals with a comma, and exponent text such as "1e3" gives
			// 1000.
			float parsedGoldSpawnRate = 0;
			if (float.TryParse(__goldSpawnRate, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedGoldSpawnRate)){
				_goldSpawnRate = parsedGoldSpawnRate;
				}else{
					Debug.LogError("Failed To Convert _goldSpawnRate string: " + __goldSpawnRate + " to float");
					}
			int parsedGoldPerSpawn = 0;
			if (int.TryParse(__goldPerSpawn, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedGoldPerSpawn)){
				_goldPerSpawn = parsedGoldPerSpawn;
				}else{
					Debug.LogError("Failed To Convert _goldPerSpawn string: " + __goldPerSpawn + " to int");
					}
			int parsedPopulation = 0;
			if (int.TryParse(__population, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedPopulation)){
				_population = parsedPopulation;
				}else{
					Debug.LogError("Failed To Convert _population string: " + __population + " to int");
					}
			float parsedViewDistance = 0;
			if (float.TryParse(__viewDistance, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedViewDistance)){
				_viewDistance = parsedViewDistance;
				}else{
					Debug.LogError("Failed To Convert _viewDistance string: " + __viewDistance + " to float");
					}
			// bool.TryParse takes no style or culture: it accepts only "true" or "false" in any
			// letter case, so cells such as "1", "yes" or empty log an error and leave the flag
			// false.
			bool parsedCanBeCaptured = false;
			if (bool.TryParse(__canBeCaptured, out parsedCanBeCaptured)){
				_canBeCaptured = parsedCanBeCaptured;
				}else{
					Debug.LogError("Failed To Convert _canBeCaptured string: " + __canBeCaptured + " to bool");
					}
		}
	
		/// <summary>
		/// Gets the number of fields.
		/// </summary>
		/// <value>The number of fields.</value>
		public int Length {
			// Fixed at the nine data fields, one more than the highest index GetStringDataByIndex
			// handles (0 to 8), so looping from 0 to Length - 1 visits each field once.
			get {
				return 9;
			}
		}
	
		/// <summary>
		/// Gets the string data by index.
		/// </summary>
		/// <param name="i">Index.</param>
		public string this [ int i ] {
			get {
				// Delegates to GetStringDataByIndex, so row[0] and GetStringDataByIndex(0) both
				// return the name text.
				return GetStringDataByIndex(i);
			}
		}
	
		/// <summary>
		/// Gets the string data by index.
		/// </summary>
		/// <returns>The string data by index.</returns>
		/// <param name="index">Index.</param>
		public string GetStringDataByIndex(int index)
		{
			// Stays empty for any index outside 0 to 8, negative ones included, because the switch
			// has no default case.
			string retVal = string.Empty;
			// Indices follow the constructor's parameter order after the id argument: 0 is name, 1
			// xSize, and so on up to 8 for canBeCaptured.
			switch (index)
			{
			case 0:
				retVal = _name.ToString();
				break;
			case 1:
				retVal = _xSize.ToString();
				break;
			case 2:
				retVal = _zSize.ToString();
				break;
			case 3:
				retVal = _health.ToString();
				break;
			case 4:
				// Numbers are formatted with the current culture, unlike the invariant parse in
				// the constructor, so a rate parsed from "1.5" prints as "1,5" under a culture
				// that uses a comma as its decimal separator.
				retVal = _goldSpawnRate.ToString();
				break;
			case 5:
				retVal = _goldPerSpawn.ToString();
				break;
			case 6:
				retVal = _population.ToString();
				break;
			case 7:
				retVal = _viewDistance.ToString();
				break;
			case 8:
				// bool.ToString gives "True" or "False" with a capital letter, which bool.TryParse
				// reads back.
				retVal = _canBeCaptured.ToString();
				break;
			}
			return retVal;
		}
	
		/// <summary>
		/// Gets the string data.
		/// </summary>
		/// <returns>The string data.</returns>
		/// <param name="colID">Column ID.</param>
		public string GetStringData(string colID)
		{
			// Unknown names, names in another letter case such as "Name", and null all match no
			// case and return this empty string.
			string retVal = string.Empty;
			// Column names are the field names without the leading underscore, compared exactly.
			switch (colID)
			{
			case "name":
				retVal = _name.ToString();
				break;
			case "xSize":
				retVal = _xSize.ToString();
				break;
			case "zSize":
				retVal = _zSize.ToString();
				break;
			case "health":
				retVal = _health.ToString();
				break;
			case "goldSpawnRate":
				retVal = _goldSpawnRate.ToString();
				break;
			case "goldPerSpawn":
				retVal = _goldPerSpawn.ToString();
				break;
			case "population":
				retVal = _population.ToString();
				break;
			case "viewDistance":
				retVal = _viewDistance.ToString();
				break;
			case "canBeCaptured":
				retVal = _canBeCaptured.ToString();
				break;
			}
			return retVal;
		}
	
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Google2u.G2U_BuildingRow"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Google2u.G2U_BuildingRow"/>.</returns>
		public override string ToString()
		{
			// Builds one line of "{column : value} " pairs in index order, for example "{name :
			// Tower} {xSize : 2} ...", with a trailing space after the last pair; numbers again
			// follow the current culture.
			string retVal = string.Empty 
				+ "{name : " + _name.ToString() +  "} " 
				+ "{xSize : " + _xSize.ToString() +  "} " 
				+ "{zSize : " + _zSize.ToString() +  "} " 
				+ "{health : " + _health.ToString() +  "} " 
				+ "{goldSpawnRate : " + _goldSpawnRate.ToString() +  "} " 
				+ "{goldPerSpawn : " + _goldPerSpawn.ToString() +  "} " 
				+ "{population : " + _population.ToString() +  "} " 
				+ "{viewDistance : " + _viewDistance.ToString() +  "} " 
				+ "{canBeCaptured : " + _canBeCaptured.ToString() +  "} " 
				;
			return retVal;
		}
	}

    /// <summary>
    /// Same row pattern as the building row, for a sheet of basic attack settings with 27 columns:
    /// 16 floats, 2 ints, 6 trimmed text and 3 booleans. Its first data column, index 0, is numeric
    /// rather than a name.
    /// </summary>
    [System.Serializable]
	/// <summary>
	/// Building attacks_ basic row.
	/// </summary>
	public class G2U_BuildingAttacks_BasicRow : IGoogle2uRow{		
		public float  _minDamage;
		public float  _maxDamage;
		public float  _criticalRate;
		public float  _critDamageMultiplier;
		public int  _hitsPerAttack;
		public float  _hitDelay;
		public float  _attackSpeed;
		public float  _castTime;
		public float  _animationTime;
		public float  _attackCooldown;
		public int  _attackCountBeforeRest;
		public float  _restTime;
		public float  _attackRange;
		/// <summary>
		/// The six text columns (attackMotion, aoe, targetTo and the three attackEffect slots) are
		/// kept exactly as trimmed, with no check against a list of values, so any text, including
		/// empty, is stored.
		/// </summary>
		public string  _attackMotion;
		public string  _aoe;
		public float  _aoeRange;
		public string  _targetTo;
		public string  _attackEffect_1;
		public string  _attackEffect_2;
		public string  _attackEffect_3;
		public float  _knockbackPower;
		public float  _speed;
		public float  _deceleration;
		public float  _projectileLifetime;
		public bool  _isHoming;
		public bool  _ignoreOtherThanTarget;
		public bool  _isPiercing;

		/// <summary>
		/// Initializes a new instance of the <see cref="Google2u.G2U_BuildingAttacks_BasicRow"/> class.
		/// </summary>
		public G2U_BuildingAttacks_BasicRow(string __ID , 
		string __minDamage , 
		string __maxDamage , 
		string __criticalRate , 
		string __critDamageMultiplier , 
		string __hitsPerAttack , 
		string __hitDelay , 
		string __attackSpeed , 
		string __castTime , 
		string __animationTime , 
		string __attackCooldown , 
		string __attackCountBeforeRest , 
		string __restTime , 
		string __attackRange , 
		string __attackMotion , 
		string __aoe , 
		string __aoeRange , 
		string __targetTo , 
		string __attackEffect_1 , 
		string __attackEffect_2 , 
		string __attackEffect_3 , 
		string __knockbackPower , 
		string __speed , 
		string __deceleration , 
		string __projectileLifetime , 
		string __isHoming , 
		string __ignoreOtherThanTarget , 
		string __isPiercing )
		{
			// Each column is parsed independently in parameter order: a bad minDamage logs an
			// error and leaves 0 but does not stop maxDamage or any later column from being read.
			float parsedMinDamage = 0;
			if (float.TryParse(__minDamage, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedMinDamage)){
				_minDamage = parsedMinDamage;
				}else{
					Debug.LogError("Failed To Convert _minDamage string: " + __minDamage + " to float");
					}
			float parsedMaxDamage = 0;
			if (float.TryParse(__maxDamage, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedMaxDamage)){
				_maxDamage = parsedMaxDamage;
				}else{
					Debug.LogError("Failed To Convert _maxDamage string: " + __maxDamage + " to float");
					}
			float parsedCriticalRate = 0;
			if (float.TryParse(__criticalRate, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedCriticalRate)){
				_criticalRate = parsedCriticalRate;
				}else{
					Debug.LogError("Failed To Convert _criticalRate string: " + __criticalRate + " to float");
					}
			float parsedCritDamageMultiplier = 0;
			if (float.TryParse(__critDamageMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedCritDamageMultiplier)){
				_critDamageMultiplier = parsedCritDamageMultiplier;
				}else{
					Debug.LogError("Failed To Convert _critDamageMultiplier string: " + __critDamageMultiplier + " to float");
					}
			// hitsPerAttack is an int column, so a cell written as "2.0" parses to 2 but "2.5"
			// fails and leaves 0.
			int parsedHitsPerAttack = 0;
			if (int.TryParse(__hitsPerAttack, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedHitsPerAttack)){
				_hitsPerAttack = parsedHitsPerAttack;
				}else{
					Debug.LogError("Failed To Convert _hitsPerAttack string: " + __hitsPerAttack + " to int");
					}
			float parsedHitDelay = 0;
			if (float.TryParse(__hitDelay, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedHitDelay)){
				_hitDelay = parsedHitDelay;
				}else{
					Debug.LogError("Failed To Convert _hitDelay string: " + __hitDelay + " to float");
					}
			float parsedAttackSpeed = 0;
			if (float.TryParse(__attackSpeed, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedAttackSpeed)){
				_attackSpeed = parsedAttackSpeed;
				}else{
					Debug.LogError("Failed To Convert _attackSpeed string: " + __attackSpeed + " to float");
					}
			float parsedCastTime = 0;
			if (float.TryParse(__castTime, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedCastTime)){
				_castTime = parsedCastTime;
				}else{
					Debug.LogError("Failed To Convert _castTime string: " + __castTime + " to float");
					}
			float parsedAnimationTime = 0;
			if (float.TryParse(__animationTime, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedAnimationTime)){
				_animationTime = parsedAnimationTime;
				}else{
					Debug.LogError("Failed To Convert _animationTime string: " + __animationTime + " to float");
					}
			float parsedAttackCooldown = 0;
			if (float.TryParse(__attackCooldown, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedAttackCooldown)){
				_attackCooldown = parsedAttackCooldown;
				}else{
					Debug.LogError("Failed To Convert _attackCooldown string: " + __attackCooldown + " to float");
					}
			int parsedAttackCountBeforeRest = 0;
			if (int.TryParse(__attackCountBeforeRest, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedAttackCountBeforeRest)){
				_attackCountBeforeRest = parsedAttackCountBeforeRest;
				}else{
					Debug.LogError("Failed To Convert _attackCountBeforeRest string: " + __attackCountBeforeRest + " to int");
					}
			float parsedRestTime = 0;
			if (float.TryParse(__restTime, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedRestTime)){
				_restTime = parsedRestTime;
				}else{
					Debug.LogError("Failed To Convert _restTime string: " + __restTime + " to float");
					}
			float parsedAttackRange = 0;
			if (float.TryParse(__attackRange, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedAttackRange)){
				_attackRange = parsedAttackRange;
				}else{
					Debug.LogError("Failed To Convert _attackRange string: " + __attackRange + " to float");
					}

			// The trims are interleaved with the parses to keep the parameter order that the
			// accessors' indices mirror: attackMotion and aoe are indices 13 and 14.
			_attackMotion = __attackMotion.Trim();
			_aoe = __aoe.Trim();
			float parsedAoeRange = 0;
			if (float.TryParse(__aoeRange, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedAoeRange)){
				_aoeRange = parsedAoeRange;
				}else{
					Debug.LogError("Failed To Convert _aoeRange string: " + __aoeRange + " to float");
					}

			// targetTo and the three effect slots are indices 16 to 19; aoeRange between them is
			// 15.
			_targetTo = __targetTo.Trim();
			_attackEffect_1 = __attackEffect_1.Trim();
			_attackEffect_2 = __attackEffect_2.Trim();
			_attackEffect_3 = __attackEffect_3.Trim();
			float parsedKnockbackPower = 0;
			if (float.TryParse(__knockbackPower, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedKnockbackPower)){
				_knockbackPower = parsedKnockbackPower;
				}else{
					Debug.LogError("Failed To Convert _knockbackPower string: " + __knockbackPower + " to float");
					}
			float parsedSpeed = 0;
			if (float.TryParse(__speed, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedSpeed)){
				_speed = parsedSpeed;
				}else{
					Debug.LogError("Failed To Convert _speed string: " + __speed + " to float");
					}
			float parsedDeceleration = 0;
			if (float.TryParse(__deceleration, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedDeceleration)){
				_deceleration = parsedDeceleration;
				}else{
					Debug.LogError("Failed To Convert _deceleration string: " + __deceleration + " to float");
					}
			float parsedProjectileLifetime = 0;
			if (float.TryParse(__projectileLifetime, NumberStyles.Any, CultureInfo.InvariantCulture, out parsedProjectileLifetime)){
				_projectileLifetime = parsedProjectileLifetime;
				}else{
					Debug.LogError("Failed To Convert _projectileLifetime string: " + __projectileLifetime + " to float");
					}
			// The three flag columns accept only true or false text in any letter case; anything
			// else logs an error and leaves the flag false.
			bool parsedIsHoming = false;
			if (bool.TryParse(__isHoming, out parsedIsHoming)){
				_isHoming = parsedIsHoming;
				}else{
					Debug.LogError("Failed To Convert _isHoming string: " + __isHoming + " to bool");
					}
			bool parsedIgnoreOtherThanTarget = false;
			if (bool.TryParse(__ignoreOtherThanTarget, out parsedIgnoreOtherThanTarget)){
				_ignoreOtherThanTarget = parsedIgnoreOtherThanTarget;
				}else{
					Debug.LogError("Failed To Convert _ignoreOtherThanTarget string: " + __ignoreOtherThanTarget + " to bool");
					}
			bool parsedIsPiercing = false;
			if (bool.TryParse(__isPiercing, out parsedIsPiercing)){
				_isPiercing = parsedIsPiercing;
				}else{
					Debug.LogError("Failed To Convert _isPiercing string: " + __isPiercing + " to bool");
					}
		}
	
		/// <summary>
		/// Gets the number of fields.
		/// </summary>
		/// <value>The number of fields.</value>
		public int Length {
			get {
				// Matches the 27 fields, indices 0 to 26.
				return 27;
			}
		}
	
		/// <summary>
		/// Gets the string data by index.
		/// </summary>
		/// <param name="i">Index.</param>
		public string this [ int i ] {
			get {
				// Same delegation as the building row: row[i] equals GetStringDataByIndex(i).
				return GetStringDataByIndex(i);
			}
		}
	
		/// <summary>
		/// Gets the string data by index.
		/// </summary>
		/// <returns>The string data by index.</returns>
		/// <param name="index">Index.</param>
		public string GetStringDataByIndex(int index)
		{
			// Any index outside 0 to 26 returns this empty string.
			string retVal = string.Empty;
			switch (index)
			{
			case 0:
				// Index 0 is minDamage because indices start at the first column after the __ID
				// argument.
				retVal = _minDamage.ToString();
				break;
			case 1:
				retVal = _maxDamage.ToString();
				break;
			case 2:
				retVal = _criticalRate.ToString();
				break;
			case 3:
				retVal = _critDamageMultiplier.ToString();
				break;
			case 4:
				retVal = _hitsPerAttack.ToString();
				break;
			case 5:
				retVal = _hitDelay.ToString();
				break;
			case 6:
				retVal = _attackSpeed.ToString();
				break;
			case 7:
				retVal = _castTime.ToString();
				break;
			case 8:
				retVal = _animationTime.ToString();
				break;
			case 9:
				retVal = _attackCooldown.ToString();
				break;
			case 10:
				retVal = _attackCountBeforeRest.ToString();
				break;
			case 11:
				retVal = _restTime.ToString();
				break;
			case 12:
				retVal = _attackRange.ToString();
				break;
			case 13:
				// From 13 to 19 the cases mix text and numeric fields in constructor order: 13 and
				// 14 text, 15 aoeRange, 16 to 19 text.
				retVal = _attackMotion.ToString();
				break;
			case 14:
				retVal = _aoe.ToString();
				break;
			case 15:
				retVal = _aoeRange.ToString();
				break;
			case 16:
				retVal = _targetTo.ToString();
				break;
			case 17:
				retVal = _attackEffect_1.ToString();
				break;
			case 18:
				retVal = _attackEffect_2.ToString();
				break;
			case 19:
				retVal = _attackEffect_3.ToString();
				break;
			case 20:
				retVal = _knockbackPower.ToString();
				break;
			case 21:
				retVal = _speed.ToString();
				break;
			case 22:
				retVal = _deceleration.ToString();
				break;
			case 23:
				retVal = _projectileLifetime.ToString();
				break;
			case 24:
				// Indices 24 to 26 are the three flags, printed as "True" or "False".
				retVal = _isHoming.ToString();
				break;
			case 25:
				retVal = _ignoreOtherThanTarget.ToString();
				break;
			case 26:
				retVal = _isPiercing.ToString();
				break;
			}
			return retVal;
		}
	
		/// <summary>
		/// Gets the string data.
		/// </summary>
		/// <returns>The string data.</returns>
		/// <param name="colID">Column ID.</param>
		public string GetStringData(string colID)
		{
			// Exact, case-sensitive match on the field name without its underscore; null or
			// unknown names return the empty string.
			string retVal = string.Empty;
			switch (colID)
			{
			case "minDamage":
				retVal = _minDamage.ToString();
				break;
			case "maxDamage":
				retVal = _maxDamage.ToString();
				break;
			case "criticalRate":
				retVal = _criticalRate.ToString();
				break;
			case "critDamageMultiplier":
				retVal = _critDamageMultiplier.ToString();
				break;
			case "hitsPerAttack":
				retVal = _hitsPerAttack.ToString();
				break;
			case "hitDelay":
				retVal = _hitDelay.ToString();
				break;
			case "attackSpeed":
				retVal = _attackSpeed.ToString();
				break;
			case "castTime":
				retVal = _castTime.ToString();
				break;
			case "animationTime":
				retVal = _animationTime.ToString();
				break;
			case "attackCooldown":
				retVal = _attackCooldown.ToString();
				break;
			case "attackCountBeforeRest":
				retVal = _attackCountBeforeRest.ToString();
				break;
			case "restTime":
				retVal = _restTime.ToString();
				break;
			case "attackRange":
				retVal = _attackRange.ToString();
				break;
			case "attackMotion":
				retVal = _attackMotion.ToString();
				break;
			case "aoe":
				retVal = _aoe.ToString();
				break;
			case "aoeRange":
				retVal = _aoeRange.ToString();
				break;
			case "targetTo":
				retVal = _targetTo.ToString();
				break;
			case "attackEffect_1":
				retVal = _attackEffect_1.ToString();
				break;
			case "attackEffect_2":
				retVal = _attackEffect_2.ToString();
				break;
			case "attackEffect_3":
				retVal = _attackEffect_3.ToString();
				break;
			case "knockbackPower":
				retVal = _knockbackPower.ToString();
				break;
			case "speed":
				retVal = _speed.ToString();
				break;
			case "deceleration":
				retVal = _deceleration.ToString();
				break;
			case "projectileLifetime":
				retVal = _projectileLifetime.ToString();
				break;
			case "isHoming":
				retVal = _isHoming.ToString();
				break;
			case "ignoreOtherThanTarget":
				retVal = _ignoreOtherThanTarget.ToString();
				break;
			case "isPiercing":
				retVal = _isPiercing.ToString();
				break;
			}
			return retVal;
		}
	
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Google2u.G2U_BuildingAttacks_BasicRow"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Google2u.G2U_BuildingAttacks_BasicRow"/>.</returns>
		public override string ToString()
		{
			// Joins all 27 pairs in index order into one line ending in a space; float values
			// follow the current culture, so under a comma-decimal culture 0.5 appears as "0,5".
			string retVal = string.Empty 
				+ "{minDamage : " + _minDamage.ToString() +  "} " 
				+ "{maxDamage : " + _maxDamage.ToString() +  "} " 
				+ "{criticalRate : " + _criticalRate.ToString() +  "} " 
				+ "{critDamageMultiplier : " + _critDamageMultiplier.ToString() +  "} " 
				+ "{hitsPerAttack : " + _hitsPerAttack.ToString() +  "} " 
				+ "{hitDelay : " + _hitDelay.ToString() +  "} " 
				+ "{attackSpeed : " + _attackSpeed.ToString() +  "} " 
				+ "{castTime : " + _castTime.ToString() +  "} " 
				+ "{animationTime : " + _animationTime.ToString() +  "} " 
				+ "{attackCooldown : " + _attackCooldown.ToString() +  "} " 
				+ "{attackCountBeforeRest : " + _attackCountBeforeRest.ToString() +  "} " 
				+ "{restTime : " + _restTime.ToString() +  "} " 
				+ "{attackRange : " + _attackRange.ToString() +  "} " 
				+ "{attackMotion : " + _attackMotion.ToString() +  "} " 
				+ "{aoe : " + _aoe.ToString() +  "} " 
				+ "{aoeRange : " + _aoeRange.ToString() +  "} " 
				+ "{targetTo : " + _targetTo.ToString() +  "} " 
				+ "{attackEffect_1 : " + _attackEffect_1.ToString() +  "} " 
				+ "{attackEffect_2 : " + _attackEffect_2.ToString() +  "} " 
				+ "{attackEffect_3 : " + _attackEffect_3.ToString() +  "} " 
				+ "{knockbackPower : " + _knockbackPower.ToString() +  "} " 
				+ "{speed : " + _speed.ToString() +  "} " 
				+ "{deceleration : " + _deceleration.ToString() +  "} " 
				+ "{projectileLifetime : " + _projectileLifetime.ToString() +  "} " 
				+ "{isHoming : " + _isHoming.ToString() +  "} " 
				+ "{ignoreOtherThanTarget : " + _ignoreOtherThanTarget.ToString() +  "} " 
				+ "{isPiercing : " + _isPiercing.ToString() +  "} " 
				;
			return retVal;
		}
	}
}
