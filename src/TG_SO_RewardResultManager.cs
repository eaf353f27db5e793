/*
 * A ScriptableObject asset that picks cards from the linked databases by seed and tier, and
 * fetches cards and relics by ID. The methods that draw save UnityEngine.Random's state, reseed it
 * with the given seed, draw, and restore the saved state, so the same seed, tier and database
 * contents give the same card without shifting the caller's random sequence. Distribution-tier
 * methods first ask the node tier manager for a tier reward and pass its second and third values
 * to a database; card-tier methods pass the tier and 1 straight to the database.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;



[CreateAssetMenu(fileName = "RewardResultManager", menuName = "Utility/RewardResultManager")]
public class TG_SO_RewardResultManager : ScriptableObject
{
    public TG_SO_NodeTierManager   nodeTierManager;
    public TG_SO_SquadDatabase     squadDatabase;
    public TG_SO_SpellDatabase     spellDatabase;
    public TG_SO_UtilityCardDatabase   utilityDatabase;
    public TG_SO_RelicDatabase          relicDatabase;

    public TG_SO_CardData GetRandomCardByRewardDistributionTier(int randomseed, int tier)
    {
        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);
        // All three flags are set, so the returned type decides which database is used below; a
        // type other than squad, spell or utility leaves card null.
        var rewardData = nodeTierManager.GetRandomBattleTierReward(tier).GetCardReward(true, true, true);
        TG_SO_CardData card = null;

        if (rewardData.Item1 == TG_CardType.SQUAD)
        {
            card = squadDatabase.GetRandomCardFromDraftablePool(rewardData.Item2, rewardData.Item3);
        }
        else if (rewardData.Item1 == TG_CardType.SPELL)
        {
            card = spellDatabase.GetRandomCardFromDraftablePool(rewardData.Item2, rewardData.Item3);
        }
        else if (rewardData.Item1 == TG_CardType.UTILITY)
        {
            card = utilityDatabase.GetRandomCardFromDraftablePool(rewardData.Item2, rewardData.Item3);
        }

        // Restored after the database draw, so both the tier roll and the card pick come from the
        // seeded sequence.
        UnityEngine.Random.state = state;

        return card;
    }

    public TG_SO_CardData GetRandomCardByCardTier(int randomseed, int tier)
    {
        return null;
    }

    public TG_SO_CardData GetRandomSquadByDistributionTier(int randomseed, int tier)
    {

        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);

        // Only the second and third values of the reward are used; the squad, spell and utility
        // methods pass (true), (false, true) and (false, false, true) respectively.
        var rewardData = nodeTierManager.GetRandomBattleTierReward(tier).GetCardReward(true);
        var card = squadDatabase.GetRandomCardFromDraftablePool(rewardData.Item2, rewardData.Item3);
        UnityEngine.Random.state = state;

        return card;
    }

    public TG_SO_CardData GetRandomSquadByCardTier(int randomseed, int tier)
    {
        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);
        // The tier goes straight to the database with 1 as the second argument, skipping the tier
        // manager.
        var card = squadDatabase.GetRandomCardFromDraftablePool(tier, 1);
        UnityEngine.Random.state = state;

        return card;
    }

    public TG_SO_CardData GetRandomSpellByDistributionTier(int randomseed, int tier)
    {

        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);

        var rewardData = nodeTierManager.GetRandomBattleTierReward(tier).GetCardReward(false, true);
        var card = spellDatabase.GetRandomCardFromDraftablePool(rewardData.Item2, rewardData.Item3);
        UnityEngine.Random.state = state;

        return card;
    }

    public TG_SO_CardData GetRandomSpellByCardTier(int randomseed, int tier)
    {
        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);
        var card = spellDatabase.GetRandomCardFromDraftablePool(tier, 1);
        UnityEngine.Random.state = state;

        return card;
    }

    public TG_SO_CardData GetRandomUtilityByCardTier(int randomseed, int tier)
    {
        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);
        var card = utilityDatabase.GetRandomCardFromDraftablePool(tier, 1);
        UnityEngine.Random.state = state;

        return card;
    }

    public TG_SO_CardData GetRandomUtilityByDistributionTier(int randomseed, int tier)
    {

        var state = UnityEngine.Random.state;

        UnityEngine.Random.InitState(randomseed);

        var rewardData = nodeTierManager.GetRandomBattleTierReward(tier).GetCardReward(false, false, true);
        var card = utilityDatabase.GetRandomCardFromDraftablePool(rewardData.Item2, rewardData.Item3);
        UnityEngine.Random.state = state;

        return card;
    }

    // Scripted Rewards
    public TG_SO_SquadData GetSquadByID(string id)
    {
        return squadDatabase.GetCardDataById<TG_SO_SquadData>(id);
    }

    public TG_SO_SpellData GetSpellByID(string id)
    {
        return spellDatabase.GetCardDataById<TG_SO_SpellData>(id);
    }

    public TG_SO_UtilityCardData GetUtilityByID(string id)
    {
        return utilityDatabase.GetCardDataById<TG_SO_UtilityCardData>(id);
    }

    public TG_SO_RelicData GetRelicByID(string id)
    {
        // Relics are looked up through the player lookup.
        return relicDatabase.GetRelicDataByID_Player(id);
    }
}
