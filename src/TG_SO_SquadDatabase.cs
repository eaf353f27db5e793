/*
 * Card database asset type for squads; it adds nothing to its base class.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_SquadDatabase", menuName = "Database/Squad Database")]
public class TG_SO_SquadDatabase : TG_SO_CardDatabase
{
    
}
