/*
 * Deck entry for a utility card that sets the inherited card id and random seed.
 */
using UnityEngine;

[System.Serializable]
public class TG_UtilitySaveData: TG_DeckCardSaveData
{
    public TG_UtilitySaveData(string newUtilityID, int randomSeed)
    {
        CardID = newUtilityID;
        RandomSeed = randomSeed;
    }
}
