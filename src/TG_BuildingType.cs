/// <summary>
/// Kinds of building, with NONE as the zero default value.
/// </summary>
public enum TG_BuildingType
{
	NONE,
	PLAYER_BASE,
	ENEMY_BASE,
	VILLAGE
}
