/*
 * Abstract base for relic effect assets, whose subclasses implement start, update and end hooks
 * that receive the relic controller.
 */
using UnityEngine;

public abstract class TG_SO_RelicEffect : ScriptableObject
{
    /// <summary>
    /// Defaults to true. Subclasses read ResetEffectOnEnd in OnEnd to decide whether to undo their
    /// change.
    /// </summary>
    [SerializeField] private bool m_ResetEffectOnEnd = true;

    public bool ResetEffectOnEnd { get => m_ResetEffectOnEnd; private set => m_ResetEffectOnEnd = value; }

    public abstract void OnStart(TG_RelicController relicController);
    public abstract void OnUpdate(TG_RelicController relicController);
    public abstract void OnEnd(TG_RelicController relicController);
}
