/*
 * Asset holding run state: the battle and event persistents, the chosen commander, the scene name
 * and the arcade maps, plus references to game parameters and the player and enemy global stats
 * mods. The debug flag only makes the run fields editable in the inspector. ResetPersistents
 * recreates or resets the two persistents objects and drops the commander; GetCardHandSize derives
 * the hand size from the commander and both stats mods.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TG_SO_Persistents", menuName = "Persistents/General", order = 0)]
public class TG_SO_Persistents : ScriptableObject
{
    [SerializeField]
    private TG_SO_GameParameters m_GameParameters;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField]
    private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;

    [SerializeField]
    private bool m_DebugMode = false;

    [EnableIf("m_DebugMode")]
    public string currentSceneName;


[EnableIf("m_DebugMode")]
    public TG_BattlePersistents battlePersistents = new();

    [EnableIf("m_DebugMode")]
    public TG_EventPersistents eventPersistents = new();

    [EnableIf("m_DebugMode")]
    public TG_SO_CommanderData m_ChoosenCommanderData;

    [EnableIf("m_DebugMode")]
    public List<TG_SO_MapData> arcadeMapDataList;

    public void ResetPersistents()
    {
        // A null object is recreated; otherwise it is reset in place, so references to it held
        // elsewhere stay current.
        if (battlePersistents == null)
        {
            battlePersistents = new();
        }
        else
        {
            battlePersistents.Reset();
        }

        if (eventPersistents == null)
        {
            eventPersistents = new();
        }
        else
        {
            eventPersistents.Reset();
        }

        //DebugData reset
        m_ChoosenCommanderData = null;
    }

    public int GetCardHandSize()
    {
        if (m_ChoosenCommanderData != null)
        {
            // Commander size plus both mods, clamped to 1..CARD_HAND_SIZE_MAX: 5 + 1 + (-2) gives
            // 4; with a maximum of 7 a sum of 9 returns 7, and a sum of 0 returns 1.
            return Mathf.Clamp(m_ChoosenCommanderData.CardHandSize + m_PlayerGlobalStatsMod.CardHandSizeMod + m_EnemyGlobalStatsMod.CardHandSizeMod, 1, m_GameParameters.CARD_HAND_SIZE_MAX);
        }
        else
        {
            // With no commander chosen, the hand size falls back to the clamp minimum of 1.
            return 1;
        }
    }
}
