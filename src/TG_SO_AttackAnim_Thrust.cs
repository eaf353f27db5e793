/*
 * Builds a DOTween sequence that animates a unit's left arm, right arm and head through a thrust.
 * The stages run in order: anticipation, hold, swing, hit callback, hold, follow-through, hold,
 * then a tween back to the pose captured at the start. Relative blendable tweens shape the motion.
 * Callbacks play a random sound before the swing and run the caller's hit action right after it.
 * Absolute tweens then restore the saved local pose, and the caller plays the returned sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "AttackAnim_Thrust", menuName = "Unit/AttackAnim/Thrust")]
public class TG_SO_AttackAnim_Thrust : TG_SO_AttackAnim
{
    /// <summary>
    /// Durations are in seconds; with the defaults the sequence lasts 0.1 + 0.2 + 0.05 + 0.2 + 0 +
    /// 0 + 0.4 = 0.95 seconds, since callbacks take no time.
    /// </summary>
    [SerializeField] private float m_AnticipationTime = 0.1f;
    [SerializeField] private float m_AnticipationHoldTime = 0.2f;

    [SerializeField] private float m_SwingTime = 0.05f;
    [SerializeField] private float m_SwingHoldTime = 0.2f;

    /// <summary>
    /// Left at zero, the follow-through and its hold add no time.
    /// </summary>
    [SerializeField] private float m_FollowThroughTime;
    [SerializeField] private float m_FollowThroughHoldTime;

    [SerializeField] private float m_ResetTime = 0.4f;

    /// <summary>
    /// One clip is picked at random per thrust; the list needs at least one clip, or indexing it
    /// throws.
    /// </summary>
    [SerializeField] private List<AudioClip> m_SfxList = new List<AudioClip>();

    public override Sequence GetHitSequence(TG_IAttacker attacker, Action onHitAction)
    {
        // The attacker must be a TG_Unit, or this cast throws.
        TG_Unit attackerUnit = (TG_Unit)attacker;
        Sequence mySequence = DOTween.Sequence();
        mySequence.stringId = nameof(TG_SO_AttackAnim_Thrust);

        // The base pose is captured before any tween is added, so the final reset returns to it
        // whatever the relative offsets sum to.
        Vector3 armLBaseRotation = attackerUnit.ArmLRenderer.transform.localEulerAngles;
        Vector3 armLBasePosition = attackerUnit.ArmLRenderer.transform.localPosition;
        Vector3 armRBasePosition = attackerUnit.ArmRRenderer.transform.localPosition;
        Vector3 headBaseRotation = attackerUnit.HeadRenderer.transform.localEulerAngles;
        Vector3 headBasePosition = attackerUnit.HeadRenderer.transform.localPosition;

        // Joined tweens run alongside the appended one; blendable tweens add their offset to the
        // transform, so they stack with other tweens on it.
        mySequence.Append(attackerUnit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -20f), m_AnticipationTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.05f, 0.05f, 0f), m_AnticipationTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmRRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.05f, 0.1f, 0f), m_AnticipationTime).SetAutoKill());

        mySequence.Join(attackerUnit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, -10), m_AnticipationTime).SetAutoKill());
        mySequence.Join(attackerUnit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.02f, 0f, 0f), m_AnticipationTime).SetAutoKill());

        mySequence.AppendInterval(m_AnticipationHoldTime);


        mySequence.AppendCallback(() =>
        {            
            PlaySfx();
        });

        // The swing undoes the anticipation rotation (-20 then +20 on the arm, -10 then +10 on the
        // head) and overshoots the positions, leaving both arms 0.03 forward and the head 0.02
        // back until the reset.
        mySequence.Append(attackerUnit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 20f), m_SwingTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(.08f, -0.05f, 0f), m_SwingTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmRRenderer.transform.DOBlendableLocalMoveBy(new Vector3(.08f, -0.1f, 0f), m_SwingTime).SetAutoKill());

        mySequence.Join(attackerUnit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 10), m_SwingTime).SetAutoKill());
        mySequence.Join(attackerUnit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.04f, 0f, 0f), m_SwingTime).SetAutoKill());


        //Run hitAction
        mySequence.AppendCallback(() =>
        {
            //Calculate and take damage
            onHitAction.Invoke();
        });

        // The hit action has already fired at the end of the swing, before this hold starts.
        mySequence.AppendInterval(m_SwingHoldTime);

        // Zero offsets move nothing; these tweens only fill m_FollowThroughTime.
        mySequence.Append(attackerUnit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmRRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());


        mySequence.Join(attackerUnit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 0), m_FollowThroughTime).SetAutoKill());
        mySequence.Join(attackerUnit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());

        mySequence.AppendInterval(m_FollowThroughHoldTime);

        mySequence.Append(attackerUnit.ArmLRenderer.transform.DOLocalRotate(armLBaseRotation, m_ResetTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmLRenderer.transform.DOLocalMove(armLBasePosition, m_ResetTime).SetAutoKill());
        mySequence.Join(attackerUnit.ArmRRenderer.transform.DOLocalMove(armRBasePosition, m_ResetTime).SetAutoKill());

        mySequence.Join(attackerUnit.HeadRenderer.transform.DOLocalRotate(headBaseRotation, m_ResetTime).SetAutoKill());
        mySequence.Join(attackerUnit.HeadRenderer.transform.DOLocalMove(headBasePosition, m_ResetTime).SetAutoKill());

        mySequence.SetAutoKill();
        return mySequence;
    }

    private void PlaySfx()
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Count-1.
        int randomIndex = UnityEngine.Random.Range(0, m_SfxList.Count);
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_SfxList[randomIndex], true, true);
    }
}
