/*
 * A buff effect that halts the unit's movement and pauses its current DOTween attack sequence for
 * the buff's duration, then resumes both when the buff ends.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "Stun", menuName = "Data/Buff/Effect/Stun")]
public class TG_SO_BE_Stun : TG_SO_BuffEffect
{
    public override void StartEffect(TG_Unit unit)
    {
        unit.StopMovement();

        if(unit.CurrentAttackSequence != null)
        {
            unit.CurrentAttackSequence.Pause();
        }
    }

    public override void UpdateEffect(TG_Unit unit)
    {
        // Stopping again on every tick keeps the unit halted even if something restarted its
        // movement or its sequence since the last tick.
        unit.StopMovement();

        if (unit.CurrentAttackSequence != null)
        {
            unit.CurrentAttackSequence.Pause();
        }
    }

    public override void EndEffect(TG_Unit unit)
    {
        unit.ContinueMovement();

        if (unit.CurrentAttackSequence != null)
        {
            unit.CurrentAttackSequence.Play();
        }
    }
}
