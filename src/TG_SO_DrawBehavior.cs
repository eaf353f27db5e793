/*
 * Abstract asset type whose DrawCard implementations act on a TG_PlayerBaseManager.
 */
using UnityEngine;

public abstract class TG_SO_DrawBehavior : ScriptableObject
{
    public abstract void DrawCard(TG_PlayerBaseManager manager);
}
