/*
 * Inspector asset for running the battle scene with forced values. Each group pairs a public
 * DebugMode toggle with the value fields used when that toggle is on. ShowIf hides a value field
 * while its toggle is off, but the hidden values stay stored in the asset. This class only holds
 * the settings and does nothing with them itself.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Switches to play the battle scene on its own with chosen values. Every debug mode is off by default.
/// </summary>
[CreateAssetMenu(fileName = "BattleSceneDebugger", menuName = "Debug/BattleSceneDebugger")]
public class TG_SO_BattleSceneDebugger : ScriptableObject
{
    /// <summary>
    /// A plain switch with no value field paired to it.
    /// </summary>
    [BoxGroup("Cheats")]
    public bool m_ActivateShortcutCheat = false;

    [BoxGroup("Map")]
    public bool m_MapData_DebugMode = false;
    [BoxGroup("Map"), ShowIf("m_MapData_DebugMode")]
    public TG_SO_MapData m_MapData_Value;

    [BoxGroup("Objectives")]
    public bool m_Objective_DebugMode = false;
    [BoxGroup("Objectives"), ShowIf("m_Objective_DebugMode")]
    public List<TG_SO_BattleObjective> m_ObjectiveList = new List<TG_SO_BattleObjective>();

    [BoxGroup("Player Base")]
    public bool m_PlayerBaseHealth_DebugMode = false;
    [BoxGroup("Player Base"), ShowIf("m_PlayerBaseHealth_DebugMode")]
    public int m_PlayerBaseHealth_Value = 100;

    [BoxGroup("Mana")]
    public bool m_ManaRegen_DebugMode = false;
    /// <summary>
    /// Both the generation rate and the amount per generation show only while m_ManaRegen_DebugMode
    /// is on.
    /// </summary>
    [BoxGroup("Mana"), ShowIf("m_ManaRegen_DebugMode")]
    public float m_ManaGenerationRate = 1f;
    [BoxGroup("Mana"), ShowIf("m_ManaRegen_DebugMode")]
    public int m_ManaPerGeneration = 1;

    [BoxGroup("Deck")]
    public bool m_PlayerDeck_DebugMode = false;
    [BoxGroup("Deck"), ShowIf("m_PlayerDeck_DebugMode")]
    public TG_SO_DeckData m_PlayerDeck_Value;
    /// <summary>
    /// Both shuffle fields show at all times: m_ShuffleDeck is visible only when m_ShuffleDebugMode
    /// is on, and it stays independent of the deck override above.
    /// </summary>
    [BoxGroup("Deck")]
    public bool m_ShuffleDebugMode = false;
    [BoxGroup("Deck"), ShowIf("m_ShuffleDebugMode")]
    public bool m_ShuffleDeck = true;

    [BoxGroup("Hand")]
    public bool m_CardHandSizeDebugMode = false;
    [BoxGroup("Hand"), ShowIf("m_CardHandSizeDebugMode")]
    public int m_CardHandSize = 5;
    [BoxGroup("Hand")]
    public bool m_Draw_DebugMode = false;
    [BoxGroup("Hand"), ShowIf("m_Draw_DebugMode")]
    public TG_SO_DrawBehavior m_DrawBehavior;

    [BoxGroup("Mulligan")]
    public bool m_Mulligan_DebugMode = false;
    [BoxGroup("Mulligan"), ShowIf("m_Mulligan_DebugMode")]
    public TG_SO_MulliganParameter m_MulliganParameter;

    /// <summary>
    /// This relic toggle sits in the Enemies group and has no value field of its own.
    /// </summary>
    [BoxGroup("Enemies")]
    public bool m_Relic_DebugMode = false;
    [BoxGroup("Enemies")]
    public bool m_EnemyArmy_DebugMode = false;
    [BoxGroup("Enemies"), ShowIf("m_EnemyArmy_DebugMode")]
    public TG_SO_EnemyArmyData m_EnemyArmy_Value;
    [BoxGroup("Enemies"), ShowIf("m_EnemyArmy_DebugMode")]
    public TG_SO_EnemySpawnPattern m_EnemySpawnPattern_Value;
}
