/// <summary>
/// Five value comparisons: equality, strictly less or more, and each of those two joined with
/// equality.
/// </summary>
public enum TG_ValueComparisonType
{
	EQUAL,
	EQUAL_LESS,
	EQUAL_MORE,
	LESS_THAN,
	MORE_THAN
}
