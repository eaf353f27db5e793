/*
 * Death handling for units. Dead stops the unit at the moment of death. Decaying is then called
 * with elapsed time until the decay timer runs out, and at that point it removes the unit from its
 * sets and UI and deactivates it.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[CreateAssetMenu(fileName = "UnitDeadCommon", menuName = "Unit/Dead/Common")]
public class TG_SO_UnitDead : TG_SO_Dead
{
    public override void Dead(TG_IDamageable damageable)
    {
        TG_Unit unit = (TG_Unit)damageable;
        unit.DecayingTimeCounter = m_DecayingTime;
        unit.Targetable = false;
        unit.RemoveAllBuffs();
        if (unit.CurrentAttackSequence != null && unit.CurrentAttackSequence.IsPlaying())
        {
            // The running attack sequence is completed and dropped so it does not keep playing on
            // a dead unit.
            unit.CurrentAttackSequence.Complete();
            unit.CurrentAttackSequence = null;
        }

        unit.UpdateDeadCounter();
        unit.IgnoreCollisionsAndDisableRigidbody();
        unit.PlayDeadSequence();
    }

    public override void Decaying(TG_IDamageable damageable, float elapsedTime)
    {
        TG_Unit unit = (TG_Unit)damageable;
        // The counter must fall below zero: with a decay time of 2 and 0.5-second steps it goes 2,
        // 1.5, 1, 0.5, 0, -0.5, and cleanup happens on the next call.
        if (unit.DecayingTimeCounter < 0)
        {
            unit.RemoveAllAbilities();
            unit.UnitRuntimeSets.Remove(unit);

            if (unit.IsConverted)
            {
                unit.ConvertedSets.Remove(unit);
            }

            unit.RemoveUI();

            unit.gameObject.SetActive(false);
        }
        else
        {
            unit.DecayingTimeCounter -= elapsedTime;
        }
    }

    
}
