/*
 * Card database asset type for spells; it adds nothing to its base class.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "SpellDatabase", menuName = "Database/SpellDatabase")]
public class TG_SO_SpellDatabase : TG_SO_CardDatabase
{
   
}
