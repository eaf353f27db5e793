/*
 * A requirement asset that passes once a chosen commander has reached a target level. It reads the
 * commander's experience from the commander manager and turns it into a level, then builds a
 * localized text that names the commander and the level.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CommanderLevelRequirement", menuName = "GlobalDataRequirement/CommanderLevelRequirement")]
public class TG_SO_CommanderLevelRequirement : TG_SO_GlobalDataRequirement
{
    public TG_SO_CommanderManager commanderManager;
    public string commmanderID;
    public int targetCommanderLevel;

    public override bool CheckRequirement()
    {
        var currentExps = commanderManager.GetCommanderExps(commmanderID);

        // The check counts one above the level the manager returns, so a returned level of 2
        // passes a target of 3.
        if (commanderManager.GetCommanderLevel(currentExps) + 1 >= targetCommanderLevel)
        {
            return true;
        }

        return false;
    }

    public override string GetRequirementText()
    {
        string requirementText = TG_Localizer.GetGlobalDataRequirementTranslation("commander_level_requirement", "");

        string commanderName = commanderManager.GetCommanderName(commmanderID);

        return requirementText.Replace("[LEVEL]", targetCommanderLevel.ToString()).Replace("[COMMANDER]", commanderName);
    }
}
