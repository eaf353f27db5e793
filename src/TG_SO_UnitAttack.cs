/*
 * Base for unit attacks; its own sequence is null, and the melee and ranged subclasses override
 * it.
 */
using DG.Tweening;

public class TG_SO_UnitAttack : TG_SO_Attack
{
    #region Methods
    public override Sequence PlayAttackSequence(TG_StateController stateController, TG_IDamageable target)
    {
        return null;
    }
    #endregion
}
