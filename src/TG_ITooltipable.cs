/// <summary>
/// Marks UI elements that show tooltips while hovered (perks, level-up reward icons).
/// </summary>
public interface TG_ITooltipable
{
}
