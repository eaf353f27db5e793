/// <summary>
/// Chroma lighting of the battle: spell aiming state and flashes when cards are played.
/// </summary>
public class TG_ChromaManagerInGame : TG_ChromaManager
{
    public void AimSpellChroma()
    {
        SetEffect(ChromaEffect.AIM_SPELL);
    }

    public void PlaySquadCardEvent()
    {
        PlayEvent(ChromaEffect.SQUAD_CARD);
    }

    public void PlaySpellCardEvent()
    {
        PlayEvent(ChromaEffect.SPELL_CARD);
    }

    public void PlayUtilityCardEvent()
    {
        PlayEvent(ChromaEffect.UTILITY_CARD);
    }
}
