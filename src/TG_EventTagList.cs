using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using Sirenix.OdinInspector;

public static class TG_EventTagList
{
    public static readonly List<string> commandList = new List<string>
    {
        // GET commands
        "GET_Squad_Preset_X",
        "GET_Squad_Draft",
        "GET_Squad_Draft_Tier_X",
        "GET_Squad_Random_Tier_X ",
        "GET_Squad_Random",
        "GET_Squad_RandomShown",
        "GET_Squad_RandomShown_Tier_X",
        "UPGRADE_Squad_Random",
        "UPGRADE_Squad_Choose",
        "GET_Spell_Draft",
        "GET_Spell_Draft_Tier_X",
        "GET_Spell_Preset_X",
        "GET_Spell_Random",
        "GET_Spell_Random_Tier_X",
        "GET_Spell_RandomShown",
        "GET_Spell_RandomShown_Tier_X",
        "UPGRADE_Spell_Random",
        "UPGRADE_Spell_Choose",
        "GET_Utility_Draft",
        "GET_Utility_Draft_Tier_X",
        "GET_Utility_Preset_X",
        "GET_Utility_Random",
        "GET_Utility_Random_Tier_X",
        "GET_Utility_RandomShown",
        "GET_Utility_RandomShown_Tier_X",
        "UPGRADE_Utility_Random",
        "UPGRADE_Utility_Choose",
        "UPGRADE_Card_Random",
        "UPGRADE_Card_Choose",
        "GET_Souls_Flat_X",
        "GET_Souls_RandomFlat_X_Y",
        "GET_Souls_Ratio_X",
        "GET_Souls_RandomRatio_X_Y",
        "GET_Health_Flat_X",
        "GET_Health_RandomFlat_X_Y",
        "GET_Health_RatioCurrent_X",
        "GET_Health_RatioMax_X",
        "GET_Health_RandomRatioCurrent_X_Y",
        "GET_Health_RandomRatioMax_X_Y",
        "GET_MaxHealth_Flat_X",
        "GET_MaxHealth_RandomFlat_X_Y",
        "GET_MaxHealth_Ratio_X",
        "GET_MaxHealth_RandomRatio_X_Y",
        "GET_Relic_Preset_X",
        "GET_Relic_Random_Tier_X",
        "GET_Relic_Random",
        "GET_Relic_RandomShown",
        "GET_Relic_RandomShown_Tier_X"
    };

    public static readonly List<string> requirementList = new List<string>
    {
        // HAVE commands
        "HAVE_Souls_More_X",
        "HAVE_Souls_Less_X",
        "HAVE_SquadLevel_More_X",
        "HAVE_SquadMana_More_X",
        "HAVE_SquadMana_MoreOrEqual_X",
        "HAVE_SquadMana_Less_X",
        "HAVE_SquadMana_LessOrEqual_X",
        "HAVE_DamageSpell_More_X",
        "HAVE_Relic_Preset_X"
    };
}
