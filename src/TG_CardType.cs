/// <summary>
/// Card categories; COMMON is an alias of ALL, sharing value zero.
/// </summary>
public enum TG_CardType
{
    ALL,
    SQUAD,
    SPELL,
    UTILITY,
    COMMON = ALL
}
