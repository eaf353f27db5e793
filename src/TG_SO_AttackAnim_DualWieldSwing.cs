/*
 * Builds a DOTween sequence for a melee swing on a unit's arm and head sprites, alternating which
 * arm swings on each call. In each phase, one tween is appended and the other tweens are joined to
 * run alongside it: anticipation, a swing that starts with a random sound, the hit callback,
 * follow-through, then a reset to the pose read when the sequence was built. The alternation flag
 * lives on the asset, so every unit that shares this asset advances the same toggle.
 */
using System;

using UnityEngine;

using DG.Tweening;

[CreateAssetMenu(fileName = "AttackAnim_DualWieldSwing", menuName = "Unit/AttackAnim/DualWieldSwing")] //Creation Menu
public class TG_SO_AttackAnim_DualWieldSwing : TG_SO_AttackAnim
{
    #region Variable_Flag
    //----------
    
    [SerializeField] private float m_AnticipationTime = 0.1f;
    /// <summary>
    /// With the default timings, the hit callback fires at 0.1 + 0.2 + 0.05 = 0.35 s, and the whole
    /// sequence lasts 0.35 + 0.2 + 0 + 0 + 0.4 = 0.95 s.
    /// </summary>
    [SerializeField] private float m_AnticipationHoldTime = 0.2f;
    [SerializeField] private float m_SwingTime = 0.05f;
    [SerializeField] private float m_SwingHoldTime = 0.2f;
    [SerializeField] private float m_FollowThroughTime = 0f;
    [SerializeField] private float m_FollowThroughHoldTime = 0.0f;
    [SerializeField] private float m_ResetTime = 0.4f;
    [SerializeField] private System.Collections.Generic.List<AudioClip> m_SfxList = new System.Collections.Generic.List<AudioClip>();

    /// <summary>
    /// Flipped on every build and held on the asset. It starts false, so the first call takes the
    /// branch that swings ArmR.
    /// </summary>
    private bool m_offHandSwing;
    //  Methods -----------------------------------------------------------

