/*
 * Holds the master list of card assets and builds per-run pools from it. InitInGamePool filters
 * that list by ownership, commander and pool type into three pools: draftable, shop and curse.
 * Each pool is kept both as a flat list and as a list of lists, where the list at index k holds
 * the cards of CardTier k+1. The three AddCardTo methods share one rule: they reject a card whose
 * exact type is TG_SO_SquadData unless its faction is armyOfDarknessFaction. Lookups by ID, name,
 * faction and saved deck data scan the master list in order, and the random pickers draw from the
 * pools that InitInGamePool filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_SO_CardDatabase : ScriptableObject {

    public string cardDataFolderPath;
    /// <summary>
    /// Compared by reference in each AddCardTo method; squad cards of any other faction are kept
    /// out of every run pool.
    /// </summary>
    public TG_SO_Factions armyOfDarknessFaction;

    /// <summary>
    /// Master list that every lookup, tier build and pool build reads; it may hold null entries
    /// until CleanCardDatabase removes them.
    /// </summary>
    [SerializeField]
    protected List<TG_SO_CardData> cardListDatabase;
    /// <summary>
    /// Index k holds the master-list cards of CardTier k+1; rebuilt by InitCardList and emptied by
    /// CleanCardDatabase.
    /// </summary>
    [SerializeField]
    protected List<List<TG_SO_CardData>> allCardListByTier;

    /// <summary>
    /// Filled by InitInGamePool only with draftable cards that have AppearInShop set.
    /// </summary>
    [SerializeField]
    protected List<TG_SO_CardData> shopCardPoolAll;
    [SerializeField]
    protected List<List<TG_SO_CardData>> shopCardPoolByTier;

    /// <summary>
    /// Rebuilt from scratch by each InitInGamePool call, so pools from a previous run never carry
    /// over.
    /// </summary>
    [SerializeField]
    protected List<TG_SO_CardData> currentDraftableCardPoolAll;
    [SerializeField]
    protected List<List<TG_SO_CardData>> currentDraftableCardPoolByTier;

    /// <summary>
    /// Cards of PoolType CURSE, added without any unlock check.
    /// </summary>
    [SerializeField]
    protected List<TG_SO_CardData> currentCurseCardPoolAll;
    [SerializeField]
    protected List<List<TG_SO_CardData>> currentCurseCardPoolByTier;

    [ContextMenu("Clean Squad Database")]
    public void CleanCardDatabase() {
        // Walking from the end keeps the indices of entries not yet visited valid after each
        // RemoveAt.
        for (int i = cardListDatabase.Count - 1; i >= 0; i--) {
            if (cardListDatabase[i] == null) {
                cardListDatabase.RemoveAt(i);
            }
        }

        // The tier buckets may still reference removed entries, so they are emptied and
        // InitCardList has to run again to refill them.
        if (allCardListByTier != null)
            allCardListByTier.Clear();
    }

    [ContextMenu("Assign Cards By Tier And Level")]
    public void InitCardList() {
        allCardListByTier = new List<List<TG_SO_CardData>>();

        foreach (TG_SO_CardData card in cardListDatabase) {
            //CHECK AVAILABLE SPAWNING OF CARD
            if (allCardListByTier.Count < card.CardTier) {
                while (allCardListByTier.Count < card.CardTier) {
                    //ADD NEW
                    allCardListByTier.Add(new List<TG_SO_CardData>());
                }
            }

            //ADD CARD
            if (card.CardTier > 0) {
                allCardListByTier[card.CardTier - 1].Add(card);
            }
        }
    }

    /// <summary>
    /// Rebuilds only the master tier buckets; it leaves the run pools built by InitInGamePool as
    /// they are.
    /// </summary>
    public void Init() {
        InitCardList();
    }

    /// <summary>
    /// Admits a card when its ownership is ALL, or COMM_SPECIFIC with an OwnerCommanderID equal to
    /// commanderID. BASIC cards always join the draftable pool, and UNLOCKABLE cards join it only
    /// when they appear in unlockedCards; either kind also joins the shop when AppearInShop is set.
    /// CURSE cards go only to the curse pool, and any other pool type is skipped.
    /// </summary>
    public void InitInGamePool(string commanderID, List<TG_SO_CardData> unlockedCards) {
        currentDraftableCardPoolAll = new List<TG_SO_CardData>();
        currentDraftableCardPoolByTier = new List<List<TG_SO_CardData>>();

        currentCurseCardPoolAll = new List<TG_SO_CardData>();
        currentCurseCardPoolByTier = new List<List<TG_SO_CardData>>();

        shopCardPoolAll = new List<TG_SO_CardData>();
        shopCardPoolByTier = new List<List<TG_SO_CardData>>();

        foreach (TG_SO_CardData card in cardListDatabase) {
            if (card.Card_Ownership == CardOwnership.ALL ||
                (card.Card_Ownership == CardOwnership.COMM_SPECIFIC && card.OwnerCommanderID == commanderID)) {
                if (card.PoolType == PoolTypes.BASIC) {
                    AddCardToDraftablePool(card);

                    if (card.AppearInShop)
                        AddCardToShop(card);
                } else if (card.PoolType == PoolTypes.UNLOCKABLE) {
                    if (unlockedCards.Contains(card)) {
                        AddCardToDraftablePool(card);

                        if (card.AppearInShop)
                            AddCardToShop(card);
                    }
                } else if (card.PoolType == PoolTypes.CURSE) {
                    AddCardToCursePool(card);
                }
            }
        }
    }

    /// <summary>
    /// Appends the card to the flat list and, when its tier is above 0, to bucket CardTier-1. The
    /// type test is exact, so subclasses of TG_SO_SquadData pass the filter unchecked.
    /// </summary>
    public void AddCardToDraftablePool(TG_SO_CardData cardData) {
        bool allowedToAdd = true;

        //TRY TO KEEP ONLY ARMY OF DARKNESS SQUAD
        if (cardData.GetType() == typeof(TG_SO_SquadData)) {
            if (((TG_SO_SquadData)cardData).Faction != armyOfDarknessFaction) {
                allowedToAdd = false;
            }
        }

        if (allowedToAdd) {
            currentDraftableCardPoolAll.Add(cardData);

            // Example: with 1 bucket, a tier-4 card first adds buckets 1 to 3, then goes into
            // index 3.
            if (currentDraftableCardPoolByTier.Count < cardData.CardTier) {
                while (currentDraftableCardPoolByTier.Count < cardData.CardTier) {
                    currentDraftableCardPoolByTier.Add(new List<TG_SO_CardData>());
                }
            }

            if (cardData.CardTier > 0)
                currentDraftableCardPoolByTier[cardData.CardTier - 1].Add(cardData);
        }
    }

    /// <summary>
    /// Applies the same faction filter and tier bucketing as AddCardToDraftablePool, to the curse
    /// lists.
    /// </summary>
    public void AddCardToCursePool(TG_SO_CardData cardData) {
        bool allowedToAdd = true;

        //TRY TO KEEP ONLY ARMY OF DARKNESS SQUAD
        if (cardData.GetType() == typeof(TG_SO_SquadData)) {
            if (((TG_SO_SquadData)cardData).Faction != armyOfDarknessFaction) {
                allowedToAdd = false;
            }
        }

        if (allowedToAdd) {
            currentCurseCardPoolAll.Add(cardData);

            if (currentCurseCardPoolByTier.Count < cardData.CardTier) {
                while (currentCurseCardPoolByTier.Count < cardData.CardTier) {
                    currentCurseCardPoolByTier.Add(new List<TG_SO_CardData>());
                }
            }

            if (cardData.CardTier > 0)
                currentCurseCardPoolByTier[cardData.CardTier - 1].Add(cardData);
        }
    }

    /// <summary>
    /// Applies the same faction filter and tier bucketing as AddCardToDraftablePool, to the shop
    /// lists.
    /// </summary>
    public void AddCardToShop(TG_SO_CardData cardData) {
        bool allowedToAdd = true;

        //TRY TO KEEP ONLY ARMY OF DARKNESS SQUAD
        if (cardData.GetType() == typeof(TG_SO_SquadData)) {
            if (((TG_SO_SquadData)cardData).Faction != armyOfDarknessFaction) {
                allowedToAdd = false;
            }
        }

        if (allowedToAdd) {
            shopCardPoolAll.Add(cardData);

            if (shopCardPoolByTier.Count < cardData.CardTier) {
                while (shopCardPoolByTier.Count < cardData.CardTier) {
                    shopCardPoolByTier.Add(new List<TG_SO_CardData>());
                }
            }

            if (cardData.CardTier > 0)
                shopCardPoolByTier[cardData.CardTier - 1].Add(cardData);
        }
    }

    public List<TG_SO_CardData> GetCardDataList() {
        // Returns a copy of the list, so callers can reorder or remove entries without touching
        // the asset.
        return new List<TG_SO_CardData>(cardListDatabase);
    }

    public List<T> GetCardDataList<T>() where T : TG_SO_CardData {
        // Casts every entry to T, so a single entry of another type makes the call throw
        // InvalidCastException.
        return new List<T>(cardListDatabase.ConvertAll(x => (T)x));
    }

    /// <summary>
    /// Returns null with a log when the first entry is not exactly TG_SO_SquadData. Otherwise it
    /// keeps the entries whose faction ID matches, in database order.
    /// </summary>
    public List<T> GetCardDataListByFactionID<T>(string factionID) where T : TG_SO_CardData {
        if (cardListDatabase[0].GetType() != typeof(TG_SO_SquadData)) {
            Debug.Log("NOT A SQUAD");
            return null;
        }

        List<T> tList = new List<T>();
        foreach (TG_SO_CardData card in cardListDatabase) {
            if (((TG_SO_SquadData)card).Faction.FactionID == factionID) {
                tList.Add((T)card);
            }
        }
        return tList;
    }

    public TG_SO_CardData GetCardDataById(string cardID) {
        // Linear scan that returns the first match or null, so with duplicate IDs the earliest
        // entry wins.
        foreach (TG_SO_CardData card in cardListDatabase) {
            if (card.CardID == cardID) {
                return card;
            }
        }
        return null;
    }

    public TG_SO_CardData GetCardDataByName(string cardName) {
        // Linear scan that returns the first card with this exact name, or null.
        foreach (TG_SO_CardData card in cardListDatabase) {
            if (card.CardName == cardName) {
                return card;
            }
        }
        return null;
    }

    /// <summary>
    /// Generic form of the ID lookup; when nothing matches, null is returned without a cast.
    /// </summary>
    public T GetCardDataById<T>(string cardID) where T : TG_SO_CardData {
        foreach (TG_SO_CardData card in cardListDatabase) {
            if (card.CardID == cardID) {
                return (T)card;
            }
        }
        return null;
    }

    /// <summary>
    /// Skips null save entries and IDs with no matching card, so the result can be shorter than
    /// saveDataList. The order and duplicates of the saved entries are kept.
    /// </summary>
    public List<TG_SO_CardData> GetCardDataListBySavedData(List<TG_DeckCardSaveData> saveDataList) {
        List<TG_SO_CardData> list = new List<TG_SO_CardData>();

        for (int i = 0; i < saveDataList.Count; i++) {
            if (saveDataList[i] != null) {
                TG_SO_CardData card = GetCardDataById(saveDataList[i].CardID);
                // Uses the bool conversion of UnityEngine.Object, which treats both null and
                // destroyed assets as absent.
                if (card)
                    list.Add(card);
            }
        }

        return list;
    }

    /// <summary>
    /// Same resolution as the non-generic overload, with each found card cast to T.
    /// </summary>
    public List<T> GetCardDataListBySavedData<T>(List<TG_DeckCardSaveData> saveDataList) where T : TG_SO_CardData {
        List<T> list = new List<T>();

        for (int i = 0; i < saveDataList.Count; i++) {
            if (saveDataList[i] != null) {
                T card = (T)GetCardDataById(saveDataList[i].CardID);
                if (card)
                    list.Add(card);
            }
        }

        return list;
    }

    /// <summary>
    /// Names come in master-list order and may repeat if two cards share a name.
    /// </summary>
    public List<string> GetCardNameStringList() {
        List<string> cardNameList = new List<string>();
        foreach (TG_SO_CardData card in cardListDatabase) {
            cardNameList.Add(card.CardName);
        }
        return cardNameList;
    }

    public TG_SO_CardData GetRandomCard() {
        // The int overload of Random.Range excludes its upper bound, so r lies in 0..Count-1.
        int r = Random.Range(0, cardListDatabase.Count);
        return cardListDatabase[r];
    }

    public T GetRandomCard<T>() where T : TG_SO_CardData {
        return (T)GetRandomCard();
    }

    /// <summary>
    /// A tier of 0 means any tier and a level of 0 means any level. The method picks uniformly
    /// among the cards that pass the tier, level and banned filters. When none remain, it retries
    /// one tier lower with the same filters, and at tier 0 it searches the whole pool and returns
    /// null if still empty.
    /// </summary>
    public TG_SO_CardData GetRandomCardFromDraftablePool(int tier, int level, List<TG_SO_CardData> bannedCards = null) {
        if (currentDraftableCardPoolAll.Count == 0 || currentDraftableCardPoolByTier.Count == 0) {
            Init();
        }

        //SELECT ONLY CARD OF CERTAIN LEVEL
        List<TG_SO_CardData> cardData_OfLevel = new List<TG_SO_CardData>();

        List<TG_SO_CardData> cardList_OfTier;
        if (tier == 0) {
            cardList_OfTier = currentDraftableCardPoolAll;
        } else {
            int newTier = tier - 1;
            if (currentDraftableCardPoolByTier.Count < tier) {
                // A tier above the bucket count reads the highest bucket: with 3 buckets, tier 5
                // reads index 2.
                newTier = currentDraftableCardPoolByTier.Count - 1;
            }

            cardList_OfTier = currentDraftableCardPoolByTier[newTier];
        }

        if (level != 0) {
            foreach (TG_SO_CardData card in cardList_OfTier) {
                if (card.CardLevel == level) {
                    cardData_OfLevel.Add(card);
                }
            }
        } else {
            // Copied so that the banned-card removal below never edits the pool itself.
            cardData_OfLevel = new List<TG_SO_CardData>(cardList_OfTier);
        }

        //REMOVE BANNED FROM ONES WE COULD GET OUT OF THIS POOL
        if (bannedCards != null && bannedCards.Count > 0) {
            // Backward removal keeps the indices still to be checked valid.
            for (int i = cardData_OfLevel.Count - 1; i >= 0; i--) {
                if (bannedCards.Contains(cardData_OfLevel[i])) {
                    cardData_OfLevel.RemoveAt(i);
                }
            }
        }

        if (cardData_OfLevel.Count > 0) {
            int r = Random.Range(0, cardData_OfLevel.Count);
            return cardData_OfLevel[r];
        }

        //PROBLEM, THERE IS NO CARD FOR THIS LEVEL
        Debug.Log("All cards are banned or no card for tier");
        if (tier == 0) {
            return null;
        }

        // Example: tier 5 with 3 buckets and nothing usable at index 2 retries tiers 4 and 3 on
        // that same bucket, then tier 2 reads index 1.
        return GetRandomCardFromDraftablePool(tier - 1, level, bannedCards);
    }

    public T GetRandomCardFromDraftablePool<T>(int tier, int level, List<T> bannedCards) where T : TG_SO_CardData {
        // The banned list is converted to the base type, and a null list stays null through the ?.
        // operator. A null result casts to null.
        return (T)GetRandomCardFromDraftablePool(tier, level, bannedCards?.ConvertAll(x => (TG_SO_CardData)x));
    }

    /// <summary>
    /// Draws without replacement from a copy of the chosen tier, where tier 0 means the whole pool,
    /// removing each pick from the copy. The amount is capped at the candidate count, so asking for
    /// 5 cards from 3 returns all 3 in random order.
    /// </summary>
    public List<TG_SO_CardData> GetRandomCardDataListFromDraftablePool(int tier, int amount) {
        if (currentDraftableCardPoolAll.Count == 0 || currentDraftableCardPoolByTier.Count == 0) {
            Init();
        }

        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        List<TG_SO_CardData> cardList_OfTier;

        //clone list
        if (tier == 0) {
            cardList_OfTier = new List<TG_SO_CardData>(currentDraftableCardPoolAll);
        } else {
            cardList_OfTier = new List<TG_SO_CardData>(currentDraftableCardPoolByTier[tier - 1]);
        }

        if (amount > cardList_OfTier.Count) {
            amount = cardList_OfTier.Count;
        }

        for (int i = 0; i < amount; i++) {
            int r = Random.Range(0, cardList_OfTier.Count);
            cardDataList.Add(cardList_OfTier[r]);
            cardList_OfTier.RemoveAt(r);
        }

        return cardDataList;
    }

    public List<T> GetRandomCardDataListFromDraftablePool<T>(int tier, int amount) where T : TG_SO_CardData {
        return GetRandomCardDataListFromDraftablePool(tier, amount).ConvertAll(x => (T)x);
    }

    /// <summary>
    /// For each pick, a roll of Random.Range(0, 100) is compared with upgradeChance: with 30, rolls
    /// 0 to 29 (30 in 100) search for cards above level 1 and the rest search for level-1 cards. A
    /// value of 0 never searches upgraded cards, and 100 or more always does.
    /// </summary>
    public List<TG_SO_CardData> GetRandomCardDataListFromShopPool(int tier, int amount, int upgradeChance) {
        if (shopCardPoolAll.Count == 0 || shopCardPoolByTier.Count == 0) {
            Init();
        }

        List<TG_SO_CardData> cardDataList = new List<TG_SO_CardData>();
        List<TG_SO_CardData> cardList_OfTier;

        //clone list
        if (tier == 0) {
            cardList_OfTier = new List<TG_SO_CardData>(shopCardPoolAll);
        } else {
            cardList_OfTier = new List<TG_SO_CardData>(shopCardPoolByTier[tier - 1]);
        }

        if (amount > cardList_OfTier.Count) {
            amount = cardList_OfTier.Count;
        }

        for (int i = 0; i < amount; i++) {
            List<TG_SO_CardData> cardViableList = new List<TG_SO_CardData>();

            bool tryUpgrading;
            if (Random.Range(0, 100) < upgradeChance) {
                tryUpgrading = true;
            } else {
                tryUpgrading = false;
            }

            if (tryUpgrading) {
                // FIND UPGRADED
                for (int j = cardList_OfTier.Count - 1; j >= 0; j--) {
                    if (cardList_OfTier[j].CardLevel > 1) {
                        cardViableList.Add(cardList_OfTier[j]);
                    }
                }
            } else {
                // FIND NORMAL
                for (int j = cardList_OfTier.Count - 1; j >= 0; j--) {
                    if (cardList_OfTier[j].CardLevel == 1) {
                        cardViableList.Add(cardList_OfTier[j]);
                    }
                }
            }

            int r = Random.Range(0, cardViableList.Count);

            cardDataList.Add(cardViableList[r]);
            // Removing the pick from the working copy stops it from being offered twice in one
            // call, while the shop pool stays unchanged.
            cardList_OfTier.Remove(cardViableList[r]);
        }

        return cardDataList;
    }
}
