/*
 * Deck entry for a squad. It sets the inherited card id and random seed, and stores the squad's
 * unit archetype asset in its own serialized field.
 */
using UnityEngine;

[System.Serializable]
public class TG_SquadSaveData: TG_DeckCardSaveData
{
    [SerializeField]
    private TG_SO_UnitArchetype m_SquadArchetype;
    public TG_SO_UnitArchetype SquadArchetype { get => m_SquadArchetype; set => m_SquadArchetype = value; }

    public TG_SquadSaveData(string newSquadID, TG_SO_UnitArchetype newSquadArchetype, int randomSeed)
    {
        CardID = newSquadID;
        m_SquadArchetype = newSquadArchetype;
        RandomSeed = randomSeed;
    }
}
