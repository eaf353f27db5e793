/*
 * Asset, made from the Utility menu, that holds battle reward tiers: a map row range, tier caps
 * for random and boss battles, and one list of tier rewards each for random, elite and boss
 * battles.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TierConfiguration", menuName = "Utility/TierConfiguration")]
public class TG_SO_TierConfiguration : ScriptableObject
{
    [Header("Map rows where random battle tiers rise")]
    public int startingYIndex;
    public int endYIndex;

    [Header("Tier caps")]
    public int maxRandomBattleTierReward;
    public int maxBossBattleTierReward;

    [Header("Rewards per tier")]
    public List<TG_TierRewards> randomBattleTierRewardList = new List<TG_TierRewards>();
    public List<TG_TierRewards> eliteBattleTierRewardList = new List<TG_TierRewards>();
    public List<TG_TierRewards> bossBattleTierRewardList = new List<TG_TierRewards>();
}
