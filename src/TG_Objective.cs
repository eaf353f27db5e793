/*
 * Maps objective id strings to the OBJECTIVE enum. The type is marked obsolete in favour of
 * TG_SO_Objective.
 */
using UnityEngine;

[System.Obsolete("Use TG_SO_Objective instead")]
public static class TG_Objective
{
    public enum OBJECTIVE
    {
        DESTROY_CASTLE,
        KILL_VIP,
        SURVIVE,
    }

    public static OBJECTIVE GetObjectiveByID(string id)
    {
        if (id == "DESTROY_CASTLE")
        {
            return OBJECTIVE.DESTROY_CASTLE;
        }
        else if (id == "KILL_VIP")
        {
            return OBJECTIVE.KILL_VIP;
        }
        else if (id == "SURVIVE")
        {
            return OBJECTIVE.SURVIVE;
        }
        // Any id without an exact match, including null, falls back to DESTROY_CASTLE.
        return OBJECTIVE.DESTROY_CASTLE;
    }
}
