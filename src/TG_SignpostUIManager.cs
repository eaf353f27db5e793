/*
 * Specializes the generic world-object UI manager for signposts and their runtime set, with no
 * members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_SignpostUIManager : TG_WorldObjectUIManager<TG_Signpost, TG_SO_SignpostRuntimeSets>
{
}
