/*
 * Holds designer-set weights for one reward tier and turns them into random picks. Both pick
 * methods lay out each positive weight as a consecutive range on one number line. They store each
 * range with its rarity tier (1 common to 4 epic) in a private container, roll one integer below
 * the sum of the weights, and return the tier of the first container whose range holds the roll.
 * GetCardReward also rolls separately for whether the card comes upgraded, and can pool squad,
 * spell and utility weights into a single draw. Neither method changes any field, so nothing
 * carries over between calls.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using Sirenix.OdinInspector;

[Serializable]
public class TG_TierRewards
{
	public int rewardTier;
	
	public TG_MinMax soulReward;

	/// <summary>
	/// Percent chance of an upgraded card, compared against a roll of 1 to 100: 30 upgrades on
	/// rolls 1 through 30, 0 never upgrades, and 100 or more always does.
	/// </summary>
	public int upgradedCardChance;

	
	/// <summary>
	/// The chance fields are relative weights, not percentages, so they need not add up to 100:
	/// each draw rolls below the sum of the weights that take part. The Odin attributes only group
	/// them in the inspector.
	/// </summary>
	[BoxGroup("Drop Rates Squad")]
	[VerticalGroup("Drop Rates Squad/Squad")]
	public int commonSquadChance;
	[VerticalGroup("Drop Rates Squad/Squad")]
	public int uncommonSquadChance;
	[VerticalGroup("Drop Rates Squad/Squad")]
	public int rareSquadChance;
	[VerticalGroup("Drop Rates Squad/Squad")]
	public int epicSquadChance;
	
	
	[BoxGroup("Drop Rates Spell")]
	[VerticalGroup("Drop Rates Spell/Spell")]
	public int commonSpellChance;
	[VerticalGroup("Drop Rates Spell/Spell")]
	public int uncommonSpellChance;
	[VerticalGroup("Drop Rates Spell/Spell")]
	public int rareSpellChance;
	[VerticalGroup("Drop Rates Spell/Spell")]
	public int epicSpellChance;
	
	[BoxGroup("Drop Rates Utility")]
	[VerticalGroup("Drop Rates Utility/Utility")]
	public int commonUtilityChance;
	[VerticalGroup("Drop Rates Utility/Utility")]
	public int uncommonUtilityChance;
	[VerticalGroup("Drop Rates Utility/Utility")]
	public int rareUtilityChance;
	[VerticalGroup("Drop Rates Utility/Utility")]
	public int epicUtilityChance;


	[BoxGroup("Elite Drop Rates Relic")]
	[VerticalGroup("Elite Drop Rates Relic/Split")]
	public int commonRelicChance;
	[VerticalGroup("Elite Drop Rates Relic/Split")]
	public int uncommonRelicChance;
	[VerticalGroup("Elite Drop Rates Relic/Split")]
	public int rareRelicChance;
	[VerticalGroup("Elite Drop Rates Relic/Split")]
	public int epicRelicChance;

	/// <summary>
	/// Returns a relic tier from 1 to 4. For example, weights 60, 30, 10 and 0 give ranges 0-60,
	/// 60-90 and 90-100 for tiers 1 to 3, the epic weight is skipped, and a roll of 75 returns tier
	/// 2.
	/// </summary>
	public int GetRelicTierReward()
	{
		int totalChance = 0;
		List<TierRelicRewardsChanceContainer> ratesContainers = new List<TierRelicRewardsChanceContainer>();

		TierRelicRewardsChanceContainer rateContainer = null;
		// A zero or negative weight adds no range, so that tier cannot be drawn, and the next
		// added range starts where the last added one ended.
		if(commonRelicChance > 0)
		{
			rateContainer = new TierRelicRewardsChanceContainer (1, totalChance, totalChance + commonRelicChance);
			ratesContainers.Add(rateContainer);
			
			totalChance += commonRelicChance;
		}
		
		if(uncommonRelicChance > 0)
		{
			rateContainer = new TierRelicRewardsChanceContainer(2,totalChance, totalChance + uncommonRelicChance);
			ratesContainers.Add(rateContainer);
			
			totalChance += uncommonRelicChance;
		}
		
		if(rareRelicChance > 0)
		{
			rateContainer = new TierRelicRewardsChanceContainer(3,totalChance, totalChance + rareRelicChance);
			ratesContainers.Add(rateContainer);
			
			totalChance += rareRelicChance;
		}
		
		if(epicRelicChance > 0)
		{
			rateContainer = new TierRelicRewardsChanceContainer(4,totalChance, totalChance + epicRelicChance);
			ratesContainers.Add(rateContainer);
			
			totalChance += epicRelicChance;
		}

		// Unity's integer Range excludes the upper bound, so the roll falls from 0 to totalChance
		// minus 1.
		int randomNumber = UnityEngine.Random.Range(0, totalChance);

		// Ranges are checked in list order and the first match wins, so a roll on the shared edge
		// of two ranges resolves according to how the range check treats its bounds.
		foreach (TierRelicRewardsChanceContainer container in ratesContainers)
		{
			if(container.rate.CheckIfNumberIsBetweenMinMax(randomNumber))
			{
				return container.tier;
			}
		}

		// Reached when no range matched, which includes the case where every relic weight is zero
		// and the list is empty.
		return 1;
	}

	/// <summary>
	/// Returns the card type, a tier from 1 to 4, and 2 for an upgraded card or 1 otherwise. When
	/// both squad and spell are included, their eight weights share one number line with squad
	/// ranges first, so a type's share of draws is its weights over the combined sum.
	/// </summary>
	public (TG_CardType type, int tier, int upgradeCardNumber ) GetCardReward(bool includeSquad, bool includeSpell = false, bool includeUtility = false)
	{
		List<TierCardRewardsChanceContainer> ratesContainers = new List<TierCardRewardsChanceContainer>();

		int totalChance = 0;

		TierCardRewardsChanceContainer rateContainer = null;

		int upgradedCard;
		// The upgrade roll happens before the type and tier draw and apart from it, so it applies
		// to whichever card is picked.
		int cardUpgradeChance = UnityEngine.Random.Range(1, 101);
		if (upgradedCardChance >= cardUpgradeChance)
		{
			upgradedCard = 2;
		}
		else
		{
			upgradedCard = 1;
		}

		if(includeSquad)
		{
			if(commonSquadChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(1, TG_CardType.SQUAD, totalChance, totalChance + commonSquadChance);
				ratesContainers.Add(rateContainer);
				
				totalChance += commonSquadChance;
			}
		
			if(uncommonSquadChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(2,TG_CardType.SQUAD,totalChance, totalChance + uncommonSquadChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += uncommonSquadChance;
			}
		
			if(rareSquadChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(3,TG_CardType.SQUAD,totalChance, totalChance + rareSquadChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += rareSquadChance;
			}
		
			if(epicSquadChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(4,TG_CardType.SQUAD,totalChance, totalChance + epicSquadChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += epicSquadChance;
			}
		}

		if(includeSpell)
		{
			if(commonSpellChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(1, TG_CardType.SPELL, totalChance, totalChance + commonSpellChance);
				ratesContainers.Add(rateContainer);
				
				totalChance += commonSpellChance;
			}
		
			if(uncommonSpellChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(2,TG_CardType.SPELL,totalChance, totalChance + uncommonSpellChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += uncommonSpellChance;
			}
		
			if(rareSpellChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(3,TG_CardType.SPELL,totalChance, totalChance + rareSpellChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += rareSpellChance;
			}
		
			if(epicSpellChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(4,TG_CardType.SPELL,totalChance, totalChance + epicSpellChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += epicSpellChance;
			}
		}
		
		if(includeUtility)
		{
			if(commonUtilityChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(1, TG_CardType.UTILITY, totalChance, totalChance + commonUtilityChance);
				ratesContainers.Add(rateContainer);
				
				totalChance += commonUtilityChance;
			}
		
			if(uncommonUtilityChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(2,TG_CardType.UTILITY,totalChance, totalChance + uncommonUtilityChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += uncommonUtilityChance;
			}
		
			if(rareUtilityChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(3,TG_CardType.UTILITY,totalChance, totalChance + rareUtilityChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += rareUtilityChance;
			}
		
			if(epicUtilityChance > 0)
			{
				rateContainer = new TierCardRewardsChanceContainer(4,TG_CardType.UTILITY,totalChance, totalChance + epicUtilityChance);
				ratesContainers.Add(rateContainer);
			
				totalChance += epicUtilityChance;
			}
		}

		int randomNumber = UnityEngine.Random.Range(0, totalChance);

		foreach (TierCardRewardsChanceContainer container in ratesContainers)
		{
			if(container.rate.CheckIfNumberIsBetweenMinMax(randomNumber))
			{
				return (container.cardType, container.tier, upgradedCard);
			}
		}

		// With every include flag false or every included weight zero, no range exists, and the
		// caller gets type ALL with tier 0 while still receiving the upgrade roll.
		return (TG_CardType.ALL, 0, upgradedCard);
	}
	
	/// <summary>
	/// Pairs a card type and tier with the slice of the number line it owns during a single
	/// GetCardReward call.
	/// </summary>
	class TierCardRewardsChanceContainer
	{
		public int tier;
		public TG_CardType cardType;
		public TG_MinMax rate;
		
		public TierCardRewardsChanceContainer(int _tier, TG_CardType _cardType, int minChance, int maxChance)
		{
			tier = _tier;
			cardType = _cardType;
			rate = new TG_MinMax(minChance, maxChance);
		}
	}
	
	/// <summary>
	/// Same as the card container but without a card type; used by GetRelicTierReward.
	/// </summary>
	class TierRelicRewardsChanceContainer
	{
		public int tier;
		public TG_MinMax rate;

		public TierRelicRewardsChanceContainer(int _tier, int minChance, int maxChance)
		{
			tier = _tier;
			rate = new TG_MinMax(minChance, maxChance);
		}
	}
}
