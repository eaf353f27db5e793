/// <summary>
/// Chroma lighting states of the world map.
/// </summary>
public class TG_ChromaManagerWorldMap : TG_ChromaManager
{
    /// <summary>
    /// Each world-map method below replaces the lasting CurrentEffect through SetEffect; none
    /// touches LastPlayedEvent, so the last recorded one-shot flash stays as it was.
    /// </summary>
    public void UpgradeChroma()
    {
        SetEffect(ChromaEffect.UPGRADE);
    }

    public void EventChroma()
    {
        SetEffect(ChromaEffect.EVENT);
    }

    public void RestingChroma()
    {
        SetEffect(ChromaEffect.RESTING);
    }

    public void ShopChroma()
    {
        SetEffect(ChromaEffect.SHOP);
    }

    public void DraftingChroma()
    {
        SetEffect(ChromaEffect.DRAFTING);
    }
}
