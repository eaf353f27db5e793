namespace Google2u
{
	public sealed partial class G2U_EnemySpawnPattern
	{
		// Lazy, thread-safe holder of the one database instance (built on first use of Instance).
		private class NestedG2U_EnemySpawnPattern
		{
			static NestedG2U_EnemySpawnPattern() { }
			internal static readonly G2U_EnemySpawnPattern instance = new G2U_EnemySpawnPattern();
		}
	}
}