    /// <summary>
    /// Dual Wield Attack Animation
    /// </summary>
    public override Sequence GetHitSequence(TG_IAttacker attacker, Action onHitAction)
    {
        // The attacker must be a TG_Unit, because the arm and head renderers are read from it.
        TG_Unit unit = (TG_Unit)attacker;

        Sequence sequence = DOTween.Sequence();
        // Gives the sequence a string id that DOTween can use to find or kill it.
        sequence.stringId = "TG_SO_AttackAnim_DualWieldSwing";

        //Default Values
        Vector3 restRotationL = unit.ArmLRenderer.transform.localEulerAngles;
        // The rest pose is read now, before any tween runs, and the reset phase returns to it. The
        // right arm's position is not read because neither branch moves it.
        Vector3 restPositionL = unit.ArmLRenderer.transform.localPosition;

        Vector3 restRotationR = unit.ArmRRenderer.transform.localEulerAngles;

        Vector3 restRotationH = unit.HeadRenderer.transform.localEulerAngles;
        Vector3 restPositionH = unit.HeadRenderer.transform.localPosition;

        // Flipped before the branch is chosen, so consecutive calls alternate between the two
        // branches.
        m_offHandSwing = !m_offHandSwing;

        //Main-Hand/Right-Hand Swing
        if (!m_offHandSwing)
        {
            //Anticipation
            sequence.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, UnityEngine.Random.Range(120, 150)), m_AnticipationTime).SetAutoKill());
            // This branch, taken when the flag is false, winds up and swings ArmL. The integer
            // Random.Range above gives a wind-up angle of 120 to 149 degrees. Blendable tweens add
            // their offsets on top of each other, so the joined moves combine on the same
            // transforms instead of overriding one another.
            sequence.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.2f, 0.1f, 0f), m_AnticipationTime).SetAutoKill());
            sequence.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_AnticipationTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 10f), m_AnticipationTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.02f, 0f, 0f), m_AnticipationTime).SetAutoKill());
            // Holds every part at the wind-up pose before the swing.
            sequence.AppendInterval(m_AnticipationHoldTime).SetAutoKill();

            //Swing
            sequence.AppendCallback(() => { PlaySfx(); }).SetAutoKill();
            // The sound callback sits right before this tween, so the sound plays as the swing
            // starts. Turning back by 150 degrees after a wind-up of 120 to 149 leaves the arm 1
            // to 30 degrees past its rest angle.
            sequence.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -150f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.2f, -0.1f, 0f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -30f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -12f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.02f, -0.01f, 0f), m_SwingTime).SetAutoKill());

            // Appended after the joined swing tweens, so the hit lands when the swing finishes and
            // before the swing hold.
            sequence.AppendCallback(() => { onHitAction.Invoke(); }).SetAutoKill();
            sequence.AppendInterval(m_SwingHoldTime).SetAutoKill();

            //FollowThrough
            sequence.Append(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            // With zero offsets and the default zero durations, the follow-through adds no motion
            // or time.
            sequence.Join(unit.ArmLRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.AppendInterval(m_FollowThroughHoldTime).SetAutoKill();

            //Reset
            sequence.Append(unit.ArmLRenderer.transform.DOLocalRotate(restRotationL, m_ResetTime).SetAutoKill());
            // The reset uses absolute local targets rather than offsets, which undoes everything
            // the relative tweens added.
            sequence.Join(unit.ArmLRenderer.transform.DOLocalMove(restPositionL, m_ResetTime).SetAutoKill());

            sequence.Join(unit.ArmRRenderer.transform.DOLocalRotate(restRotationR, m_ResetTime).SetAutoKill());
            
            sequence.Join(unit.HeadRenderer.transform.DOLocalRotate(restRotationH, m_ResetTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOLocalMove(restPositionH, m_ResetTime).SetAutoKill());
        }
        //Off-Hand/Left-Hand Swing
        else
        {
            //Anticipation
            sequence.Append(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, UnityEngine.Random.Range(120, 150)), m_AnticipationTime).SetAutoKill());
            // In this mirror branch, ArmR winds up and swings, while ArmL only counter-rotates by
            // 30 degrees during the swing; the head moves as it does in the other branch.
            sequence.Join(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_AnticipationTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0, 0, 10f), m_AnticipationTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(-0.02f, 0f, 0f), m_AnticipationTime).SetAutoKill());
            sequence.AppendInterval(m_AnticipationHoldTime).SetAutoKill();

            //Swing
            sequence.AppendCallback(() => { PlaySfx(); }).SetAutoKill();
            sequence.Append(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -150f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.ArmLRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -30f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -12f), m_SwingTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0.02f, -0.01f, 0f), m_SwingTime).SetAutoKill());

            sequence.AppendCallback(() => { onHitAction.Invoke(); }).SetAutoKill();
            sequence.AppendInterval(m_SwingHoldTime).SetAutoKill();

            //FollowThrough
            sequence.Append(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.Join(unit.ArmRRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOBlendableLocalMoveBy(new Vector3(0f, 0f, 0f), m_FollowThroughTime).SetAutoKill());
            sequence.AppendInterval(m_FollowThroughHoldTime).SetAutoKill();

            //Reset
            sequence.Append(unit.ArmRRenderer.transform.DOLocalRotate(restRotationR, m_ResetTime).SetAutoKill());
            // ArmL was only rotated in this branch, so only its rotation is restored.
            sequence.Join(unit.ArmLRenderer.transform.DOLocalRotate(restRotationL, m_ResetTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOLocalRotate(restRotationH, m_ResetTime).SetAutoKill());
            sequence.Join(unit.HeadRenderer.transform.DOLocalMove(restPositionH, m_ResetTime).SetAutoKill());
        }

        // Kills the sequence once it completes, so a finished sequence is released rather than
        // played again.
        sequence.SetAutoKill(true);

        return sequence;
    }

    private void PlaySfx()
    {
        //Random sound from lists
        int r = UnityEngine.Random.Range(0, m_SfxList.Count);
        // The integer Random.Range excludes its upper bound, so the index falls between 0 and
        // Count - 1 and each clip is equally likely.
        MyTools_GenericSingleton<TG_AudioManager>.Instance.PlaySfx(m_SfxList[r], true, true);
    }

    //--------
    #endregion
}
