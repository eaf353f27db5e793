/*
 * Builds a one-shot melee swing as a DOTween sequence over the unit's left arm, right arm and
 * head: a wind-up to a random angle, a hold, a sound, a fast swing, the hit callback, a
 * follow-through and a reset to transforms captured at build time. Each phase appends one tween
 * and joins the rest, so all parts move together. The sequence is returned unplayed for the caller
 * to run.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MyTools;
using UnityEngine;

/// <summary>
/// Attack動作(単発)
/// </summary>
[CreateAssetMenu(fileName = "AttackAnim_Swing", menuName = "Unit/AttackAnim/Swing")]
public class TG_SO_AttackAnim_Swing : TG_SO_AttackAnim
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
        var unit = (TG_Unit) attacker;
        var seq = DOTween.Sequence();
        seq.stringId = "TG_SO_AttackAnim_Swing";
        // These are captured before any tween plays, so the final reset returns to the pose held
        // when the sequence was built, not to a fixed rest pose.
        var initRotL = unit.ArmLRenderer.transform.localEulerAngles;
        var initPosL = unit.ArmLRenderer.transform.localPosition;
        var initRotR = unit.ArmRRenderer.transform.localEulerAngles;
        var initRotHead = unit.HeadRenderer.transform.localEulerAngles;
        var initPosHead = unit.HeadRenderer.transform.localPosition;
        
        // The int Random.Range excludes its upper bound, so the wind-up is 120 to 149 degrees. The
        // swing then subtracts 150, leaving the arm 1 to 30 degrees below its start before the
        // reset; for example, 130 - 150 = -20.
        seq.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, UnityEngine.Random.Range(120,150)), m_AnticipationTime).SetAutoKill());
        seq.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.2f, 0.1f, 0), m_AnticipationTime).SetAutoKill());
        seq.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 0 ), m_AnticipationTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 10 ), m_AnticipationTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.02f, 0,0 ), m_AnticipationTime).SetAutoKill());
        // AppendInterval and AppendCallback return the sequence itself, so these SetAutoKill calls
        // act on the whole sequence.
        seq.AppendInterval(m_AnticipationHoldTime).SetAutoKill();
        seq.AppendCallback(() => PlaySfx()).SetAutoKill();
        seq.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0,-150 ), m_SwingTime).SetAutoKill());
        seq.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.2f, -0.1f, 0), m_SwingTime).SetAutoKill());
        seq.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -30), m_SwingTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -12 ), m_SwingTime).SetAutoKill());
        // Head moves cancel in x (-0.02 + 0.02) and leave it 0.01 lower. Its rotation ends at -2
        // degrees (10 - 12).
        seq.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.02f, -0.01f, 0), m_SwingTime).SetAutoKill());
        // With default timings this fires at 0.35 s, right after the swing tweens finish.
        seq.AppendCallback(() => onHitAction.Invoke()).SetAutoKill(true);
        seq.AppendInterval(m_SwingHoldTime).SetAutoKill(true);
        // Zero offsets make this phase a pause of m_FollowThroughTime, which defaults to 0.
        seq.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 0), m_FollowThroughTime).SetAutoKill());
        seq.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0, 0, 0), m_FollowThroughTime).SetAutoKill());
        seq.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 0), m_FollowThroughTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 0), m_FollowThroughTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0, 0,0), m_FollowThroughTime).SetAutoKill());
        seq.AppendInterval(m_FollowThroughHoldTime).SetAutoKill(true);
        seq.Append(unit.ArmLRenderer.transform.DOLocalRotate(initRotL, m_ResetTime).SetAutoKill());
        seq.Join(unit.ArmLRenderer.transform.DOLocalMove(initPosL, m_ResetTime).SetAutoKill());
        seq.Join(unit.ArmRRenderer.transform.DOLocalRotate(initRotR, m_ResetTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOLocalRotate(initRotHead, m_ResetTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOLocalMove(initPosHead, m_ResetTime).SetAutoKill());
        seq.SetAutoKill(true);
        return seq;
    }

    private void PlaySfx()
    {
        // The int upper bound is exclusive, so the index is uniform over 0..Count-1; the list
        // needs at least one clip.
        var rand = UnityEngine.Random.Range(0, m_SfxList.Count);
        TG_AudioManager.Instance.PlaySfx(m_SfxList[rand], true, true);
    }
}
