/*
 * Specializes the generic world-object UI manager for TG_Unit and TG_SO_UnitRuntimeSets, adding no
 * members of its own.
 */
using UnityEngine;

public class TG_UnitUIManager : TG_WorldObjectUIManager<TG_Unit, TG_SO_UnitRuntimeSets>
{
}
