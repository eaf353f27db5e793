/*
 * Turns one spreadsheet row of strings into typed spawn-chunk fields. The constructor trims the
 * two name columns, parses the duration, loop start index and squad count with the invariant
 * culture, and splits the weight column into a list of ints. A failed parse is logged through
 * Debug.LogError and leaves its field at the default 0, so a row is still built. The indexer,
 * GetStringDataByIndex and GetStringData read the six stored columns back as strings, by position
 * or by column name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace Google2u
{
	/// <summary>
	/// One spawn chunk of an enemy spawn pattern: how long it lasts, how many squads it spawns and their weights.
	/// </summary>
	[System.Serializable]
	public class G2U_EnemySpawnPatternRow : IGoogle2uRow
	{
		public G2U_EnemySpawnPatternRow( string __ID,
		                                string __patternID,
		                                string __patternName,
		                                string __chunkDuration,
		                                string __loopStartIndex,
		                                string __squadToSpawn,
		                                string __squadSpawnWeights  )
		{
			_patternID = __patternID.Trim();
			_patternName = __patternName.Trim();
			// NumberStyles.Any with the invariant culture takes a dot as the decimal point and a
			// comma as a group separator, so "2.5" gives 2.5 and "1,5" gives 15.
			float temp_chunkDuration = 0;
			if( float.TryParse( __chunkDuration, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_chunkDuration ) )
			{
				_chunkDuration = temp_chunkDuration;
			}
			else
			{
				Debug.LogError( "Failed To Convert _chunkDuration string: " + __chunkDuration + " to float" );
			}
			int temp_loopStartIndex = 0;
			if( int.TryParse( __loopStartIndex, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_loopStartIndex ) )
			{
				_loopStartIndex = temp_loopStartIndex;
			}
			else
			{
				Debug.LogError( "Failed To Convert _loopStartIndex string: " + __loopStartIndex + " to int" );
			}
			int temp_squadToSpawn = 0;
			if( int.TryParse( __squadToSpawn, NumberStyles.Any, CultureInfo.InvariantCulture, out temp_squadToSpawn ) )
			{
				_squadToSpawn = temp_squadToSpawn;
			}
			else
			{
				Debug.LogError( "Failed To Convert _squadToSpawn string: " + __squadToSpawn + " to int" );
			}
			// Entries are split on commas with empty ones dropped, then trimmed and parsed one by
			// one. An entry that fails is logged and skipped, so "3, x,,5" yields [3, 5] and the
			// list can be shorter than the column's entry count.
			_squadSpawnWeights = new List<int>();
			// split demiliter: ","
			string[] temp_squadSpawnWeights = __squadSpawnWeights.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries );
			for( int i = 0; i < temp_squadSpawnWeights.Length; i++ )
			{
				int weight = 0;
				if( int.TryParse( temp_squadSpawnWeights[ i ].Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out weight ) )
				{
					_squadSpawnWeights.Add( weight );
				}
				else
				{
					Debug.LogError( "Failed To Convert _squadSpawnWeights string: " + temp_squadSpawnWeights[ i ] + " to int" );
				}
			}
		}

		/// <summary>
		/// Matches the six cases, 0 to 5, that GetStringDataByIndex answers.
		/// </summary>
		public int Length { get { return 6; } }
		public string this[int i] { get { return GetStringDataByIndex ( i ); } }

		public string GetStringDataByIndex( int index )
		{
			string value = string.Empty;
			// An index outside 0 to 5 matches no case and returns the empty string.
			switch (index)
			{
			case 0:
				value = _patternID.ToString ();
				break;
			case 1:
				value = _patternName.ToString ();
				break;
			case 2:
				value = _chunkDuration.ToString ();
				break;
			case 3:
				value = _loopStartIndex.ToString ();
				break;
			case 4:
				value = _squadToSpawn.ToString ();
				break;
			case 5:
				value = _squadSpawnWeights.ToString ();
				break;
			}
			return value;
		}

		public string GetStringData( string colID )
		{
			string value = string.Empty;
			// An unknown column name also returns the empty string, and names are matched
			// case-sensitively.
			switch (colID)
			{
			case "patternID":
				value = _patternID.ToString ();
				break;
			case "patternName":
				value = _patternName.ToString ();
				break;
			case "chunkDuration":
				value = _chunkDuration.ToString ();
				break;
			case "loopStartIndex":
				value = _loopStartIndex.ToString ();
				break;
			case "squadToSpawn":
				value = _squadToSpawn.ToString ();
				break;
			case "squadSpawnWeights":
				value = _squadSpawnWeights.ToString ();
				break;
			}
			return value;
		}

		public override string ToString()
		{
			// The weights are joined with commas, so [3, 5] prints as {squadSpawnWeights : 3,5}.
			return string.Empty
			+ "{patternID : " + _patternID.ToString () + "} "
			+ "{patternName : " + _patternName.ToString () + "} "
			+ "{chunkDuration : " + _chunkDuration.ToString () + "} "
			+ "{loopStartIndex : " + _loopStartIndex.ToString () + "} "
			+ "{squadToSpawn : " + _squadToSpawn.ToString () + "} "
			+ "{squadSpawnWeights : " + string.Join(",", _squadSpawnWeights) + "} ";
		}

		public string _patternID;
		public string _patternName;
		public float _chunkDuration;
		public int _loopStartIndex;
		public int _squadToSpawn;
		public List<int> _squadSpawnWeights;
	}
}
