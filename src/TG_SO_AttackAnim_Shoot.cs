/*
 * Builds a one-shot shoot attack as a DOTween sequence that tilts the unit's left arm, snaps it
 * down and back while firing the hit callback, then returns the arm and head to transforms
 * captured at build time. The sequence is returned unplayed for the caller to run, and no sound is
 * played.
 */
using System;
using DG.Tweening;
using MyTools;
using UnityEngine;

/// <summary>
/// Attack動作(単発)
/// </summary>
[CreateAssetMenu(fileName = "AttackAnim_Shoot", menuName = "Unit/AttackAnim/Shoot")]
public class TG_SO_AttackAnim_Shoot : TG_SO_AttackAnim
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
    private float m_FollowThroughHoldTime;
    [SerializeField]
    private float m_ResetTime = 0.4f;
    
    public override Sequence GetHitSequence(TG_IAttacker attacker, Action onHitAction)
    {
        var unit = (TG_Unit) attacker;
        var seq = DOTween.Sequence();
        seq.stringId = "TG_SO_AttackAnim_Shoot";
        // These start values are read now, before any tween runs, so the reset restores the pose
        // the unit had when the sequence was built.
        var initRotL = unit.ArmLRenderer.transform.localEulerAngles;
        var initPosL = unit.ArmLRenderer.transform.localPosition;
        var initRotR = unit.ArmRRenderer.transform.localEulerAngles;
        var initRotHead = unit.HeadRenderer.transform.localEulerAngles;
        var initPosHead = unit.HeadRenderer.transform.localPosition;
        seq.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0,0,15), m_AnticipationTime).SetAutoKill());
        seq.AppendInterval(m_AnticipationHoldTime);
        // Rotating by zero keeps the 15° tilt, so only the joined move changes the arm during the
        // swing.
        seq.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0,0,0), m_SwingTime).SetAutoKill());
        seq.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.1f,-0.1f,0f), m_SwingTime).SetAutoKill());
        // With default timings the hit fires at 0.35 s (0.1 + 0.2 + 0.05), and the whole sequence
        // lasts 0.95 s.
        seq.AppendCallback(() => onHitAction.Invoke());
        seq.AppendInterval(m_SwingHoldTime);
        seq.AppendInterval(m_FollowThroughHoldTime);
        seq.Append(unit.ArmLRenderer.transform.DOLocalRotate(initRotL, m_ResetTime).SetAutoKill());
        seq.Join(unit.ArmLRenderer.transform.DOLocalMove(initPosL, m_ResetTime).SetAutoKill());
        seq.Join(unit.ArmRRenderer.transform.DOLocalRotate(initRotR, m_ResetTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOLocalRotate(initRotHead, m_ResetTime).SetAutoKill());
        seq.Join(unit.HeadRenderer.transform.DOLocalMove(initPosHead, m_ResetTime).SetAutoKill());
        seq.SetAutoKill();
        return seq;
    }
}
