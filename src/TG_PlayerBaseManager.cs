/*
 * Runs the player's card piles during a battle: Awake builds the draw pile from the chosen deck,
 * Start shuffles it, and TG_BattleCard objects then move between the draw pile, hand, discard pile
 * and exhausted pile. Drawing and discarding run as coroutines that space cards 0.15 s apart and
 * set the IsDrawingCards and IsDiscardingCards flags that CanPlayCards reads. DrawCard gives the
 * card UI a set of callbacks (play effect, stats-mod consumption, discard, follow-up draw, mana
 * cost), and the UI invokes them later. Pending next-card stat modifiers are kept per card type
 * and attached to each drawn card. Update refills an empty draw pile from the discard pile, and
 * FixedUpdate keeps the base health and pile-count UI current.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static TG_PerkSpecialEntry;

/// <summary>
/// Per-battle singleton. InHand is a slot list in which null entries mark emptied positions, so
/// InHand.Count is not the number of held cards; GetInHandCardsCount counts the non-null entries.
/// </summary>
public class TG_PlayerBaseManager : MyTools_GenericSingleton<TG_PlayerBaseManager>
{
    /// <summary>
    /// The top of the draw pile is the last element. GetTopCardFromDrawPile reads index Count - 1,
    /// and the shuffle permutes the list in place.
    /// </summary>
    [Header("Cards Data")]
    [ListDrawerSettings(ListElementLabelName = "m_CardData")]
    [ShowInInspector]
    [ReadOnly]
    private List<TG_BattleCard> m_DrawPile = new List<TG_BattleCard>();   

    [ListDrawerSettings(ListElementLabelName = "m_CardData")]
    [ShowInInspector]
    [ReadOnly]
    private List<TG_BattleCard> m_DiscardPile = new List<TG_BattleCard>();
    
    /// <summary>
    /// When a card leaves, slots below the per-run hand size are set to null so the other cards
    /// keep their positions. Slots at or above that size are removed instead; see
    /// UpdateInHandSlotAvailability.
    /// </summary>
    [ListDrawerSettings(ListElementLabelName = "m_CardData")]
    [ShowInInspector]
    [ReadOnly]
    private List<TG_BattleCard> m_InHand = new List<TG_BattleCard>();
    
    /// <summary>
    /// Cards are only ever added here; ReStockDeck recycles the discard pile alone, so exhausted
    /// cards do not return to the draw pile.
    /// </summary>
    [ListDrawerSettings(ListElementLabelName = "m_CardData")]
    [ShowInInspector]
    [ReadOnly]
    private List<TG_BattleCard> m_ExhaustedPile = new List<TG_BattleCard>();

    [Header("Base Ref")]
    [SerializeField] private TG_SO_BuildingRuntimeSets m_BuildingRuntimeSets;
    /// <summary>
    /// Stays null until FixedUpdate finds the first PLAYER_BASE building in the runtime set and
    /// caches it.
    /// </summary>
    private TG_Building m_PlayerBase;

    [Header("UI")]
    [SerializeField] private TG_BaseHealthUI m_PlayerBaseUI;
    [SerializeField] private TG_CardAreaUI m_CardAreaUI;
    [SerializeField] private TG_MulliganButton m_MulliganButton;

    [Header("Spell")]
    [SerializeField] private TG_SpellManager m_SpellManager;

    [Header("Others")]
    [SerializeField] private TG_SO_Persistents m_Persistents;
    [SerializeField] private TG_SO_BattleResources m_PlayerResources;
    [SerializeField] private TG_SO_GameParameters m_GameParameter;
    /// <summary>
    /// When true, GetEmptySlotIndex returns 0, so a drawn card overwrites slot 0. The flag is also
    /// passed to the card area UI on discard, exhaust and destroy.
    /// </summary>
    [SerializeField] private bool m_AlwaysZeroIndex;
    [SerializeField] private TG_SO_PerkPersistent m_PerkPersistent;
    [SerializeField] private TG_SO_GlobalStatsMod m_GlobalStatsMod;    
    [SerializeField] private TG_SO_RelicPersistents m_PlayerRelicPersistents;
    [SerializeField] private TG_SO_RelicPersistents m_EnemyRelicPersistents;
    [SerializeField] private TG_SO_CommanderSkinDatabase m_CommanderSkinDatabase;

    /// <summary>
    /// Set while DoDrawCards runs. CanPlayCards returns false while this or the discarding flag is
    /// set.
    /// </summary>
    [SerializeField, ReadOnly] private bool m_IsDrawingCards;
    [SerializeField, ReadOnly] private bool m_IsDiscardingCards;
    [SerializeField] private bool m_IsDraggingCard;

    [Header("Next Card Stats")]
    [SerializeField] private List<TG_NextCard_StatsMod> m_NextCardStatsModList = new List<TG_NextCard_StatsMod>();

    /// <summary>
    /// Set when a played card's effect callback runs and cleared 0.1 s later by a DOTween delayed
    /// call, so other code can read the card just played during that window.
    /// </summary>
    private TG_BattleCard m_CurrentCardPlayed;
    public List<TG_BattleCard> DrawPile 
    { 
        get { return m_DrawPile; } 
        private set { m_DrawPile = value; } 
    }
    public List<TG_BattleCard> DiscardPile 
    { 
        get { return m_DiscardPile; } 
        private set { m_DiscardPile = value; } 
    }
    public List<TG_BattleCard> InHand 
    { 
        get { return m_InHand; } 
        private set { m_InHand = value; } 
    }
    public List<TG_BattleCard> ExhaustedPile 
    { 
        get { return m_ExhaustedPile; } 
        private set { m_ExhaustedPile = value; } 
    }

    public List<TG_NextCard_StatsMod> NextCardStatsModList { get => m_NextCardStatsModList; set => m_NextCardStatsModList = value; }
   
    /// <summary>
    /// Copy of the played card's effect list, made in applyStatsMod and emptied 0.1 s later.
    /// </summary>
    private List<TG_SO_CardEffect> m_CurrentCardEffects = new List<TG_SO_CardEffect>();

    public TG_Building PlayerBase 
    { 
        get { return m_PlayerBase; } 
        private set { m_PlayerBase = value; } 
    }

    public TG_BattleCard CurrentCardPlayed 
    { 
        get { return m_CurrentCardPlayed; } 
        private set { m_CurrentCardPlayed = value; } 
    }

    public List<TG_SO_CardEffect> CurrentCardEffects 
    { 
        get { return m_CurrentCardEffects; } 
        private set { m_CurrentCardEffects = value; } 
    }

    public TG_CardAreaUI CardAreaUI 
    { 
        get { return m_CardAreaUI; } 
        private set { m_CardAreaUI = value; } 
    }

    public bool IsDoingMulligan 
    { 
        get { return m_IsDoingMulligan; } 
        private set { m_IsDoingMulligan = value; } 
    }

    public TG_MulliganButton MulliganButton 
    { 
        get { return m_MulliganButton; } 
        set { m_MulliganButton = value; } 
    }

    private bool m_IsDoingMulligan;

    /// <summary>
    /// Length in seconds of the combo window; Update resets the combo count once the counter passes
    /// it.
    /// </summary>
    private const float m_CardComboTime = 10f;

    private TG_BattleCardUI selectedCard;
    private TG_BattleCardUI currentPlayingCard;

    /// <summary>
    /// Starts at the window length, but Awake sets it to 0.
    /// </summary>
    private float m_CardComboTimeCounter = m_CardComboTime;

    [SerializeField, ReadOnly] private float m_BattleElapsedTime;
    public float BattleElapsedTime 
    { 
        get { return m_BattleElapsedTime; } 
        set { m_BattleElapsedTime = value; } 
    }

    /// <summary>
    /// Per-type play totals, incremented inside the play callbacks built by DrawCard and summed by
    /// GetCardsPlayed for ALL.
    /// </summary>
    [SerializeField, ReadOnly] private int m_SquadCardsPlayed;
    [SerializeField, ReadOnly] private int m_SpellCardsPlayed;
    [SerializeField, ReadOnly] private int m_UtilityCardsPlayed;
    /// <summary>
    /// Only squad plays increment this. The window is fixed rather than sliding, so the count drops
    /// to 0 each time the counter exceeds 10 s, whenever the cards were played.
    /// </summary>
    private int m_CardComboPlayed;


    public bool IsDrawingCards 
    { 
        get { return m_IsDrawingCards; } 
        set { m_IsDrawingCards = value; } 
    }

    public bool IsDiscardingCards 
    { 
        get { return m_IsDiscardingCards; } 
        set { m_IsDiscardingCards = value; } 
    }

    public bool IsDraggingCard 
    { 
        get { return m_IsDraggingCard; } 
        set { m_IsDraggingCard = value; } 
    }

    /// <summary>
    /// Guards DrawsInitialCards so the opening hand is dealt only once.
    /// </summary>
    private bool m_IsInitialCardDrawn;

    [Header("Debug")]
    [SerializeField] private TG_SO_BattleSceneDebugger m_BattleSceneDebuger;

    /// <summary>
    /// Converts each card data in the deck (debug deck or persisted player deck) into a
    /// TG_BattleCard with the global stats modifiers, in deck order. Shuffling happens in Start.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        singletonDestroyOnLoad = true;

        DrawPile = new List<TG_BattleCard>();

        List<TG_SO_CardData> m_PlayerDeck = new List<TG_SO_CardData>();
        // The debugger asset is read without a null check, so it must be assigned in the
        // inspector.
        if(m_BattleSceneDebuger.m_PlayerDeck_DebugMode)
        {
            m_PlayerDeck = m_BattleSceneDebuger.m_PlayerDeck_Value.CardDataList;
        }
        else
        {
            m_PlayerDeck = m_Persistents.battlePersistents.playerDeckList;
        }

        for (int i = 0; i < m_PlayerDeck.Count; i++)
        {
            TG_BattleCard battleCard = new TG_BattleCard(m_PlayerDeck[i], m_GlobalStatsMod);
            DrawPile.Add(battleCard);
        }

        // The UI is sized for CARD_HAND_SIZE_MAX from the game parameters, a separate value from
        // the per-run hand size used for draws.
        CardAreaUI.Init(m_GameParameter.CARD_HAND_SIZE_MAX);
        // The button is given Mulligan as its action, which takes the mulligan cost.
        MulliganButton.AssignAction(Mulligan);

        // ApplyNextCardStatsMod looks up the ALL entry separately, and it overrides the per-type
        // entries whenever it has content.
        NextCardStatsModList = new List<TG_NextCard_StatsMod>();
        NextCardStatsModList.Add(new TG_NextCard_StatsMod(TG_CardType.SPELL));
        NextCardStatsModList.Add(new TG_NextCard_StatsMod(TG_CardType.SQUAD));
        NextCardStatsModList.Add(new TG_NextCard_StatsMod(TG_CardType.UTILITY));
        NextCardStatsModList.Add(new TG_NextCard_StatsMod(TG_CardType.ALL));

        m_CardComboTimeCounter = 0;
    }

    /// <summary>
    /// Sets the commander portrait and adds starting mana only when a commander is chosen, then
    /// shuffles. The health values passed here are 0 until FixedUpdate re-inits the UI with the
    /// base's real health.
    /// </summary>
    private void Start()
    {
        if (m_Persistents.m_ChoosenCommanderData != null)
        {
            string skinID = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetCommanderSkinID();
            Sprite commanderImage = m_CommanderSkinDatabase.GetHeadIconForSkin(m_Persistents.m_ChoosenCommanderData.commanderID, skinID);
                                                            
            m_PlayerBaseUI.Init(commanderImage, 0, 0);

            m_PlayerResources.AddMana(m_Persistents.m_ChoosenCommanderData.StartingMana);
        }
                
        ShuffleDeck();
    }

    private void Update()
    {
        // Refills from the discard pile in the same frame the draw pile empties. If the discard
        // pile is also empty, this still runs each frame and moves nothing.
        if(DrawPile.Count == 0)
        {
            ReStockDeck();
        }

        // Example: once the counter reaches 10.02 s, the combo count becomes 0 and timing restarts
        // from 0.
        if (m_CardComboTimeCounter > m_CardComboTime)
        {
            m_CardComboTimeCounter = 0;
            m_CardComboPlayed = 0;
        }
        else
        {
            m_CardComboTimeCounter += Time.deltaTime;
        }
    }

    private void FixedUpdate()
    {
        // After the base is cached, only its health is pushed to the UI each physics step. Before
        // that, the first PLAYER_BASE building found is cached and the health UI re-initialised
        // with its values.
        if(PlayerBase)
        {
            m_PlayerBaseUI.UpdateHealth(PlayerBase.GetCurrentHealth(), PlayerBase.GetMaxHealth());
        }
        else if(m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE).Count > 0)
        {
            PlayerBase = m_BuildingRuntimeSets.GetBuildingsByType(TG_BuildingType.PLAYER_BASE)[0];

            m_PlayerBaseUI.Init(null, PlayerBase.GetCurrentHealth(), PlayerBase.GetMaxHealth());
        }

        CardAreaUI.UpdateDeck(DrawPile.Count);
        CardAreaUI.UpdateDiscardPile(DiscardPile.Count);
        CardAreaUI.UpdateExhaustPile(ExhaustedPile.Count);

        // Refreshes the cost colour and interactability of every held card.
        UpdateInHandCardUI();
    }

    /// <summary>
    /// Takes up to the hand size from the top of the draw pile and removes each card taken, so the
    /// next peek sees a new top. Example: hand size 5 with 3 cards in the pile yields 3 cards,
    /// because the later peeks return null and are skipped.
    /// </summary>
    public void DrawsInitialCards()
    {
        if (!m_IsInitialCardDrawn)
        {
            int cardDraws = m_BattleSceneDebuger.m_CardHandSizeDebugMode ? m_BattleSceneDebuger.m_CardHandSize : m_Persistents.GetCardHandSize();

            List<TG_BattleCard> battleCards = new List<TG_BattleCard>();

            for (int i = 0; i < cardDraws; i++)
            {
                TG_BattleCard cardToDraw = GetTopCardFromDrawPile();
                if (cardToDraw != null)
                {
                    DrawPile.Remove(cardToDraw);
                    battleCards.Add(cardToDraw);
                }
            }
            
            // DrawCards deals the list from its end, so the first card taken, the old top, reaches
            // the hand last.
            DrawCards(battleCards);
            m_IsInitialCardDrawn = true;
        }
    }

    /// <summary>
    /// Fisher–Yates shuffle of DrawPile in place. n walks down from Count - 1 to 1, and slot n is
    /// swapped with a random index in [0, n]. The debugger can switch shuffling off.
    /// </summary>
    public void ShuffleDeck()
    {
        bool isShuffle = true;
        if (m_BattleSceneDebuger.m_ShuffleDebugMode)
        {
            isShuffle = m_BattleSceneDebuger.m_ShuffleDeck;
        }

        if (isShuffle)
        {
            if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
            {
                MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.deckShuffle_Count += 1;
            }

            System.Random rng = new System.Random();

            int n = DrawPile.Count;
            while (n > 1)
            {
                n--;
                // Next(n + 1) returns 0..n inclusive, so a card can stay where it is. With 4
                // cards, the first pass picks k in 0..3 for slot 3.
                int k = rng.Next(n + 1);
                TG_BattleCard value = DrawPile[k];
                DrawPile[k] = DrawPile[n];
                DrawPile[n] = value;
            }
        }
    }

    /// <summary>
    /// Does nothing when InHand already has CARD_HAND_SIZE_MAX entries, null slots included, since
    /// it compares InHand.Count. Otherwise it puts the card in the first null slot or appends it.
    /// It then builds callbacks that the card UI stores and invokes later: cardEffect on play
    /// (given a position), applyStatsMod, onDiscarded, activateDrawBehavior and onCardPlayed.
    /// </summary>
    private void DrawCard(TG_BattleCard battleCard, float drawAnimSpeedMultiplier = 1, Vector3? sourcePos = null)
    {
        if(InHand.Count < m_GameParameter.CARD_HAND_SIZE_MAX)
        {
            // Remove returns false and changes nothing when the caller has already taken the card
            // out of the pile.
            DrawPile.Remove(battleCard);

            // With m_AlwaysZeroIndex set, this returns 0 and whatever card is in slot 0 is
            // overwritten.
            int emptyIndex = GetEmptySlotIndex();
            if (emptyIndex != -1)
            {
                InHand[emptyIndex] = battleCard;
            }
            else
            {
                // Records the appended position so the UI and the OnNewCardDrawn loop use the
                // card's real slot.
                emptyIndex = InHand.Count;
                InHand.Add(battleCard);
            }

            // Matching uses the exact type from GetType, so a subclass of these card data types
            // matches no branch and gets only the shared perk and current-card callback.
            System.Action<Vector3> cardEffect = null;
            if (battleCard.CardData.GetType() == typeof(TG_SO_SquadData))
            {
                // These analytics counters are incremented when the card is drawn, not when its
                // effect runs.
                if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
                {
                    MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.cardTypeSquad_Count += 1;
                    MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.cardsPlayed_Count += 1;
                }

                // Runs when the squad card is played. It spawns the squad at the player base
                // position and passes new lists built from the card's squad stat mods, so the
                // later clearing of the card's lists leaves the spawn's lists intact.
                cardEffect = a => 
                {                    
                    TG_SO_SquadData squadData = (TG_SO_SquadData)battleCard.CardData;

                    List<TG_Stat> increaseStatsMod = new List<TG_Stat>(battleCard.Squad_IncreaseStatsMods);
                    List<TG_Stat> multiplyStatsMod = new List<TG_Stat>(battleCard.Squad_MultiplyStatsMods);

                    MyTools_GenericSingleton<TG_SquadManager>.Instance.SpawnSquad(squadData, PlayerBase, PlayerBase.MyTransform.position, increaseStatsMod, multiplyStatsMod);

                    m_SquadCardsPlayed++;
                    m_PlayerRelicPersistents.RegisterCardsPlayed(TG_CardType.SQUAD);
                    m_EnemyRelicPersistents.RegisterCardsPlayed(TG_CardType.SQUAD);

                    // Only squad plays feed the combo count reported to the cards-in-10-seconds
                    // achievement stat.
                    m_CardComboPlayed++;
                    MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.PLAY_CARDS_AMOUNT_IN_10S, m_CardComboPlayed, true);
                };
            }
            else if (battleCard.CardData.GetType() == typeof(TG_SO_SpellData))
            {
                if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
                {
                    MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.cardTypeSpell_Count += 1;
                    MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.cardsPlayed_Count += 1;
                }

                // A multicast delegate invokes in the order its parts were added, so the spell
                // activates before the counters update.
                cardEffect = m_SpellManager.ActivateSpell;
                cardEffect += a =>
                {                    
                    m_SpellCardsPlayed++;
                    m_PlayerRelicPersistents.RegisterCardsPlayed(TG_CardType.SPELL);
                    m_EnemyRelicPersistents.RegisterCardsPlayed(TG_CardType.SPELL);
                };
            }
            else if (battleCard.CardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                if (MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance)
                {
                    MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.cardTypeUtility_Count += 1;
                    MyTools_GenericSingleton<TG_DeltaDNAManager>.Instance.battleAnalytics.cardsPlayed_Count += 1;
                }

                cardEffect = a =>
                {                    
                    m_UtilityCardsPlayed++;
                    m_PlayerRelicPersistents.RegisterCardsPlayed(TG_CardType.UTILITY);
                    m_EnemyRelicPersistents.RegisterCardsPlayed(TG_CardType.UTILITY);
                };
            }

            // Appended after any type-specific part, so it runs last on play. It adds the card's
            // perk if there is one and exposes the card as CurrentCardPlayed for 0.1 s.
            cardEffect += a =>
            {
                if(battleCard.CardData.PerkData)
                {
                    m_PerkPersistent.AddPerk(battleCard.CardData.PerkData);
                }

                CurrentCardPlayed = battleCard;
                DOVirtual.DelayedCall(0.1f, () => CurrentCardPlayed = null);
            };

            // First clears the card's own modifiers, then uses up the pending next-card modifiers.
            // If the ALL entry had content, every held card's temp mods are reset and all four
            // entries cleared. Otherwise only held cards of the same data type are reset and only
            // that type's entry is cleared. Held cards got those pending mods when they were
            // drawn, so the mods are reset together once one card uses them.
            System.Action applyStatsMod = () => 
            {
                battleCard.ResetInHandStatsMod();
                battleCard.ResetSquadStatsMod();
                battleCard.ResetTempStatsMod();

                if (GetNextCardStatsModListByCardType(TG_CardType.ALL).HaveContent())
                {
                    for (int i = 0; i < InHand.Count; i++)
                    {
                        if (InHand[i] != null)
                        {
                            InHand[i].ResetTempStatsMod();
                        }
                    }

                    for (int i = 0; i < NextCardStatsModList.Count; i++)
                    {
                        NextCardStatsModList[i].ClearContent();
                    }
                }
                else
                {
                    for (int i = 0; i < InHand.Count; i++)
                    {
                        if (InHand[i] != null && InHand[i].CardData.GetType() == battleCard.CardData.GetType())
                        {
                            InHand[i].ResetTempStatsMod();
                        }
                    }

                    if (battleCard.CardData.GetType() == typeof(TG_SO_SquadData))
                    {
                        ClearNextCardStatsModListByCardType(TG_CardType.SQUAD);
                    }
                    else if (battleCard.CardData.GetType() == typeof(TG_SO_SpellData))
                    {
                        ClearNextCardStatsModListByCardType(TG_CardType.SPELL);
                    }
                    else if (battleCard.CardData.GetType() == typeof(TG_SO_UtilityCardData))
                    {
                        ClearNextCardStatsModListByCardType(TG_CardType.UTILITY);
                    }
                }

                // Fires the card data's effects, then snapshots them into CurrentCardEffects for
                // 0.1 s.
                battleCard.CardData.ActivateCardEffects();
                m_CurrentCardEffects = new List<TG_SO_CardEffect>(battleCard.CardData.CardEffects);
                DOVirtual.DelayedCall(0.1f, () => m_CurrentCardEffects.Clear());
            };

            // Runs when the card is discarded after use. It notifies the card's own in-hand
            // behaviour, then either lets its discard behaviour take over or sends it through
            // DiscardCards, and finally notifies every held card that has an in-hand behaviour.
            System.Action onDiscarded = () =>
            {
                if (battleCard.CardData.InHandBehavior)
                {
                    battleCard.CardData.InHandBehavior.OnOwnerDiscarded(battleCard);
                }

                if(battleCard.CardData.DiscardBehavior != null)
                {
                    battleCard.CardData.DiscardBehavior.Activate(battleCard);
                }
                else
                {
                    List<TG_BattleCard> newList = new List<TG_BattleCard>();
                    newList.Add(battleCard);

                    DiscardCards(newList);
                }

                for (int i = 0; i < InHand.Count; i++)
                {
                    if (InHand[i] != null && InHand[i].CardData.InHandBehavior)
                    {
                        InHand[i].CardData.InHandBehavior.OnOtherCardDiscarded(InHand[i], battleCard);
                    }
                }
            };        

            // Passes the follow-up draw to the debugger's draw behaviour or to the chosen
            // commander's. With debug draw off, a chosen commander is required.
            System.Action activateDrawBehavior = () => 
            {
                if (m_BattleSceneDebuger.m_Draw_DebugMode)
                {
                    m_BattleSceneDebuger.m_DrawBehavior.DrawCard(this);
                }
                else
                {
                    m_Persistents.m_ChoosenCommanderData.DrawBehavior.DrawCard(this);
                }
            };

            // Subtracts GetUsageCost, which can differ from the base CardData.UsageCost, from
            // mana.
            System.Action onCardPlayed = () => 
            {
                m_PlayerResources.AddMana(-battleCard.GetUsageCost());
            };

            // None of the callbacks above run here; the card UI invokes them later.
            m_CardAreaUI.DrawCardUI(battleCard, emptyIndex, drawAnimSpeedMultiplier, cardEffect, applyStatsMod, onDiscarded, activateDrawBehavior, onCardPlayed, sourcePos);           
        
            if(battleCard.CardData.InHandBehavior)
            {
                battleCard.CardData.InHandBehavior.OnOwnerDrawn(battleCard);
            }

            // Skips the new card's own slot, so the new card is not notified about itself.
            for (int i = 0; i < InHand.Count; i++)
            {
                if(i != emptyIndex && InHand[i] != null && InHand[i].CardData.InHandBehavior)
                {
                    InHand[i].CardData.InHandBehavior.OnNewCardDrawn(InHand[i], battleCard);
                }
            }

            // Attaches the pending modifiers for the card's type, or the ALL entry's modifiers
            // when that entry has content.
            ApplyNextCardStatsMod(battleCard);

            MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.HAVE_CARDS_AMOUNT_INHAND, GetInHandCardsCount(), true);
        }
    }

    /// <summary>
    /// Starts the paced draw and returns before any card has reached the hand.
    /// </summary>
    public void DrawCards(List<TG_BattleCard> battleCards, Vector3? sourcePos = null)
    {
        StartCoroutine(DoDrawCards(battleCards, sourcePos));
    }

    /// <summary>
    /// Waits only while a discard and a draw are both in progress. It then draws from the end of
    /// the list backwards, 0.15 s apart; for [A, B, C] the order is C, B, A.
    /// </summary>
    private IEnumerator DoDrawCards(List<TG_BattleCard> battleCards, Vector3? sourcePos = null)
    {
        while(IsDiscardingCards && IsDrawingCards)
        {
            yield return null;
        }

        IsDrawingCards = true;

        for (int i = battleCards.Count - 1; i >= 0; i--)
        {
            DrawCard(battleCards[i], 1, sourcePos);
            yield return new WaitForSeconds(0.15f);
        }

        IsDrawingCards = false;
    }

    /// <summary>
    /// Moves a held card to the discard pile. It finishes the card's silence sequence, optionally
    /// strips its modifiers, lifts silence if the card asks for that, and frees its hand slot. The
    /// UI reference is passed to the card area before it is cleared, because DiscardCardUI needs
    /// it. Null cards are ignored.
    /// </summary>
    private void DiscardCard(TG_BattleCard battleCard, bool withoutActivation = false)
    {
        if (battleCard != null)
        {
            battleCard.CardUI.CompleteSilenceSequence();

            // Mulligan passes true: the card leaves without being played, so its pending modifiers
            // are dropped here.
            if (withoutActivation)
            {
                battleCard.ResetInHandStatsMod();
                battleCard.ResetSquadStatsMod();
                battleCard.ResetTempStatsMod();
            }
            
            if (battleCard.IsSilenced)
            {
                if (battleCard.ResetSilenceOnDiscard)
                {
                    battleCard.SetCardSilence(false);
                }
            }
            
            UpdateInHandSlotAvailability(battleCard);

            DiscardPile.Add(battleCard);
            CardAreaUI.DiscardCardUI(battleCard.CardUI, m_AlwaysZeroIndex, withoutActivation);
            battleCard.CardUI = null;
        }
        
    }

    public void DiscardCards(List<TG_BattleCard> battleCards, bool withoutActivation = false)
    {
        StartCoroutine(DoDiscardCards(battleCards, withoutActivation));
    }

    /// <summary>
    /// Walks the list backwards. When the list is InHand itself, removing an overflow slot then
    /// only affects the current index, and unvisited entries keep their positions. Null entries are
    /// skipped with no delay; hand [A, null, B] discards B, then A, 0.15 s apart.
    /// </summary>
    private IEnumerator DoDiscardCards(List<TG_BattleCard> battleCards, bool withoutActivation = false)
    {
        while (IsDrawingCards && IsDiscardingCards)
        {
            yield return null;
        }

        IsDiscardingCards = true;

        for (int i = battleCards.Count - 1; i >= 0; i--)
        {
            TG_BattleCard battleCard = battleCards[i];
            if (battleCard != null)
            {
                DiscardCard(battleCard, withoutActivation);

                yield return new WaitForSeconds(0.15f);
            }
        }

        // The layout is adjusted once, after all cards are discarded, and one more frame passes
        // before the flag clears.
        m_CardAreaUI.AdjustLayoutGroup(true);

        yield return null;

        IsDiscardingCards = false;
    }    

    /// <summary>
    /// Same slot handling as DiscardCard, but the card goes to ExhaustedPile and skips the silence
    /// handling. The card must be non-null and currently in InHand.
    /// </summary>
    public void ExhaustCard(TG_BattleCard battleCard, bool withoutActivation = false)
    {
        if (withoutActivation)
        {
            battleCard.ResetInHandStatsMod();
            battleCard.ResetSquadStatsMod();
            battleCard.ResetTempStatsMod();
        }

        UpdateInHandSlotAvailability(battleCard);
        ExhaustedPile.Add(battleCard);
        CardAreaUI.ExhaustCardUI(battleCard.CardUI, m_AlwaysZeroIndex, withoutActivation);
        battleCard.CardUI = null;
    }

    /// <summary>
    /// Frees the hand slot and records the card ID in the persisted destroyed list. The card is
    /// added to no pile, so GetAllCards no longer returns it.
    /// </summary>
    public void DestroyCard(TG_BattleCard battleCard, bool withoutActivation = false)
    {
        if (withoutActivation)
        {
            battleCard.ResetInHandStatsMod();
            battleCard.ResetSquadStatsMod();
            battleCard.ResetTempStatsMod();
        }

        UpdateInHandSlotAvailability(battleCard);

        m_Persistents.battlePersistents.DestroyedCardList.Add(battleCard.CardData.CardID);

        CardAreaUI.DestroyCardUI(battleCard.CardUI, m_AlwaysZeroIndex, withoutActivation);
        battleCard.CardUI = null;
    }

    /// <summary>
    /// Keeps slots below the per-run hand size as null placeholders and removes slots at or above
    /// it. Example: hand size 5 and 7 entries; a card at index 2 leaves a null there, while a card
    /// at index 6 is removed and the list shrinks to 6. The card must be in InHand.
    /// </summary>
    private void UpdateInHandSlotAvailability(TG_BattleCard battleCard)
    {
        int cardHandSizeMax = m_BattleSceneDebuger.m_CardHandSizeDebugMode ? m_BattleSceneDebuger.m_CardHandSize : m_Persistents.GetCardHandSize();
        if (InHand.IndexOf(battleCard) < cardHandSizeMax)
        {
            int cardIndex = InHand.IndexOf(battleCard);
            InHand[cardIndex] = null;
        }
        else
        {
            InHand.Remove(battleCard);
        }
    }

    /// <summary>
    /// The redraw achievement records the number of held cards before anything is discarded.
    /// </summary>
    public void Mulligan(int mulliganCost)
    {
        MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetAchievement(TG_AchievementEnum.REDRAW_CARDS);
        MyTools_GenericSingleton<TG_AchievementManager>.Instance.SetStat(TG_Ach_StatEnum.REDRAW_WITH_CARDS_AMOUNT, GetInHandCardsCount(), true);

        StartCoroutine(DoMulligan(mulliganCost));
    }

    /// <summary>
    /// Pays the cost, discards the whole hand without activation and waits for that to finish. It
    /// then takes up to the hand size from the draw pile and waits for those cards to be drawn, so
    /// IsDoingMulligan stays true across both phases.
    /// </summary>
    private IEnumerator DoMulligan(int mulliganCost)
    {
        m_MulliganButton.OnMulliganStart();
        IsDoingMulligan = true;

        m_PlayerResources.AddMana(-mulliganCost);

        // InHand itself is passed, which relies on DoDiscardCards walking it backwards.
        yield return StartCoroutine(DoDiscardCards(InHand, true));

        int cardHandSizeMax = m_BattleSceneDebuger.m_CardHandSizeDebugMode ? m_BattleSceneDebuger.m_CardHandSize : m_Persistents.GetCardHandSize();

        List<TG_BattleCard> battleCards = new List<TG_BattleCard>();
        // Update can run during each 0.05 s wait. If a take empties the draw pile, Update refills
        // it from the discard pile, which now holds the discarded hand, so later iterations can
        // draw those cards again.
        for (int i = 0; i < cardHandSizeMax; i++)
        {
            TG_BattleCard cardToDraw = GetTopCardFromDrawPile();
            if (cardToDraw != null)
            {
                battleCards.Add(cardToDraw);
                DrawPile.Remove(cardToDraw);

                yield return new WaitForSeconds(0.05f);
            }
        }

        yield return StartCoroutine(DoDrawCards(battleCards));

        IsDoingMulligan = false;
        m_MulliganButton.OnMulliganCompleted();
    }

    /// <summary>
    /// Moves the whole discard pile into the draw pile, plays the restock animation with that
    /// count, empties the discard pile and reshuffles.
    /// </summary>
    private void ReStockDeck()
    {
        DrawPile.AddRange(new List<TG_BattleCard>(DiscardPile));

        // Read before Clear, which would make it 0.
        int discardCount = DiscardPile.Count;
        CardAreaUI.PlayRestockAnim(discardCount);

        DiscardPile.Clear();
        ShuffleDeck();
    }

    /// <summary>
    /// Only peeks at the top card; callers must remove it themselves. Logs and returns null when
    /// the pile is empty.
    /// </summary>
    public TG_BattleCard GetTopCardFromDrawPile()
    {
        if(DrawPile.Count > 0)
        {
            int topCardIndex = DrawPile.Count - 1;
            return DrawPile[topCardIndex];
        }

        Debug.Log("DrawPile is empty");
        return null;
    }

    /// <summary>
    /// Adds to the pending additive modifier for one stat on the next card of cardType, summing
    /// with any existing entry. Saving 2 and then 3 for the same stat type leaves a single entry of
    /// 5.
    /// </summary>
    public void SaveNextCardIncreaseStatMod(float value, TG_StatsType statsType, TG_CardType cardType)
    {
        TG_NextCard_StatsMod statsMod = GetNextCardStatsModListByCardType(cardType);

        TG_Stat stat = GetStatsModByType(statsMod.IncreaseStatsMod, statsType);

        if (stat == null)
        {
            stat = new TG_Stat(statsType, value);
            statsMod.IncreaseStatsMod.Add(stat);
        }
        else
        {
            stat.Value += value;
        }
    }

    /// <summary>
    /// Multiplicative modifiers are also combined by addition: 0.5 and then 0.25 gives one entry of
    /// 0.75.
    /// </summary>
    public void SaveNextCardMultiplyStatMod(float value, TG_StatsType statsType, TG_CardType cardType)
    {
        TG_NextCard_StatsMod statsMod = GetNextCardStatsModListByCardType(cardType);

        TG_Stat stat = GetStatsModByType(statsMod.MultiplyStatsMod, statsType);
        if (stat == null)
        {
            stat = new TG_Stat(statsType, value);
            statsMod.MultiplyStatsMod.Add(stat);
        }
        else
        {
            stat.Value += value;
        }
    }

    /// <summary>
    /// Linear search that returns the first stat of the given type, or null.
    /// </summary>
    private TG_Stat GetStatsModByType(List<TG_Stat> statsMods, TG_StatsType statsType)
    {
        for (int i = 0; i < statsMods.Count; i++)
        {
            if (statsMods[i].StatsType == statsType)
            {
                return statsMods[i];
            }
        }
        return null;
    }

    private void ClearNextCardStatsModListByCardType(TG_CardType cardType)
    {
        for (int i = 0; i < NextCardStatsModList.Count; i++)
        {
            if (NextCardStatsModList[i].CardType == cardType)
            {
                NextCardStatsModList[i].ClearContent();
            }
        }
    }

    /// <summary>
    /// When the ALL entry has content it takes over, and the type-specific entry is ignored for
    /// this card. Card data of any other type keeps its existing temp mods.
    /// </summary>
    private void ApplyNextCardStatsMod(TG_BattleCard battleCard)
    {
        TG_NextCard_StatsMod allStatsMod = GetNextCardStatsModListByCardType(TG_CardType.ALL);
        if(allStatsMod.HaveContent())
        {
            battleCard.Temp_IncreaseStatsMods = allStatsMod.IncreaseStatsMod;
            battleCard.Temp_MultiplyStatsMods = allStatsMod.MultiplyStatsMod;
        }
        else
        {
            if (battleCard.CardData.GetType() == typeof(TG_SO_SquadData))
            {
                TG_NextCard_StatsMod squadStatsMod = GetNextCardStatsModListByCardType(TG_CardType.SQUAD);
                battleCard.Temp_IncreaseStatsMods = squadStatsMod.IncreaseStatsMod;
                battleCard.Temp_MultiplyStatsMods = squadStatsMod.MultiplyStatsMod;
            }
            else if (battleCard.CardData.GetType() == typeof(TG_SO_SpellData))
            {
                TG_NextCard_StatsMod spellStatsMod = GetNextCardStatsModListByCardType(TG_CardType.SPELL);
                battleCard.Temp_IncreaseStatsMods = spellStatsMod.IncreaseStatsMod;
                battleCard.Temp_MultiplyStatsMods = spellStatsMod.MultiplyStatsMod;
            }
            else if (battleCard.CardData.GetType() == typeof(TG_SO_UtilityCardData))
            {
                TG_NextCard_StatsMod utilityStatsMod = GetNextCardStatsModListByCardType(TG_CardType.UTILITY);
                battleCard.Temp_IncreaseStatsMods = utilityStatsMod.IncreaseStatsMod;
                battleCard.Temp_MultiplyStatsMods = utilityStatsMod.MultiplyStatsMod;
            }
        }
    }

    /// <summary>
    /// Returns the last entry whose type matches. When none matches, it returns a new empty entry
    /// that is not in the list, so writes to that entry are not kept.
    /// </summary>
    public TG_NextCard_StatsMod GetNextCardStatsModListByCardType(TG_CardType cardType)
    {
        TG_NextCard_StatsMod statsMods = new TG_NextCard_StatsMod();

        for (int i = 0; i < NextCardStatsModList.Count; i++)
        {
            if(NextCardStatsModList[i].CardType == cardType)
            {
                statsMods = NextCardStatsModList[i];
            }
        }

        return statsMods;
    }

    /// <summary>
    /// Returns the first null slot, 0 when m_AlwaysZeroIndex is set, or -1 when every slot holds a
    /// card, in which case DrawCard appends.
    /// </summary>
    public int GetEmptySlotIndex()
    {
        if(m_AlwaysZeroIndex)
        {
            return 0;
        }

        for (int i = 0; i < InHand.Count; i++)
        {
            if (InHand[i] == null)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Can be true because DrawCard limits the hand by CARD_HAND_SIZE_MAX, a separate value from
    /// the per-run hand size compared here.
    /// </summary>
    public bool IsOnOverdrawnState()
    {   
        int cardHandSizeMax = m_BattleSceneDebuger.m_CardHandSizeDebugMode ? m_BattleSceneDebuger.m_CardHandSize : m_Persistents.GetCardHandSize();
        return GetInHandCardsCount() > cardHandSizeMax;
    }

    /// <summary>
    /// Skips null slots. Silenced cards get only the cost colour update; their interactability is
    /// left as it is.
    /// </summary>
    private void UpdateInHandCardUI()
    {
        for (int i = InHand.Count - 1; i >= 0; i--)
        {
            TG_BattleCard battleCard = InHand[i];
            if (battleCard != null)
            {
                battleCard.CardUI.UpdateCardCostTextColor(battleCard.GetUsageCost(), battleCard.CardData.UsageCost);

                if (!battleCard.IsSilenced)
                {
                    battleCard.CardUI.UpdateCardInteractibilityByCost(battleCard.GetUsageCost());
                }
            }
        }
    }

    /// <summary>
    /// Builds a new list from all four piles; InHand's null placeholders are included as null
    /// entries.
    /// </summary>
    public List<TG_BattleCard> GetAllCards()
    {
        List<TG_BattleCard> allCard = new List<TG_BattleCard>();

        allCard.AddRange(DrawPile);
        allCard.AddRange(InHand);
        allCard.AddRange(DiscardPile);
        allCard.AddRange(ExhaustedPile);

        return allCard;
    }

    public int GetInHandCardsCount()
    {
        int count = 0;
        for (int i = 0; i < InHand.Count; i++)
        {
            if (InHand[i] != null)
            {
                count++;
            }
        }

        return count;
    }

    public int GetCardsPlayed(TG_CardType cardType)
    {
        switch (cardType)
        {
            case TG_CardType.ALL:
                return m_SquadCardsPlayed + m_SpellCardsPlayed + m_UtilityCardsPlayed; 
            case TG_CardType.SQUAD:
                return m_SquadCardsPlayed;
            case TG_CardType.SPELL:
                return m_SpellCardsPlayed;
            case TG_CardType.UTILITY:
                return m_UtilityCardsPlayed;
            default:
                return -99;
        }
    }

    public void SetSelectedCardController(TG_BattleCardUI card)
    {
        selectedCard = card;
    }

    /// <summary>
    /// Starts a controller drag on the selected card, remembers it as the card being played, and
    /// clears the UI selection.
    /// </summary>
    public void DragSelectedCardController()
    {
        if(selectedCard != null)
        {
            selectedCard.BeginControllerDrag();
            currentPlayingCard = selectedCard;

            DeselectCardHand();
        }
    }

    public void FinishDragCurrentPlayingCard(bool cancelCardUsage = false)
    {
        if(currentPlayingCard != null)
        {
            currentPlayingCard.StopCardDragController(cancelCardUsage);
            currentPlayingCard = null;
        }
    }

    /// <summary>
    /// Links each held card's Selectable to the nearest held neighbour on each side with explicit
    /// navigation, skipping null slots. For hand [A, null, B], A's right target is B and B's left
    /// target is A.
    /// </summary>
    public void SetHandCardsNavigation()
    {
        for (int i = InHand.Count, c = 0; c < i; c++)
        {
            if(InHand[c] != null)
            {
                TG_BattleCardUI card = InHand[c].CardUI;

                //SET LEFT CARD
                int leftIndex = c - 1;
                if (leftIndex >= 0)
                {
                    while (InHand[leftIndex] == null)
                    {
                        leftIndex--;
                        // Stops at index 0; the null check below decides whether slot 0 holds a
                        // card.
                        if (leftIndex <= 0)
                        {
                            break;
                        }
                    }
                }

                //SET RIGHT CARD
                int rightIndex = c + 1;
                if (rightIndex < i)
                {
                    while (InHand[rightIndex] == null)
                    {
                        rightIndex++;
                        // Stops past the end; the range check below then leaves selectOnRight
                        // unset.
                        if (rightIndex >= i)
                        {
                            break;
                        }
                    }
                }

                Navigation nav = new Navigation();
                nav.mode = Navigation.Mode.Explicit;

                if (leftIndex >= 0 && InHand[leftIndex] != null)
                {
                    nav.selectOnLeft = InHand[leftIndex].CardUI.CardComponents.SelectableComp;
                }

                if (rightIndex < i && InHand[rightIndex] != null)
                {
                    nav.selectOnRight = InHand[rightIndex].CardUI.CardComponents.SelectableComp;
                }

                card.CardComponents.SelectableComp.navigation = nav;
            }
        }
    }

    /// <summary>
    /// Fans out the held cards. Each card gets a z rotation of 3 degrees per step from the centre
    /// (positive on the left) and is raised by 30 units per step toward the centre. For 5 cards,
    /// the steps give z = 6, 3, 0, -3, -6 and y = 0, 30, 60, 30, 0. Null slots do not count as
    /// steps.
    /// </summary>
    public void SetHandCardAngle(bool defaultRotation = false)
    {
        int cardInHandCount = GetInHandCardsCount();

        int totalCardImHand = InHand.Count;

        // Two or fewer held cards are simply set back to no rotation.
        if (cardInHandCount > 2)
        {
            int centerIndex = -1;
            int incrementStart = cardInHandCount / 2;
            float handAngleOffset = 3;
            float yOffset = 30;

            int cardSteps = 0;
           
            if (cardInHandCount % 2 == 1)
            {
                centerIndex = cardInHandCount / 2;
            }

            for (int i = 0; i < totalCardImHand; i++)
            {
                if (InHand[i] == null)
                {
                    continue;
                }

                TG_BattleCardUI card = InHand[i].CardUI;

                if (!defaultRotation)
                {
                    int stepMultiplier = -1;
                    if (cardSteps < incrementStart)
                    {
                        stepMultiplier = 1;
                    }

                    int distanceToCenter = Mathf.Abs(cardSteps - incrementStart);
                    // With an even count there is no centre card, so the right half is pushed one
                    // step further out. For 4 cards this gives z = 6, 3, -3, -6 and y = 0, 30, 30,
                    // 0.
                    if (cardSteps >= incrementStart && centerIndex == -1)
                    {
                        distanceToCenter += 1;
                    }

                    int reversedDistance = Mathf.Abs(incrementStart - distanceToCenter);

                    float z = distanceToCenter * stepMultiplier * handAngleOffset;
                    float y = reversedDistance * yOffset;

                    Vector3 newLocalPos = card.DefCardPosition;
                    newLocalPos.y += y;

                    card.HandUIOffsetY = y;
                    card.HandUIRotation = z;

                    card.CardComponents.MainPanel.transform.localPosition = newLocalPos;
                    card.CardComponents.MainPanel.transform.eulerAngles = new Vector3(0, 0, z);
                }
                else
                {
                    card.CardComponents.MainPanel.transform.eulerAngles = new Vector3(0, 0, 0);
                }

                cardSteps++;
            }
        }
        else
        {
            for (int i = 0; i < totalCardImHand; i++)
            {
                if (InHand[i] == null)
                {
                    continue;
                }

                InHand[i].CardUI.CardComponents.MainPanel.transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }     
    }

    /// <summary>
    /// Rebuilds navigation and the fan, then selects the first held card.
    /// </summary>
    public void SelectCardHand()
    {
        SetHandCardsNavigation();
        SetHandCardAngle();

        for (int i = 0; i < InHand.Count; i++)
        {
            if (InHand[i] != null)
            {
                InHand[i].CardUI.CardComponents.SelectableComp.Select();
                break;
            }
        }
    }

    public void DeselectCardHand()
    {
        EventSystem.current.SetSelectedGameObject(null);
    }

    /// <summary>
    /// Cards can be played only when neither a draw nor a discard coroutine is running.
    /// </summary>
    public bool CanPlayCards()
    {
        return !IsDrawingCards && !IsDiscardingCards;
    }
}
