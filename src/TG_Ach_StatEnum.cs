/// <summary>Steam stats; ToString() is the Steam API name. NONE (0) is not a stat: TG_AchievementManager loops from 1.</summary>
public enum TG_Ach_StatEnum
{
    NONE,
    FINISH_SECTOR_NUM,
    BATTLE_FOR_SECONDS,
    COMMANDER_LEVEL_NUMBER7,
    COMMANDER_LEVEL_MIRABELLA,
    COMMANDER_LEVEL_LAUVIRA,
    HAUNT_VILLAGES,
    UNITS_IN_BATTLE,
    HAVE_CARDS_AMOUNT_INHAND,
    PLAY_CARDS_AMOUNT_IN_10S,
    REDRAW_WITH_CARDS_AMOUNT
}
