using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Sirenix.OdinInspector;

public static class TG_RequirementList
{
    public static readonly List<string> commandList = new List<string>
    {

        "Have_Souls_More_X",
        "Have_Souls_Less_X",
        "Have_SquadLevel_More_X",
        "Have_SquadMana_More_X",
        "Have_SquadMana_MoreOrEqual_X",
        "Have_SquadMana_Less_X",
        "Have_SquadMana_LessOrEqual_X",
        "Have_DamageSpell_More_X",
        "Have_SquadMana_Less_X",
        "Have_Relic_Preset_X",
        "Have_Relic_Tier_X"
    };
}
