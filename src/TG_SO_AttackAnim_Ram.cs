/*
 * Builds a one-shot ram attack as a DOTween sequence on the unit's body sprite: a small pull back,
 * a hold, a random sound, a quick lunge, the hit callback, then a tween back to the position
 * captured at build time. GetHitSequence only builds and returns the sequence for the caller to
 * play.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MyTools;
using UnityEngine;

/// <summary>
/// Ram動作(単発)
/// </summary>
[CreateAssetMenu(fileName = "AttackAnim_Ram", menuName = "Unit/AttackAnim/Ram")]
public class TG_SO_AttackAnim_Ram : TG_SO_AttackAnim
{
    [SerializeField]
    private float m_AnticipationTime = 0.1f;
    [SerializeField]
    private float m_AnticipationHoldTime = 0.2f;
    [SerializeField]
    private float m_SwingTime = 0.05f;
    [SerializeField]
    private float m_SwingHoldTime = 0.2f;
    [SerializeField]
    private float m_FollowThroughTime;
    [SerializeField]
    private float m_FollowThroughHoldTime;
    [SerializeField]
    private float m_ResetTime = 0.4f;

    [SerializeField]
    private List<AudioClip> m_SfxList = new List<AudioClip>();
    
    public override Sequence GetHitSequence(TG_IAttacker attacker, Action onHitAction)
    {
        // The attacker must be a TG_Unit; any other implementation throws an InvalidCastException
        // here.
        var unit = (TG_Unit) attacker;
        var seq = DOTween.Sequence();
        seq.stringId = "TG_SO_AttackAnim_Thrust";
        var initPos = unit.BodyRenderer.transform.localPosition;
        // Offsets are relative, so the body sits 0.05 forward of its start (-0.05 then +0.1) until
        // the reset.
        seq.Append(unit.BodyRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.05f, 0, 0), m_AnticipationTime).SetAutoKill());
        seq.AppendInterval(m_AnticipationHoldTime);
        seq.AppendCallback(() => PlaySfx());
        seq.Append(unit.BodyRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.1f, 0f, 0), m_SwingTime).SetAutoKill());
        seq.AppendCallback(() => onHitAction.Invoke());
        seq.AppendInterval(m_SwingHoldTime);
        seq.Append(unit.BodyRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0), m_FollowThroughTime).SetAutoKill());
        seq.AppendInterval(m_FollowThroughHoldTime);
        seq.Append(unit.BodyRenderer.transform.DOLocalMove(initPos, m_ResetTime).SetAutoKill());
        seq.SetAutoKill();
        return seq;
    }

    private void PlaySfx()
    {
        // The int overload excludes Count, so the index is 0..Count-1; the list needs at least one
        // clip.
        var rand = UnityEngine.Random.Range(0, m_SfxList.Count);
        TG_AudioManager.Instance.PlaySfx(m_SfxList[rand], true, true);
    }
}
