/*
 * Base ScriptableObject for building behaviours; its Start and Update bodies are empty.
 */
using UnityEngine;

public class TG_SO_BuildingBehavior : ScriptableObject
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }


}
