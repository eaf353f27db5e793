/// <summary>
/// Lists pool kinds; ALWAYS_AVAILABLE shares BASIC's value, so the two compare equal.
/// </summary>
public enum PoolTypes
{
    BASIC,
    UNLOCKABLE,
    CURSE,
    GENERATED,
    FILLER,
    ALWAYS_AVAILABLE = BASIC
}
