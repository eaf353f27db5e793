/*
 * Runtime state of one relic in battle. A caller is expected to call UpdateRelic every frame.
 * UpdateRelic asks the relic data whether its requirements hold, starts the effects once, counts
 * active time, fires periodic updates, and ends everything when the requirements fail or the
 * duration runs out. The card, death and village counters are filled in from outside through
 * RegisterCardsPlayed and the counter properties. They are zeroed each time the effect starts, so
 * the data's requirement checks see counts gathered since the last activation. Animation and tick
 * callbacks let other objects follow activation, deactivation and update progress.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TG_RelicController
{
    [SerializeField, ReadOnly]
    private TG_SO_RelicData m_RelicData;

    [SerializeField, ReadOnly]
    private bool m_IsRelicEffectInvoked;
    [SerializeField, ReadOnly]
    private float m_LastTimeSinceRelicInvoked;
    [SerializeField, ReadOnly]
    private float m_RelicActiveTime;

    [ShowInInspector, ReadOnly]
    private float m_RelicUpdateTick;
    [ShowInInspector, ReadOnly]
    private int m_RelicUpdateCounter;

    [SerializeField, ReadOnly] private int m_SquadCardsPlayed;
    [SerializeField, ReadOnly] private int m_SpellCardsPlayed;
    [SerializeField, ReadOnly] private int m_UtilityCardsPlayed;
    [SerializeField, ReadOnly] private int m_PlayerUnit_DeadCounter;
    [SerializeField, ReadOnly] private int m_EnemyUnit_DeadCounter;
    [SerializeField, ReadOnly] private int m_CapturedVillages;

    /// <summary>
    /// This list is not serialized. The AffectedCards getter below swaps a null list for a new
    /// empty one, so callers never receive null.
    /// </summary>
    [NonSerialized] private List<TG_BattleCard> m_AffectedCards = new List<TG_BattleCard>();
    [NonSerialized] private GameObject m_RelicUI;

    public System.Action RelicActivationAnim;
    public System.Action RelicDeactivationAnim;

    public System.Action<float, float> UpdateTickAct;

    /// <summary>
    /// data must not be null, because the first update tick is read from it right away.
    /// </summary>
    public TG_RelicController(TG_SO_RelicData data)
    {
        this.RelicData = data;

        this.IsRelicEffectInvoked = false;
        this.LastTimeSinceRelicInvoked = 0;
        this.RelicActiveTime = 0;

        this.RelicUpdateTick = this.RelicData.UpdateTick;
        this.RelicUpdateCounter = 0;
    }

    public TG_SO_RelicData RelicData { get => m_RelicData; private set => m_RelicData = value; }
    public bool IsRelicEffectInvoked { get => m_IsRelicEffectInvoked; private set => m_IsRelicEffectInvoked = value; }
    public float LastTimeSinceRelicInvoked { get => m_LastTimeSinceRelicInvoked; set => m_LastTimeSinceRelicInvoked = value; }
    public float RelicActiveTime { get => m_RelicActiveTime; set => m_RelicActiveTime = value; }
    public float RelicUpdateTick { get => m_RelicUpdateTick; set => m_RelicUpdateTick = value; }
    public int RelicUpdateCounter { get => m_RelicUpdateCounter; set => m_RelicUpdateCounter = value; }
    public int PlayerUnit_DeadCounter { get => m_PlayerUnit_DeadCounter; set => m_PlayerUnit_DeadCounter = value; }
    public int EnemyUnit_DeadCounter { get => m_EnemyUnit_DeadCounter; set => m_EnemyUnit_DeadCounter = value; }
    public int CapturedVillages { get => m_CapturedVillages; set => m_CapturedVillages = value; }
    public List<TG_BattleCard> AffectedCards { get => m_AffectedCards ??= new List<TG_BattleCard>(); set => m_AffectedCards = value; }
    /// <summary>The object showing this relic in battle; effects spawn their visuals from its position.
    /// Until one is set, the player's base manager stands for it.</summary>
    public GameObject RelicUI
    {
        get
        {
            if (m_RelicUI == null && MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance != null)
                return MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.gameObject;
            return m_RelicUI;
        }
        set => m_RelicUI = value;
    }

    public void UpdateRelic()
    {
        if (this.RelicData.IsRequirementsMeets(this))
        {
            if (!IsRelicEffectInvoked)
            {
                this.RelicData.StartRelicEffects(this);
                IsRelicEffectInvoked = true;
                this.RelicActivationAnim?.Invoke();

                // Timers restart on every activation, so the update tick counts from a full
                // interval and the active time counts from zero.
                this.LastTimeSinceRelicInvoked = 0;
                this.RelicActiveTime = 0;
                this.RelicUpdateTick = this.RelicData.UpdateTick;

                // "every N" conditions count again from zero once they fired
                ResetCounters();
            }
            else
            {
                this.RelicActiveTime += Time.deltaTime;

                // An ActiveTime of zero or less means the effect has no time limit. With
                // ActiveTime 5, the effect ends on the frame the accumulated time reaches 5. If
                // the requirements still hold on the next call, it starts again from the top.
                if (RelicData.ActiveTime > 0 && this.RelicActiveTime >= RelicData.ActiveTime)
                {
                    this.DeactivateRelic();
                    return;
                }

                if (RelicData.UpdateEffects)
                {
                    // Worked example: UpdateTick 2 and deltaTime 0.5. The tick reaches 0 on the
                    // fourth frame, the counter becomes 1, the tick refills to 2, the update
                    // effects run and the activation animation plays again.
                    RelicUpdateTick -= Time.deltaTime;

                    if (RelicUpdateTick <= 0)
                    {
                        this.RelicUpdateCounter += 1;
                        this.RelicUpdateTick = this.RelicData.UpdateTick;
                        this.RelicData.UpdateRelicEffects(this);
                        this.RelicActivationAnim?.Invoke();
                    }

                    // Sends the time left and the full interval every frame, so a listener can
                    // show progress toward the next update.
                    this.UpdateTickAct?.Invoke(this.RelicUpdateTick, this.RelicData.UpdateTick);
                }
            }
        }
        else
        {
            // Time spent with the requirements unmet keeps adding up here until the next
            // activation resets it. DeactivateRelic does nothing if the effect is not running.
            this.LastTimeSinceRelicInvoked += Time.deltaTime;
            this.DeactivateRelic();
        }
    }

    public void DeactivateRelic()
    {
        if (IsRelicEffectInvoked)
        {
            this.RelicData.EndRelicEffects(this);
            // EndRelicEffects runs once for the start and once more for each counted update. With
            // RelicUpdateCounter 3, it runs four times.
            for (int i = 0; i < this.RelicUpdateCounter; i++)
            {
                this.RelicData.EndRelicEffects(this);
            }
            this.RelicUpdateCounter = 0;
            this.RelicActiveTime = 0;

            this.IsRelicEffectInvoked = false;
            this.RelicDeactivationAnim?.Invoke();
        }
    }

    public void RegisterCardsPlayed(TG_CardType cardType)
    {
        // Card types other than these three are not counted.
        switch (cardType)
        {
            case TG_CardType.SQUAD: m_SquadCardsPlayed++; break;
            case TG_CardType.SPELL: m_SpellCardsPlayed++; break;
            case TG_CardType.UTILITY: m_UtilityCardsPlayed++; break;
        }
    }

    public int GetCardsPlayed(TG_CardType cardType)
    {
        switch (cardType)
        {
            // ALL is the sum of the three counters. Any other type returns -99.
            case TG_CardType.ALL: return m_SquadCardsPlayed + m_SpellCardsPlayed + m_UtilityCardsPlayed;
            case TG_CardType.SQUAD: return m_SquadCardsPlayed;
            case TG_CardType.SPELL: return m_SpellCardsPlayed;
            case TG_CardType.UTILITY: return m_UtilityCardsPlayed;
            default: return -99;
        }
    }

    private void ResetCounters()
    {
        m_SquadCardsPlayed = 0;
        m_SpellCardsPlayed = 0;
        m_UtilityCardsPlayed = 0;
        PlayerUnit_DeadCounter = 0;
        EnemyUnit_DeadCounter = 0;
        CapturedVillages = 0;
    }
}
