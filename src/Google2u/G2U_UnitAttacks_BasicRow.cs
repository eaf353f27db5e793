/*
 * Holds one parsed row of attack data from a spreadsheet sheet. The constructor receives every
 * cell as a string, trims the text columns, and parses the numeric and boolean columns into typed
 * public fields using the invariant culture. A cell that fails to parse is reported through
 * Debug.LogError, and its field keeps its default value. The IGoogle2uRow members read the fields
 * back as strings, either by zero-based column position (0 to 27) or by column name, and ToString
 * joins all of them into one line for logging.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Google2u
{
	/// <summary>
	/// Representation of one row of Google Spreadsheets sheet data.
	/// </summary>
	[System.Serializable]
	public class G2U_UnitAttacks_BasicRow : IGoogle2uRow
	{
		/// <summary>
		/// These public fields are filled by the constructor and read back through the accessors
		/// below. Numeric fields keep 0 and boolean fields keep false when their cell fails to
		/// parse, while text fields hold the trimmed cell. Because the class is marked
		/// Serializable, Unity can serialize these public fields with the row.
		/// </summary>
		public string _attackType;
		public float _minDamage;
		public float _maxDamage;
		public float _criticalRate;
		public float _critDamageMultiplier;
		public int _hitsPerAttack;
		public float _hitDelay;
		public float _attackSpeed;
		public float _castTime;
		public float _attackAnimTime;
		public float _attackCooldown;
		public int _attackCountBeforeRest;
		public float _restTime;
		public float _attackRange;
		public string _attackMotion;
		public string _aoe;
		public float _aoeRange;
		public string _targetTo;
		public string _attackEffect_1;
		public string _attackEffect_2;
		public string _attackEffect_3;
		public float _knockbackPower;
		public float _speed;
		public float _deceleration;
		public float _projectileLifetime;
		public bool _isHoming;
		public bool _ignoreOtherThanTarget;
		public bool _isPiercing;
		/// <summary>
		/// The parameters after the first follow the same order as the fields and as the indices in
		/// GetStringDataByIndex. Each column is handled in its own brace block so that every parse
		/// can reuse the local name res. The blocks run top to bottom and none of them stops the
		/// others, so one bad cell only affects its own field.
		/// </summary>
		public G2U_UnitAttacks_BasicRow(string __ID,string __attackType,string __minDamage,string __maxDamage,string __criticalRate,string __critDamageMultiplier,string __hitsPerAttack,string __hitDelay,string __attackSpeed,string __castTime,string __attackAnimTime,string __attackCooldown,string __attackCountBeforeRest,string __restTime,string __attackRange,string __attackMotion,string __aoe,string __aoeRange,string __targetTo,string __attackEffect_1,string __attackEffect_2,string __attackEffect_3,string __knockbackPower,string __speed,string __deceleration,string __projectileLifetime,string __isHoming,string __ignoreOtherThanTarget,string __isPiercing)
		{
			{ 
				// Text columns are trimmed but not checked further, so an empty cell becomes an
				// empty string. A null argument would make Trim throw a NullReferenceException,
				// which aborts construction of the whole row.
				_attackType = __attackType.Trim();
			}	
			{
				float res;
				// NumberStyles.Any with the invariant format accepts surrounding spaces, a sign,
				// '.' as the decimal point, ',' as a group separator, and exponents. For example,
				// " 1,250.5 " parses to 1250.5 and "1e2" parses to 100. A cell written as "1,5"
				// reads as 15, not 1.5.
				if(float.TryParse(__minDamage, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_minDamage = res;
				}
				else
				{
					// On failure the field is never assigned, so it stays at 0 and the row is
					// still built. An empty or blank cell takes this path as well.
					Debug.LogError("Failed To Convert _minDamage string: " + __minDamage + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__maxDamage, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_maxDamage = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _maxDamage string: " + __maxDamage + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__criticalRate, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_criticalRate = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _criticalRate string: " + __criticalRate + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__critDamageMultiplier, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_critDamageMultiplier = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _critDamageMultiplier string: " + __critDamageMultiplier + " to float");
				}
			}
			{
				int res;
				// With NumberStyles.Any, an integer cell may contain a decimal point as long as
				// only zeros follow it. So "3.0" gives 3, while "2.5", or a value beyond the int
				// range, fails and leaves the field at 0.
				if(int.TryParse(__hitsPerAttack, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_hitsPerAttack = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _hitsPerAttack string: " + __hitsPerAttack + " to int");
				}
			}
			{
				float res;
				if(float.TryParse(__hitDelay, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_hitDelay = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _hitDelay string: " + __hitDelay + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__attackSpeed, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_attackSpeed = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _attackSpeed string: " + __attackSpeed + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__castTime, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_castTime = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _castTime string: " + __castTime + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__attackAnimTime, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_attackAnimTime = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _attackAnimTime string: " + __attackAnimTime + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__attackCooldown, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_attackCooldown = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _attackCooldown string: " + __attackCooldown + " to float");
				}
			}
			{
				int res;
				// This follows the same integer rules as _hitsPerAttack, so for example " 4 "
				// parses to 4 and "4.5" logs an error.
				if(int.TryParse(__attackCountBeforeRest, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_attackCountBeforeRest = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _attackCountBeforeRest string: " + __attackCountBeforeRest + " to int");
				}
			}
			{
				float res;
				if(float.TryParse(__restTime, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_restTime = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _restTime string: " + __restTime + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__attackRange, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_attackRange = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _attackRange string: " + __attackRange + " to float");
				}
			}
			{ 
				// Like the other text columns, this is kept exactly as typed apart from the trim;
				// letter case is not normalised.
				_attackMotion = __attackMotion.Trim();
			}	
			{ 
				_aoe = __aoe.Trim();
			}	
			{
				float res;
				if(float.TryParse(__aoeRange, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_aoeRange = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _aoeRange string: " + __aoeRange + " to float");
				}
			}
			{ 
				_targetTo = __targetTo.Trim();
			}	
			{ 
				// The three effect columns are copied separately and in order. An empty cell stays
				// an empty string rather than null, so the ToString calls on these fields in the
				// accessors below still work.
				_attackEffect_1 = __attackEffect_1.Trim();
			}	
			{ 
				_attackEffect_2 = __attackEffect_2.Trim();
			}	
			{ 
				_attackEffect_3 = __attackEffect_3.Trim();
			}	
			{
				float res;
				if(float.TryParse(__knockbackPower, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_knockbackPower = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _knockbackPower string: " + __knockbackPower + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__speed, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_speed = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _speed string: " + __speed + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__deceleration, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_deceleration = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _deceleration string: " + __deceleration + " to float");
				}
			}
			{
				float res;
				if(float.TryParse(__projectileLifetime, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out res))
				{
					_projectileLifetime = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _projectileLifetime string: " + __projectileLifetime + " to float");
				}
			}
			{
				bool res;
				// bool.TryParse ignores culture. It accepts "true" or "false" in any letter case,
				// with surrounding whitespace. Values such as "1", "0", "yes" or an empty cell
				// fail, log an error and leave the field false.
				if(bool.TryParse(__isHoming, out res))
				{
					_isHoming = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _isHoming string: " + __isHoming + " to bool");
				}
			}
			{
				bool res;
				if(bool.TryParse(__ignoreOtherThanTarget, out res))
				{
					_ignoreOtherThanTarget = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _ignoreOtherThanTarget string: " + __ignoreOtherThanTarget + " to bool");
				}
			}
			{
				bool res;
				if(bool.TryParse(__isPiercing, out res))
				{
					_isPiercing = res;
				}
				else
				{
					Debug.LogError("Failed To Convert _isPiercing string: " + __isPiercing + " to bool");
				}
			}
		}

		#region IGoogle2uRow interface implementation
		/// <summary>
		/// 28 matches the number of cases in GetStringDataByIndex (0 to 27) and the number of
		/// fields. Adding or removing a column means updating this constant, both switch statements
		/// and ToString together.
		/// </summary>
		public int Length
		{
			get
			{
				return 28;
			}
		}
		/// <summary>
		/// This is a read-only indexer that passes straight through to GetStringDataByIndex, so
		/// row[i] follows the same out-of-range behaviour.
		/// </summary>
		public string this[int i]
		{
			get
			{
				return GetStringDataByIndex(i);
			}
		}
		/// <summary>
		/// Maps a zero-based position to a field in declaration order, so index 0 is _attackType
		/// and index 27 is _isPiercing. Any index outside 0 to 27, including negative ones, falls
		/// through the switch and returns string.Empty instead of throwing.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string returnValue = string.Empty;
			switch(index)
			{
				case 0:
					returnValue = _attackType.ToString();
					break;
				case 1:
					// Numbers are formatted with the current culture, not the invariant culture
					// used when parsing. Under a culture that uses a comma as the decimal mark, a
					// minDamage of 1.5 is returned as "1,5".
					returnValue = _minDamage.ToString();
					break;
				case 2:
					returnValue = _maxDamage.ToString();
					break;
				case 3:
					returnValue = _criticalRate.ToString();
					break;
				case 4:
					returnValue = _critDamageMultiplier.ToString();
					break;
				case 5:
					// Integer fields come back without a decimal part, so a cell written "3.0" is
					// returned as "3".
					returnValue = _hitsPerAttack.ToString();
					break;
				case 6:
					returnValue = _hitDelay.ToString();
					break;
				case 7:
					returnValue = _attackSpeed.ToString();
					break;
				case 8:
					returnValue = _castTime.ToString();
					break;
				case 9:
					returnValue = _attackAnimTime.ToString();
					break;
				case 10:
					returnValue = _attackCooldown.ToString();
					break;
				case 11:
					returnValue = _attackCountBeforeRest.ToString();
					break;
				case 12:
					returnValue = _restTime.ToString();
					break;
				case 13:
					returnValue = _attackRange.ToString();
					break;
				case 14:
					returnValue = _attackMotion.ToString();
					break;
				case 15:
					returnValue = _aoe.ToString();
					break;
				case 16:
					returnValue = _aoeRange.ToString();
					break;
				case 17:
					returnValue = _targetTo.ToString();
					break;
				case 18:
					returnValue = _attackEffect_1.ToString();
					break;
				case 19:
					returnValue = _attackEffect_2.ToString();
					break;
				case 20:
					returnValue = _attackEffect_3.ToString();
					break;
				case 21:
					returnValue = _knockbackPower.ToString();
					break;
				case 22:
					returnValue = _speed.ToString();
					break;
				case 23:
					returnValue = _deceleration.ToString();
					break;
				case 24:
					returnValue = _projectileLifetime.ToString();
					break;
				case 25:
					// bool.ToString yields "True" or "False". bool.TryParse in the constructor
					// reads both of these back.
					returnValue = _isHoming.ToString();
					break;
				case 26:
					returnValue = _ignoreOtherThanTarget.ToString();
					break;
				case 27:
					returnValue = _isPiercing.ToString();
					break;
			}
			return returnValue;
		}
		/// <summary>
		/// Keys are the column names without the leading underscore and are matched
		/// case-sensitively. For example, "AttackType" or "_attackType" returns string.Empty. That
		/// means an empty result cannot tell an unknown name apart from a text column whose cell
		/// was empty.
		/// </summary>
		public string GetStringData(string colID)
		{
			string returnValue = string.Empty;
			switch(colID)
			{
				case "attackType":
					returnValue = _attackType.ToString();
					break;
				case "minDamage":
					returnValue = _minDamage.ToString();
					break;
				case "maxDamage":
					returnValue = _maxDamage.ToString();
					break;
				case "criticalRate":
					returnValue = _criticalRate.ToString();
					break;
				case "critDamageMultiplier":
					returnValue = _critDamageMultiplier.ToString();
					break;
				case "hitsPerAttack":
					returnValue = _hitsPerAttack.ToString();
					break;
				case "hitDelay":
					returnValue = _hitDelay.ToString();
					break;
				case "attackSpeed":
					returnValue = _attackSpeed.ToString();
					break;
				case "castTime":
					returnValue = _castTime.ToString();
					break;
				case "attackAnimTime":
					returnValue = _attackAnimTime.ToString();
					break;
				case "attackCooldown":
					returnValue = _attackCooldown.ToString();
					break;
				case "attackCountBeforeRest":
					returnValue = _attackCountBeforeRest.ToString();
					break;
				case "restTime":
					returnValue = _restTime.ToString();
					break;
				case "attackRange":
					returnValue = _attackRange.ToString();
					break;
				case "attackMotion":
					returnValue = _attackMotion.ToString();
					break;
				// The key "aoe" returns the text column, while the key "aoeRange" returns the
				// separate float column.
				case "aoe":
					returnValue = _aoe.ToString();
					break;
				case "aoeRange":
					returnValue = _aoeRange.ToString();
					break;
				case "targetTo":
					returnValue = _targetTo.ToString();
					break;
				case "attackEffect_1":
					returnValue = _attackEffect_1.ToString();
					break;
				case "attackEffect_2":
					returnValue = _attackEffect_2.ToString();
					break;
				case "attackEffect_3":
					returnValue = _attackEffect_3.ToString();
					break;
				case "knockbackPower":
					returnValue = _knockbackPower.ToString();
					break;
				case "speed":
					returnValue = _speed.ToString();
					break;
				case "deceleration":
					returnValue = _deceleration.ToString();
					break;
				case "projectileLifetime":
					returnValue = _projectileLifetime.ToString();
					break;
				case "isHoming":
					returnValue = _isHoming.ToString();
					break;
				case "ignoreOtherThanTarget":
					returnValue = _ignoreOtherThanTarget.ToString();
					break;
				case "isPiercing":
					returnValue = _isPiercing.ToString();
					break;
			}
			return returnValue;
		}
		#endregion
		
		#region object override
		/// <summary>
		/// Produces one "{name : value} " pair per field in index order, with a trailing space
		/// after the last pair. For example, a row with a minDamage of 5 and a maxDamage of 8
		/// contains "{minDamage : 5} {maxDamage : 8} ". Numbers here use the current culture, the
		/// same as in the accessors.
		/// </summary>
		public override string ToString()
		{
			return string.Empty 
				+ "{attackType : " + _attackType.ToString() + "} " 
				+ "{minDamage : " + _minDamage.ToString() + "} " 
				+ "{maxDamage : " + _maxDamage.ToString() + "} " 
				+ "{criticalRate : " + _criticalRate.ToString() + "} " 
				+ "{critDamageMultiplier : " + _critDamageMultiplier.ToString() + "} " 
				+ "{hitsPerAttack : " + _hitsPerAttack.ToString() + "} " 
				+ "{hitDelay : " + _hitDelay.ToString() + "} " 
				+ "{attackSpeed : " + _attackSpeed.ToString() + "} " 
				+ "{castTime : " + _castTime.ToString() + "} " 
				+ "{attackAnimTime : " + _attackAnimTime.ToString() + "} " 
				+ "{attackCooldown : " + _attackCooldown.ToString() + "} " 
				+ "{attackCountBeforeRest : " + _attackCountBeforeRest.ToString() + "} " 
				+ "{restTime : " + _restTime.ToString() + "} " 
				+ "{attackRange : " + _attackRange.ToString() + "} " 
				+ "{attackMotion : " + _attackMotion.ToString() + "} " 
				+ "{aoe : " + _aoe.ToString() + "} " 
				+ "{aoeRange : " + _aoeRange.ToString() + "} " 
				+ "{targetTo : " + _targetTo.ToString() + "} " 
				+ "{attackEffect_1 : " + _attackEffect_1.ToString() + "} " 
				+ "{attackEffect_2 : " + _attackEffect_2.ToString() + "} " 
				+ "{attackEffect_3 : " + _attackEffect_3.ToString() + "} " 
				+ "{knockbackPower : " + _knockbackPower.ToString() + "} " 
				+ "{speed : " + _speed.ToString() + "} " 
				+ "{deceleration : " + _deceleration.ToString() + "} " 
				+ "{projectileLifetime : " + _projectileLifetime.ToString() + "} " 
				+ "{isHoming : " + _isHoming.ToString() + "} " 
				+ "{ignoreOtherThanTarget : " + _ignoreOtherThanTarget.ToString() + "} " 
				+ "{isPiercing : " + _isPiercing.ToString() + "} " 
			;
		}
		#endregion
		
	}
}
