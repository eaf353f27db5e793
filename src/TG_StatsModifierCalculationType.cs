/// <summary>
/// The two ways a stats modifier can be combined with a stat.
/// </summary>
public enum TG_StatsModifierCalculationType
{
	INCREASE,
	MULTIPLY
}
