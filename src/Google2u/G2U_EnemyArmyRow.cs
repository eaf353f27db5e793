/*
 * Turns one spreadsheet row into a trimmed name and a list of squad entries split from a single
 * "|"-separated cell, and returns those two columns as text by position or by header name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Google2u
{
	[System.Serializable]
	public class G2U_EnemyArmyRow : IGoogle2uRow
	{
		public G2U_EnemyArmyRow( string __ID,
		                        string __name,
		                        string __squadList  )
		{
			_squadList = new List<string>();
			// Trim throws if the name is null, so the caller must pass a string, even an empty
			// one.
			_name = __name.Trim();
			// split demiliter: "|"
			string[] temp_squadList = __squadList.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries );
			for( int i = 0; i < temp_squadList.Length; i++ )
			{
				_squadList.Add( temp_squadList[ i ].Trim());
			}
		}
		
		public int Length { get { return 2; } }
		public string this[int i] { get { return GetStringDataByIndex ( i ); } }
		
		public string GetStringDataByIndex( int index )
		{
			string value = string.Empty;
			switch (index) 
			{
			case 0:
				value = _name.ToString ();
				break;
			case 1:
				// List<string> does not override ToString, so this returns the type name, not the
				// squad entries.
				value = _squadList.ToString ();
				break;
			}
			return value;
		}

		public string GetStringData( string colID )
		{
			string value = string.Empty;
			switch (colID) 
			{
			case "name":
				value = _name.ToString ();
				break;
			case "squadList":
				value = _squadList.ToString ();
				break;
			}
			return value;
		}

		public override string ToString()
		{
			return string.Empty
			+ "{name : " + _name.ToString () + "} "
			+ "{squadList : " + _squadList.ToString () + "} ";
		}

		public string _name;
		public List<string> _squadList;
	}
}
