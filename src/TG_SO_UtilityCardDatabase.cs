/*
 * Card database asset for utility cards; adds nothing to TG_SO_CardDatabase.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "UtilityCardDatabase", menuName = "Database/UtilityCardDatabase")]
public class TG_SO_UtilityCardDatabase : TG_SO_CardDatabase
{

}
