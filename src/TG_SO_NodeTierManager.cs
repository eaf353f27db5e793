/*
 * Turns a map row or region number into a reward tier and looks up that tier's rewards in the
 * configured lists. Tier numbers are 1-based: each lookup lowers an out-of-range number to the
 * list length and then indexes number - 1.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NodeTierManager", menuName = "Utility/NodeTierManager")]
public class TG_SO_NodeTierManager : ScriptableObject
{
    public TG_SO_TierConfiguration tierConfiguration;

    /// <summary>
    /// Splits the rows from startingYIndex to endYIndex into tierAmount equal bands and returns the
    /// 1-based band for currentYIndex. The result is capped at tierAmount and at
    /// maxRandomBattleTierReward, and raised to at least 1. Example: mapYSize 15, start 2, end 12
    /// and 3 tiers give (15 - 2 - 2) / 3 = 3 rows per band, so row 8 gives (8 - 2) / 3 + 1 = 3.
    /// Rows before the start count as tier 1. tierAmount must not exceed the row span, or the band
    /// width is 0 and the division throws.
    /// </summary>
    public int GetCurrentRandomNodeTierNumber(int tierAmount, int currentYIndex, int mapYSize)
    {
        int currentTeri = (mapYSize - tierConfiguration.startingYIndex- (mapYSize - 1 - tierConfiguration.endYIndex)) / tierAmount;
        int currentTeriNumber = ((currentYIndex - tierConfiguration.startingYIndex) / currentTeri)+1;

        if (currentTeriNumber > tierAmount)
        {
            currentTeriNumber = tierAmount;
        }

        if(currentTeriNumber > tierConfiguration.maxRandomBattleTierReward)
        {
            currentTeriNumber = tierConfiguration.maxRandomBattleTierReward;
        }

        if (currentTeriNumber <= 0)
        {
            currentTeriNumber = 1;
        }

        Debug.Log("Current random node tier: "+ currentTeriNumber);

        return currentTeriNumber;
    }

    /// <summary>
    /// Uses the region number as the tier. It is capped at tierAmount, and at
    /// maxBossBattleTierReward when the region number exceeds that cap; region 5 with 4 tiers and a
    /// cap of 3 gives 3. There is no lower clamp.
    /// </summary>
    public int GetCurrentBossNodeTierNumber(int tierAmount, int currentRegionNum)
    {
        int currentTeriNumber = currentRegionNum;

        if(currentRegionNum > tierAmount)
        {
            currentTeriNumber = tierAmount;
        }

        if (currentRegionNum > tierConfiguration.maxBossBattleTierReward)
        {
            currentTeriNumber = tierConfiguration.maxBossBattleTierReward;
        }

        Debug.Log("Current boss node tier: " + currentTeriNumber);

        return currentTeriNumber;
    }

    /// <summary>
    /// tierNumber must be at least 1 and the list non-empty; any number above the count returns the
    /// last tier.
    /// </summary>
    public TG_TierRewards GetRandomBattleTierReward(int tierNumber)
    {
        int tierAmount = tierConfiguration.randomBattleTierRewardList.Count;
        if (tierAmount < tierNumber)
        {
            tierNumber = tierAmount;
        }

        return tierConfiguration.randomBattleTierRewardList[tierNumber-1];
    }

    public TG_TierRewards GetEliteBattleTierReward(int tierNumber)
    {
        int tierAmount = tierConfiguration.eliteBattleTierRewardList.Count;
        if (tierAmount < tierNumber)
        {
            tierNumber = tierAmount;
        }

        return tierConfiguration.eliteBattleTierRewardList[tierNumber - 1];
    }

    public TG_TierRewards GetBossBattleTierReward(int tierNumber)
    {
        int tierAmount = tierConfiguration.bossBattleTierRewardList.Count;
        if (tierConfiguration.bossBattleTierRewardList.Count < tierNumber)
        {
            tierNumber = tierAmount;
        }

        return tierConfiguration.bossBattleTierRewardList[tierNumber - 1];
    }

    /// <summary>
    /// Gives the highest tier that can actually be reached: the smaller of the list length and the
    /// configured cap.
    /// </summary>
    public int GetMaxRandomBattleTierNumber()
    {
        return Mathf.Min(tierConfiguration.randomBattleTierRewardList.Count, tierConfiguration.maxRandomBattleTierReward);
    }

    public int GetMaxBossBattleTierNumber()
    {
        return Mathf.Min(tierConfiguration.bossBattleTierRewardList.Count, tierConfiguration.maxBossBattleTierReward);
    }
}
