/*
 * Gives this partial class a static Instance accessor.
 */
namespace Google2u
{
    public sealed partial class G2U_BattleDatabase : IGoogle2uDB
    {
        /// <summary>
        /// Reads NestedG2U_BattleDatabase's static instance field on each access.
        /// </summary>
        public static G2U_BattleDatabase Instance { get { return NestedG2U_BattleDatabase.instance; } }
    }
}
