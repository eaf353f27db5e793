/// <summary>
/// The pause screens the game tracks; NONE means no pause.
/// </summary>
public enum TG_PauseStates
{
    NONE,
    PAUSED,
    SETTING,
    INVENTORY
}
