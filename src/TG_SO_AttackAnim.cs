/*
 * Base for attack animations that build a DOTween sequence and call the hit action during
 * playback.
 */
using System;

using UnityEngine;

using DG.Tweening;

public abstract class TG_SO_AttackAnim : ScriptableObject
{
    [SerializeField] private string m_AnimName;
    [SerializeField, TextArea] public string m_Description;

    public abstract Sequence GetHitSequence(TG_IAttacker attacker, Action onHitAction);
}
