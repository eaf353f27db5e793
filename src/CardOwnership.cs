/// <summary>
/// Card ownership kinds, with two distinct values: ALL is 0 and COMM_SPECIFIC is 1.
/// </summary>
public enum CardOwnership
{
    ALL,
    COMM_SPECIFIC,
    /// <summary>
    /// This shares ALL's value 0, so the two compare equal and ToString gives one name for both.
    /// </summary>
    COMM_INDEPENDED = ALL
}
