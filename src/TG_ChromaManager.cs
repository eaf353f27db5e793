using UnityEngine;

/// <summary>
/// Keyboard / peripheral RGB lighting (Razer Chroma) following the game state. No lighting device here: the effect is only kept.
/// </summary>
public class TG_ChromaManager : MyTools_GenericSingleton<TG_ChromaManager>
{
    public enum ChromaEffect
    {
        NONE,
        NORMAL,
        UPGRADE,
        EVENT,
        RESTING,
        SHOP,
        DRAFTING,
        AIM_SPELL,
        SQUAD_CARD,
        SPELL_CARD,
        UTILITY_CARD,
    }

    [SerializeField] private ChromaEffect m_CurrentEffect = ChromaEffect.NONE;
    public ChromaEffect CurrentEffect { get => m_CurrentEffect; private set => m_CurrentEffect = value; }

    [SerializeField] private ChromaEffect m_LastPlayedEvent = ChromaEffect.NONE;
    public ChromaEffect LastPlayedEvent { get => m_LastPlayedEvent; private set => m_LastPlayedEvent = value; }

    public override void Awake()
    {
        singletonDestroyOnLoad = true;
        base.Awake();
    }

    public void NormalChroma()
    {
        SetEffect(ChromaEffect.NORMAL);
    }

    /// <summary>
    /// A lasting lighting state
    /// </summary>
    protected void SetEffect(ChromaEffect effect)
    {
        CurrentEffect = effect;
    }

    /// <summary>
    /// A one-shot flash played over the current state
    /// </summary>
    protected void PlayEvent(ChromaEffect effect)
    {
        LastPlayedEvent = effect;
    }
}
