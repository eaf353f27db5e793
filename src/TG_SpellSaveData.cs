/*
 * Deck entry for a spell that sets the inherited card id and random seed.
 */
using UnityEngine;

[System.Serializable]
public class TG_SpellSaveData : TG_DeckCardSaveData
{
    public TG_SpellSaveData(string newSpellID, int randomSeed)
    {
        CardID = newSpellID;
        RandomSeed = randomSeed;
    }
}
