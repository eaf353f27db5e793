/*
 * Ability effect that runs a DOTween sequence on the caster: stop movement, wait 0.6, spawn a
 * summoned squad between the caster and its current target, wait 0.6 more, then resume movement.
 */
using UnityEngine;
using DG.Tweening;

[CreateAssetMenu(fileName = "SpawnSquad", menuName = "Data/Ability/Effect/SpawnSquad")]
public class TG_SO_AbEf_SpawnSquad : TG_SO_AbilityEffect
{
    [SerializeField]
    private TG_SO_SquadData m_SquadData;
    [SerializeField]
    private bool m_IsPlayerSquad;
    [SerializeField]
    private float m_SpawnDistance;

    public TG_SO_SquadData SquadData { get => m_SquadData; set => m_SquadData = value; }
    public bool IsPlayerSquad { get => m_IsPlayerSquad; set => m_IsPlayerSquad = value; }

    public override void OnStart(TG_IHaveAbilities abilityUser, TG_AbilityController abilityController)
    {
        // Mark ability invoked
        abilityController.IsAbilityInvoked = true;
        // Act
        TG_Unit unit = (TG_Unit)abilityUser;
        Sequence spawnSquadSeq = DOTween.Sequence();
        // The id includes the unit's name, so the sequence can be found or killed through DOTween
        // by that id.
        spawnSquadSeq.SetId("spawn squad AE : " + unit.name);
        // Pause
        spawnSquadSeq.AppendCallback(() => 
        {
            unit.StopMovement();
        });
        // Small delay before spawning
        spawnSquadSeq.AppendInterval(0.6f);
        // Spawn squad
        spawnSquadSeq.AppendCallback(() => 
        {
            // With no target the sequence is aborted. Kill does not run OnComplete by default, so
            // movement is resumed here by hand.
            if (unit.GetCurrentTarget() == null)
            {
                unit.ContinueMovement();
                spawnSquadSeq.Kill();
                return;
            }
            // Get spawning position
            Vector3 spawnDir = unit.GetCurrentTarget().GetPosition() - unit.GetPosition();
            spawnDir.Normalize();
            // Example: a caster at (0,0,0), a target at (4,0,3) and m_SpawnDistance 2 give
            // direction (0.8,0,0.6) and squad position (1.6,0,1.2).
            Vector3 squadPos = unit.GetPosition() + (spawnDir * m_SpawnDistance);
            // Spawn
            TG_SquadManager.Instance.SpawnSummonedSquad_Free(SquadData, squadPos, IsPlayerSquad);
        });
        // Small delay after spawning
        spawnSquadSeq.AppendInterval(0.6f);
        // Resume movement
        spawnSquadSeq.OnComplete(() => 
        {
            unit.ContinueMovement();
        });
        spawnSquadSeq.SetAutoKill(true);
        // Play returns at once, so the timer below is reset at cast time, about 1.2 before the
        // sequence ends.
        spawnSquadSeq.Play();
        // Reset timer
        abilityController.LastTimeSinceAbilityInvoked = 0;
    }

    public override void OnUpdate(TG_IHaveAbilities abilityUser)
    {
        // NO UPDATE
    }

    public override void OnEnd(TG_IHaveAbilities abilityUser)
    {
        // NO END STEPS
    }

    public TG_SO_SquadData GetSquadData()
    {
        return SquadData;
    }
}
