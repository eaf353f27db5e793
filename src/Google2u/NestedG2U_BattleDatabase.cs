namespace Google2u
{
	public sealed partial class G2U_BattleDatabase
	{
		private G2U_BattleDatabase() { }

		// Lazy, thread-safe holder of the one database instance (built on first use of Instance).
		private class NestedG2U_BattleDatabase
		{
			static NestedG2U_BattleDatabase() { }
			internal static readonly G2U_BattleDatabase instance = new G2U_BattleDatabase();
		}
	}
}
