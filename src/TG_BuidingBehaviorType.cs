/// <summary>
/// Building behaviour kinds; DEFAULT is the zero value of a field.
/// </summary>
public enum TG_BuidingBehaviorType
{
    DEFAULT,
    RECAPTURE,
    ENEMY_CANNOT_RECAPTURE
}
