/*
 * Asset listing land mine controllers, with only the generic runtime set behavior.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "TG_SO_LandMineRuntimeSets", menuName = "RuntimeSets/LandMine")]
public class TG_SO_LandMineRuntimeSets : TG_SO_RuntimeSets<TG_LandMineController>
{
    
}
