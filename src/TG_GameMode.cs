/// <summary>
/// Lists three game modes: campaign, endless and tutorial.
/// </summary>
public enum TG_GameMode
{
    CAMPAIGN,
    ENDLESS,
    Tutorial
}
