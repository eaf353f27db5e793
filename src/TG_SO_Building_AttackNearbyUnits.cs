/*
 * Building behaviour subtype whose Start and Update are empty, so it adds no behaviour.
 */
using UnityEngine;

public class TG_SO_Building_AttackNearbyUnits : TG_SO_BuildingBehavior
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }


}
