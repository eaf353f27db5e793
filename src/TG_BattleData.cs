/*
 * Serializable record of one battle: id, biome, randomness and tier.
 */
using UnityEngine;

[System.Serializable]
public class TG_BattleData
{
    public string battleID;
    public TG_Biome.Biome biome;
    public bool isRandomBattle;
    public int tier;
}
