/*
 * Inspector-only debug asset holding world map cheat toggles, a seed override and sector
 * overrides, with each value field enabled by its own flag.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "WorldMapDebugger", menuName = "Debug/WorldMapDebugger", order = 1)]
public class TG_SO_WorldMapDebugger : ScriptableObject
{
    public bool activateShortcutCheat;

    /// <summary>
    /// Shown in the inspector as a text box of 4 to 8 lines.
    /// </summary>
    [TextArea(4, 8)]
    public string Cheats = "1 = Show Debug Panel\n2 = Give Mock Battle Rewards\n3 = Instantly Win Boss fight in this sector\n4 = Instant Lose" +
                        "5 = Enable all node";

    [Space(5f)]
    public bool isDebugSeed;
    [EnableIf("isDebugSeed")]
    public bool randomizeSeedEachPlay;
    /// <summary>
    /// This field can be edited only while isDebugSeed is on and randomizeSeedEachPlay is off.
    /// </summary>
    [EnableIf("isDebugSeed")]
    [DisableIf("randomizeSeedEachPlay")]
    public int randomSeed;

    [Space(5f)]
    public bool isDebugSectorNum;
    [EnableIf("isDebugSectorNum")]
    public int sectorNum;

    [Space(5f)]
    public bool isDebugSectorDataIndex;
    [EnableIf("isDebugSectorDataIndex")]
    public int sectorDataIndex;
}
