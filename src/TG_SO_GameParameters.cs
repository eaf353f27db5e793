/*
 * Tuning values grouped in the inspector, most of them as public fields read directly by other
 * code. Commander EXP is the one list with logic attached. Each entry is the cost of one level,
 * and its length sets the maximum commander level that TG_SO_CommanderManager uses for all its
 * level math. The silence sequence duration is kept private and exposed through a property.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The game's tuning constants.
/// </summary>
[CreateAssetMenu(fileName = "GameParameters", menuName = "Data/GameParameters", order = 0)]
public class TG_SO_GameParameters : ScriptableObject
{
    [BoxGroup("Save Data")]
    public int SAVE_DATA_SLOT = 3;

    [BoxGroup("Battle")]
    public int CARD_HAND_SIZE_MAX = 10;
    [BoxGroup("Battle")]
    public float BATTLE_SLOWMO_VALUE = 0.2f;
    [BoxGroup("Battle")]
    public float SIGNPOST_CONTROL_DELAY = 1f;
    [BoxGroup("Battle")]
    public TG_BuidingBehaviorType VILLAGE_BEHAVIOR_TYPE = TG_BuidingBehaviorType.DEFAULT;
    [BoxGroup("Battle"), SerializeField]
    private float m_SilenceSeqDuration = 1f;

    [BoxGroup("Shop")]
    public int SHOP_DISCARD_PRICE = 75;
    [BoxGroup("Shop")]
    public int SHOP_UPGRADED_CHANCE = 10;
    [BoxGroup("Shop")]
    public TG_MinMax SHOP_SQUAD_INVENTORY_AMOUNT = new TG_MinMax(3, 3);
    [BoxGroup("Shop")]
    public TG_MinMax SHOP_SPELL_INVENTORY_AMOUNT = new TG_MinMax(2, 2);
    [BoxGroup("Shop")]
    public TG_MinMax SHOP_UTILITY_INVENTORY_AMOUNT = new TG_MinMax(1, 1);
    [BoxGroup("Shop")]
    public TG_MinMax SHOP_RELIC_INVENTORY_AMOUNT = new TG_MinMax(2, 2);

    [BoxGroup("Inventory")]
    public int STARTING_MAX_INVENTORY_DECK = 20;
    [BoxGroup("Inventory")]
    public int STARTING_MAX_INVENTORY_RELIC = 10;
    [BoxGroup("Inventory")]
    public int STARTING_MAX_UPGRADE_CHOICES = 2;

    [BoxGroup("Drafting")]
    public int GENERAL_DRAFTING_REWARD_CHOICE_AMOUNT = 3;
    [BoxGroup("Drafting")]
    public int ELITE_RELIC_DRAFTING_REWARD_CHOICE_AMOUNT = 3;
    [BoxGroup("Drafting")]
    public int BOSS_RELIC_DRAFTING_REWARD_CHOICE_AMOUNT = 3;
    [BoxGroup("Drafting")]
    public float DRAFTING_SKIP_SOULREWARD_MULTIPLIER = 0.5f;

    [BoxGroup("Commander"), SerializeField, Tooltip("EXP needed to reach each level from the one before: entry 0 is level 1.")]
    private List<int> m_CommanderExpPerLevel = new List<int>() { 100, 200, 300, 400, 500 };

    public float SilenceSeqDuration { get => m_SilenceSeqDuration; set => m_SilenceSeqDuration = value; }
    public List<int> CommanderExpPerLevel { get => m_CommanderExpPerLevel; set => m_CommanderExpPerLevel = value; }

    /// <summary>
    /// Counts list entries, not EXP.
    /// </summary>
    public int GetMaxCommanderLevel()
    {
        return CommanderExpPerLevel.Count;
    }
}
