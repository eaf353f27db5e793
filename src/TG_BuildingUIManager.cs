/*
 * Binds the generic world-object UI manager to buildings and their runtime set.
 */
using MyTools;
using Sirenix.OdinInspector;
using UnityEngine;

public class TG_BuildingUIManager : TG_WorldObjectUIManager<TG_Building, TG_SO_BuildingRuntimeSets>
{
}
