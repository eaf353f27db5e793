// Imported with `using static` by TG_PlayerBaseManager; nothing of it is used.
public static class TG_PerkSpecialEntry
{
}
