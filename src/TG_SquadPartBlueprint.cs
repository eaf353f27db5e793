// Imported with `using static` by the inventory detail panels; nothing of it is used.
public static class TG_SquadPartBlueprint
{
}
