/*
 * Serializable record of the last map event: its type, the event IDs to follow a battle win or
 * loss, and whether it was done; Reset returns each field to its empty default.
 */
using System;
using UnityEngine;

[Serializable]
public class TG_EventPersistents
{
    public enum EVENTTYPE
    {
        NONE,
        SHOP,
        EVENT,
        NORMAL_BATTLE,
        ELITE_BATTLE,
        REST,
        BOSS_BATTLE,
        END_SECTOR_EVENT,
    }

    public EVENTTYPE lastEventType;
    public string battleWinEventID = "";
    public string battleLoseEventID = "";
    public bool haveDoneEvent = false;

    public void Reset()
    {
        haveDoneEvent = false;

        battleWinEventID = "";
        battleLoseEventID = "";

        lastEventType = EVENTTYPE.NONE;
    }
}
