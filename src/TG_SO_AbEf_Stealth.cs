/*
 * Ability effect that makes the caster untargetable and half transparent while active, then
 * restores targeting and full opacity when it ends.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Stealth", menuName = "Data/Ability/Effect/Stealth")]
public class TG_SO_AbEf_Stealth : TG_SO_AbilityEffect
{
    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit unit = (TG_Unit)abilityUser;
        unit.Targetable = false;
        unit.ChangeSpritesColor(new Color(1f, 1f, 1f, 0.5f), 0.2f);
        // Reset timer
        abilityController.LastTimeSinceAbilityInvoked = 0;
    }

    public override void OnUpdate(TG_IHaveAbilities abilityUser)
    {
        TG_Unit unit = (TG_Unit)abilityUser;
        // The flag is set again on every update, overriding anything that re-enables targeting,
        // unless the unit is both flagged dead and at 0 health or less.
        if (!unit.IsDead || unit.GetCurrentHealth() > 0)
        {
            unit.Targetable = false;
        }
    }

    public override void OnEnd(TG_IHaveAbilities abilityUser)
    {
        TG_Unit unit = (TG_Unit)abilityUser;
        // A dead unit is left untargetable, but its sprite colour is restored either way.
        if (!unit.IsDead)
        {
            unit.Targetable = true;
        }
        unit.ChangeSpritesColor(new Color(1f, 1f, 1f, 1f), 0.2f);
    }
}
