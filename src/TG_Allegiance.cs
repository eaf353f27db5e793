/// <summary>
/// Side an object belongs to; NONE is the zero default.
/// </summary>
public enum TG_Allegiance
{
	NONE,
	PLAYER,
	ENEMY,
	NEUTRAL
}
