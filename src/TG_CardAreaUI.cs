/*
 * Runs the battle hand on screen: it hands out pooled card UIs by card data type, wires each one's
 * delegates, and animates cards between the deck, the hand and the discard, exhaust and destroy
 * targets. Init registers each prefab with its pooler under the hand holder, and draws take cards
 * from those poolers. DrawCardUI adds a card to ActiveCards and flies it from a source point to
 * one of two targets: the spot a card last left, or a spot beside the previous card once the hand
 * is over its size limit. Discard, exhaust and destroy record the leaving card's position in
 * m_LastUsedCardPos, switch the hand layout group on or off, and remove the card from ActiveCards.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using MyTools;

public class TG_CardAreaUI : MonoBehaviour
{
    /// <summary>
    /// One pooler per card kind; Init gives each its prefab and parents its objects under
    /// m_CardsHolder, so pooled cards sit among the hand's children.
    /// </summary>
    private TG_ObjectPooler m_SpellCardPooler = new TG_ObjectPooler();
    private TG_ObjectPooler m_SquadCardPooler = new TG_ObjectPooler();
    private TG_ObjectPooler m_UtilityCardPooler = new TG_ObjectPooler();

    #region ELEMENT
    //--------------------------------------------------------------------------
    [Header("Deck Elements")]
    [SerializeField] private Transform m_DeckHolder;
    [SerializeField] private Text m_DeckCountText;
    [Header("Discard Pile Elements")]
    [SerializeField] private Transform m_DiscardPileHolder;
    [SerializeField] private Text m_DiscardCountText;
    [Header("Exhaust Pile Elements")]
    [SerializeField] private Transform m_ExhaustPileHolder;
    [SerializeField] private Text m_ExhaustCountText;
    [Header("Inhand Elements")]
    [SerializeField] private Transform m_CardsHolder;
    [AssetsOnly] [SerializeField] private GameObject m_SpellCardPrefab;
    [AssetsOnly] [SerializeField] private GameObject m_SquadCardPrefab;
    [AssetsOnly] [SerializeField] private GameObject m_UtilityCardPrefab;
    [SerializeField] private HorizontalLayoutGroup m_InHandLayoutGroup;
    [SerializeField] private ContentSizeFitter m_InHandCSF;
    [Header("Effects")]
    [SerializeField] private TG_CardDraftingVfx m_CardDraftingVfx;
    [Header("Other")]
    [SerializeField] [ReadOnly] private Vector3 m_LastUsedCardPos;
    [SerializeField] private TG_SO_Persistents m_Persistents;
    [SerializeField] private TG_SpellManager m_SpellManager;
    [SerializeField] private TG_SO_BattleSceneDebugger m_Debugger;
    /// <summary>
    /// Base hand spacing, set on Awake and used as the starting point in AdjustCardSpacing; a
    /// negative value makes the layout overlap the cards.
    /// </summary>
    [SerializeField] private float m_CardSpacingDef = -86f;
    #endregion
    //--------------------------------------------------------------------------

    private List<TG_BattleCardUI> m_ActiveCards = new List<TG_BattleCardUI>();
    /// <summary>
    /// Card UIs currently in hand, in draw order; DrawCardUI adds to it, the discard, exhaust and
    /// destroy methods remove from it, and its Count drives overdraw placement and spacing.
    /// </summary>
    public List<TG_BattleCardUI> ActiveCards
    {
        get => m_ActiveCards;
        private set { m_ActiveCards = value; }
    }

    #region INIT & RESET
    //--------------------------------------------------------------------------
    private void Awake()
    {
        m_InHandLayoutGroup.spacing = m_CardSpacingDef;
    }
    public void Init(int maxCards)
    {
        m_SquadCardPooler.PoolObject(m_SquadCardPrefab, m_CardsHolder);
        m_SpellCardPooler.PoolObject(m_SpellCardPrefab, m_CardsHolder);
        m_UtilityCardPooler.PoolObject(m_UtilityCardPrefab, m_CardsHolder);
    }
    public void SetVisibility(bool value)
    {
        m_DeckHolder.gameObject.SetActive(value);
        m_DiscardPileHolder.gameObject.SetActive(value);
        m_ExhaustPileHolder.gameObject.SetActive(value);
        m_CardsHolder.gameObject.SetActive(value);
    }
    //--------------------------------------------------------------------------
    #endregion

    #region PERMANENT UI OPERATION
    //--------------------------------------------------------------------------
    public void UpdateDeck(int cardCount)
    {
        m_DeckCountText.text = cardCount.ToString();
    }
    public void UpdateDiscardPile(int cardCount)
    {
        m_DiscardCountText.text = cardCount.ToString();
    }
    public void UpdateExhaustPile(int cardCount)
    {
        m_ExhaustCountText.text = cardCount.ToString();
    }
    //--------------------------------------------------------------------------
    #endregion
    public TG_BattleCardUI GetCardUIByDataType(TG_SO_CardData cardData)
    {
        TG_BattleCardUI cardUI = null;

        // Matches the exact runtime type, so any other data type, including a subclass of these
        // three, leaves cardUI null.
        if (cardData.GetType() == typeof(TG_SO_SquadData))
        {
            cardUI = GetAvailabeSquadCardUI();
        }
        else if (cardData.GetType() == typeof(TG_SO_SpellData))
        {
            cardUI = GetAvailabeSpellCardUI();
        }
        else if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
        {          
            cardUI = GetAvailableUtilityCardUI();
        }
        
        return cardUI;
    }
    //--------------------------------------------------------------------------
    private TG_SquadCardUI GetAvailabeSquadCardUI()
    {
        // Takes a card from the pool and, if its CanBeReused flag is clear, asks the pool again
        // recursively. A usable card gets its main panel hidden, a free model viewer from the
        // shared manager, its flag cleared so it is not handed out twice, and its object
        // activated.
        GameObject go = m_SquadCardPooler.GetPooledObject();
        TG_SquadCardUI squadCardUI = go.GetComponent<TG_SquadCardUI>();

        if (squadCardUI.CanBeReused)
        {
            squadCardUI.CardComponents.MainPanel.SetActive(false);
            squadCardUI.InitUnitViewer(TG_UnitModelViewerManager.Instance.GetFreeModelViewer());
            squadCardUI.CanBeReused = false;
            go.SetActive(true);
            
            return squadCardUI;
        }
        else
        {
            return GetAvailabeSquadCardUI();
        }
    }
    /// <summary>
    /// Same flow as the squad variant without a model viewer: skip a non-reusable card by asking
    /// again, then hide the main panel, clear CanBeReused and activate.
    /// </summary>
    private TG_SpellCardUI GetAvailabeSpellCardUI()
    {
        GameObject go = m_SpellCardPooler.GetPooledObject();
        TG_SpellCardUI spellCardUI = go.GetComponent<TG_SpellCardUI>();

        if (spellCardUI.CanBeReused)
        {
            spellCardUI.CardComponents.MainPanel.SetActive(false);
            spellCardUI.CanBeReused = false;
            go.SetActive(true);

            return spellCardUI;
        }
        else
        {
            return GetAvailabeSpellCardUI();
        }
    }
    /// <summary>
    /// Utility counterpart of the spell lookup, with the same reuse check and reset steps.
    /// </summary>
    private TG_UtilityCardUI GetAvailableUtilityCardUI()
    {
        GameObject go = m_UtilityCardPooler.GetPooledObject();
        TG_UtilityCardUI utilityCardUI = go.GetComponent<TG_UtilityCardUI>();

        if (utilityCardUI.CanBeReused)
        {
            utilityCardUI.CardComponents.MainPanel.SetActive(false);
            utilityCardUI.CanBeReused = false;
            go.SetActive(true);

            return utilityCardUI;
        }
        else
        {
            return GetAvailableUtilityCardUI();
        }
    }
    //--------------------------------------------------------------------------
    /// <summary>
    /// sourcePos = Assuming the drawn cards come from a source do visual effect.
    /// </summary>
    public void DrawCardUI(TG_BattleCard battleCard, int slotIndex, float drawAnimSpeedMultiplier, Action<Vector3> activateCardDelegate, Action activateCardEffectsDelegate, Action discardCardDelegate, 
        Action drawCardDelegate, Action payUsageCostDelegate, Vector3? sourcePos = null)
    {
        TG_BattleCardUI cardUI = GetCardUIByDataType(battleCard.CardData);

        // Setting the sibling index to the slot keeps hierarchy order, and so layout order, equal
        // to slot order. The name joins slot and card name, e.g. slot 2 with a card named Strike
        // becomes 2Strike.
        cardUI.SlotIndex = slotIndex;
        cardUI.transform.SetSiblingIndex(cardUI.SlotIndex);
        cardUI.gameObject.name = cardUI.SlotIndex.ToString() + battleCard.CardData.CardName;
        
        // The card reads its usage count live from the battle card through this delegate.
        cardUI.m_GetUsageCount = new TG_BattleCardUI.GetUsageCount(battleCard.GetUsageCount);

        cardUI.ActivateCardDelegate = activateCardDelegate;
        // Plain assignment first replaces any handler left from the card's previous pooled use,
        // then the respacing handler is appended; Count is read when the card activates, not now.
        cardUI.ActivateCardDelegate += (x) => AdjustCardSpacing(ActiveCards.Count);

        cardUI.ActivateCardEffectsDelegate = activateCardEffectsDelegate;
        cardUI.DiscardCardDelegate = discardCardDelegate;
        cardUI.DrawCardDelegate = drawCardDelegate;
        cardUI.PayUsageCostDelegate = payUsageCostDelegate;

        if (battleCard.CardData.GetType() == typeof(TG_SO_SpellData))
        {
            // The cast holds because GetCardUIByDataType picked the spell pool for this exact
            // type. Unpicking calls PickSpell with null.
            TG_SpellCardUI spellCardUI = (TG_SpellCardUI)cardUI;
            TG_SO_SpellData spellData = (TG_SO_SpellData)battleCard.CardData;

            spellCardUI.PickSpellDelegate = () => m_SpellManager.PickSpell(spellData);
            spellCardUI.UnpickSpellDelegate = () => m_SpellManager.PickSpell(null);
            spellCardUI.SpellTargetingDelegate = m_SpellManager.UpdateMagicCirclePos;
        }

        // Added before targetPos is computed so Count includes this card when compared with the
        // hand size.
        ActiveCards.Add(cardUI);
                
        battleCard.CardUI = cardUI;

        // The debugger's hand size replaces the persistent one when its debug mode is on.
        int cardHandSize = m_Debugger.m_CardHandSizeDebugMode ? m_Debugger.m_CardHandSize : m_Persistents.GetCardHandSize();

        // Example with a hand size of 5: the 6th card goes beside the 5th via GetOverdrawCardPos;
        // while Count is 5 or less, the card flies to the spot the last removed card left.
        Vector3 targetPos = ActiveCards.Count > cardHandSize ? GetOverdrawCardPos() : m_LastUsedCardPos;
        // Card data is shown, the layout re-enabled and the hand angle refreshed only inside this
        // callback, which the draft vfx receives as its last argument.
        Action update = () =>
        {
            cardUI.DisplayDataOnCard(battleCard);
            AdjustLayoutGroup(true);
           
            TG_PlayerBaseManager.Instance.SetHandCardAngle(false);
        };
        
        // Without a source, the card appears to come from the deck pile.
        if (sourcePos == null)
        {
            sourcePos = m_DeckHolder.position;
        }

        m_CardDraftingVfx.PlayDraftCardVfx((Vector3)sourcePos, targetPos, Vector3.zero, Vector3.one, drawAnimSpeedMultiplier, update);
    }
    //--------------------------------------------------------------------------
    public void DiscardCardUI(TG_BattleCardUI cardUI, bool alwaysZeroIndex = false, bool withoutActivation = false)
    {
        // With alwaysZeroIndex the first hand child's position is stored and the layout group is
        // left as it is.
        if (alwaysZeroIndex)
        {
            m_LastUsedCardPos = m_CardsHolder.GetChild(0).position;
        }
        else
        {
            m_LastUsedCardPos = cardUI.transform.position;

            // Count still includes the leaving card here. With a hand size of 5 and 6 cards, the
            // layout group stays enabled; with 5 or fewer it is disabled, so it stops rearranging
            // the remaining cards.
            int cardHandSize = m_Debugger.m_CardHandSizeDebugMode ? m_Debugger.m_CardHandSize : m_Persistents.GetCardHandSize();

            if (ActiveCards.Count > cardHandSize)
            {
                AdjustLayoutGroup(true);
            }
            else
            {
                AdjustLayoutGroup(false);
            }
        }
                
        // withoutActivation hides the card at once and moves it toward the end of the holder's
        // children, past the hand's slots.
        if (withoutActivation)
        {
            cardUI.gameObject.SetActive(false);
            cardUI.transform.SetSiblingIndex(99);
        }
        
        ActiveCards.Remove(cardUI);
        PlayDiscardAnim(cardUI.GetCardVisualPosition());
        // Discard also refreshes the hand card angle; exhaust and destroy do not.
        TG_PlayerBaseManager.Instance.SetHandCardAngle(false);
    }
    private void PlayDiscardAnim(Vector3 cardPos)
    {
        // Flies a vfx from the card to the discard pile with the scale vectors one then zero, the
        // reverse of a draw.
        m_CardDraftingVfx.PlayDraftCardVfx(cardPos, m_DiscardPileHolder.position, Vector3.one, Vector3.zero, 0.3f, 0.7f);
    }
    //--------------------------------------------------------------------------
    public void ExhaustCardUI(TG_BattleCardUI cardUI, bool alwaysZeroIndex = false, bool withoutActivation = false)
    {
        // Same steps as DiscardCardUI, ending in an animation toward the exhaust pile.
        if (alwaysZeroIndex)
        {
            m_LastUsedCardPos = m_CardsHolder.GetChild(0).position;
        }
        else
        {
            m_LastUsedCardPos = cardUI.transform.position;

            int cardHandSize = m_Debugger.m_CardHandSizeDebugMode ? m_Debugger.m_CardHandSize : m_Persistents.GetCardHandSize();

            if (ActiveCards.Count > cardHandSize)
            {
                AdjustLayoutGroup(true);
            }
            else
            {
                AdjustLayoutGroup(false);
            }
        }

        if (withoutActivation)
        {
            cardUI.gameObject.SetActive(false);
            cardUI.transform.SetSiblingIndex(99);
        }
        
        ActiveCards.Remove(cardUI);
        PlayExhaustAnim(cardUI.GetCardVisualPosition());
    }
    private void PlayExhaustAnim(Vector3 cardPos)
    {
        // Same flight as the discard animation, aimed at the exhaust pile.
        m_CardDraftingVfx.PlayDraftCardVfx(cardPos, m_ExhaustPileHolder.position, Vector3.one, Vector3.zero, 0.3f, 0.7f);
    }
    //--------------------------------------------------------------------------
    public void DestroyCardUI(TG_BattleCardUI cardUI, bool alwaysZeroIndex = false, bool withoutActivation = false)
    {
        // Same steps again; the card leaves through PlayDestroyAnim instead of toward a pile.
        if (alwaysZeroIndex)
        {
            m_LastUsedCardPos = m_CardsHolder.GetChild(0).position;
        }
        else
        {
            m_LastUsedCardPos = cardUI.transform.position;

            int cardHandSize = m_Debugger.m_CardHandSizeDebugMode ? m_Debugger.m_CardHandSize : m_Persistents.GetCardHandSize();

            if (ActiveCards.Count > cardHandSize)
            {
                AdjustLayoutGroup(true);
            }
            else
            {
                AdjustLayoutGroup(false);
            }
        }

        if (withoutActivation)
        {
            cardUI.gameObject.SetActive(false);
            cardUI.transform.SetSiblingIndex(99);
        }
        
        ActiveCards.Remove(cardUI);
        PlayDestroyAnim(cardUI.GetCardVisualPosition());
    }
    private void PlayDestroyAnim(Vector3 cardPos)
    {
        // Keeps x and z and sets y to 1200, so the card flies straight up along y rather than
        // toward a pile.
        Vector3 targetPos = new Vector3(cardPos.x, 1200, cardPos.z);
        m_CardDraftingVfx.PlayDraftCardVfx(cardPos, targetPos, Vector3.one, Vector3.zero, 0.3f, 0.7f);
    }
    //--------------------------------------------------------------------------
    public void PlayRestockAnim(int discardPileCount)
    {
        // One outer sequence holds an inner sequence per discarded card; Join makes them all run
        // together, and a count of zero plays an empty sequence.
        Sequence sequence = DOTween.Sequence().SetId("restock cards");

        for (int i = 0; i < discardPileCount; i++)
        {
            // Each effect comes from the draft vfx pool, starts at the discard pile at zero scale,
            // and is deactivated when its sequence completes.
            GameObject discardEffect = m_CardDraftingVfx.VfxPooler.GetPooledObject();
            discardEffect.SetActive(true);

            discardEffect.transform.position = m_DiscardPileHolder.position;
            discardEffect.transform.localScale = Vector3.zero;

            // Timing: the move takes 0.6s; scale rises to one over the first 0.4s, then a delayed
            // 0.2s tween shrinks it to zero, so both end at 0.6s.
            Sequence IndividualSequence = DOTween.Sequence().Append(discardEffect.transform.DOMove(m_DeckHolder.position, 0.6f));
            IndividualSequence.Join(discardEffect.transform.DOScale(Vector3.one, 0.4f));
            IndividualSequence.Join(discardEffect.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.4f));
            IndividualSequence.OnComplete(() => 
            {
                discardEffect.gameObject.SetActive(false);
            });
            IndividualSequence.SetAutoKill(true);

            sequence.Join(IndividualSequence).SetDelay(0.1f);
        }

        sequence.SetAutoKill(true);
        sequence.Play();

    }
    //--------------------------------------------------------------------------
    public void AdjustLayoutGroup(bool value)
    {
        // Enabling both lets the hand resize and rearrange; disabling them leaves the cards where
        // they are.
        m_InHandCSF.enabled = value;
        m_InHandLayoutGroup.enabled = value;
    }
    public void AdjustCardSpacing(int cardCount)
    {
        float targetSpacing = 0;
        // Example with the default -86: 5 cards keep -86, while 7 cards give -86 + (-10 * 7) =
        // -156.
        if (cardCount <= 5)
        {
            targetSpacing = m_CardSpacingDef;
        }
        else
        {
            targetSpacing = m_CardSpacingDef + (-10 * cardCount);
        }

        // Tweens from the current spacing over 0.3s instead of snapping.
        DOTween.To(() => m_InHandLayoutGroup.spacing, x => { m_InHandLayoutGroup.spacing = x; }, targetSpacing, 0.3f);
    }
    //--------------------------------------------------------------------------
    private Vector3 GetOverdrawCardPos()
    {
        // Called after the new card was added, so Count - 2 is the sibling slot before it; e.g.
        // with 6 cards it reads child 4 and adds that card's rect width to x. It relies on hand
        // cards occupying the first children in slot order.
        RectTransform rt = (RectTransform)m_CardsHolder.GetChild(ActiveCards.Count - 2);
        float width = rt.rect.width;
        Vector3 additionalCardPos = rt.position;
        additionalCardPos.x += width;
        return additionalCardPos;
    }

}
