/*
 * Runs the shop screen at a world-map node. It lays out squad, spell, utility and relic offers on
 * pooled inventory buttons, colors and enables each price against the player's souls, and charges
 * souls when an offer is bought. AssignShopInventory fills the buttons from data lists and
 * bought-ID lists and then runs CheckPrices. Each button's click action calls the matching Buy
 * method and then CheckPrices again, so the other offers reflect the new balance. When the deck or
 * relic inventory is at its cap, a purchase goes through FinishTransaction, which removes the
 * button, and then starts the world map's matching discard step. A paid card-discard service and a
 * Spine shopkeeper portrait rendered into a RenderTexture are also handled here.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button lists, button prefabs, slotPanel, itemButtonList, infoPanel, backButton and
/// gameParameters used below come through the base class TG_InventoryBaseUI.
/// </summary>
public class TG_ShopUI : TG_InventoryBaseUI {

    /// <summary>
    /// NORMAL only clears the disabled overlay. SOLD and DISABLED both lock the button in the same
    /// way and differ only in the image shown: sold-out or no-mana.
    /// </summary>
    public enum CardState { NORMAL, SOLD, DISABLED }

    /// <summary>
    /// The amount FinishTransaction subtracts from the player's souls. The Buy methods set it
    /// immediately before they call FinishTransaction on their full-inventory path.
    /// </summary>
    [HideInInspector] public int currentTransactionSoulsValue;
    
    /// <summary>
    /// Stays -1 until AssignShopRandomSeed is called. Each purchase reseeds Random with this value,
    /// so every purchase in one shop draws the same derived value.
    /// </summary>
    private int currentRandomSeed = -1;
    
    /// <summary>
    /// The button FinishTransaction destroys and removes from its list. It is set just before that
    /// call and reset to null afterwards; while it is null, FinishTransaction only charges souls.
    /// </summary>
    private TG_ItemInventoryButton currentShopButton;

    [SerializeField] private Button discardButton;
    [SerializeField] private Text discardButtonPriceText;
    
    /// <summary>
    /// Holds squad, spell and utility cards in one mixed list. AssignShopInventory sorts them out
    /// by exact runtime type.
    /// </summary>
    private List<TG_SO_CardData> shopDeckDataList;
    private List<TG_SO_RelicData> shopRelicDataList;

    /// <summary>
    /// These four fields hold the caller's own list objects, because assignment copies only the
    /// reference. The IDs the Buy methods append here are therefore visible to whoever passed the
    /// lists in.
    /// </summary>
    private List<string> _boughtSquadCardIdList;
    private List<string> _boughtSpellCardIdList;
    private List<string> _boughtUtilityCardIdList;
    private List<string> _boughtRelicCardIdList;
    
    /// <summary>
    /// Its Camera renders the shopkeeper into m_RenderTexture, which shopkeeperImage then displays.
    /// </summary>
    [SerializeField] private TG_SpineViewer m_SpineViewer;
    /// <summary>
    /// Depth-buffer bit count passed to the RenderTexture constructor in InitSpineViewer.
    /// </summary>
    [Header("Spine Animations")] 
    [SerializeField] private int m_RenderTextureDepth = 16;
    /// <summary>
    /// Set once InitSpineViewer finishes. Later calls to InitShopSpine only swap the skeleton asset
    /// and re-enable the viewer.
    /// </summary>
    private bool spineIsInitialized;
    public SkeletonDataAsset shopSkeletonDataAsset;

    [Header("Persistents")] 
    [SerializeField] private TG_SO_RelicPersistents m_RelicPersistents;
    
    [Header("Global Stats Mod")]
    [SerializeField] private TG_SO_GlobalStatsMod m_PlayerStatsMod;
    [SerializeField] private TG_SO_GlobalStatsMod m_EnemyStatsMod;

    [Header("Portrait")] 
    [SerializeField] private RawImage shopkeeperImage;
    
    [Header("Vfx")] 
    [SerializeField] private TG_CardDraftingVfx m_CardDraftingVfx;
        
    /// <summary>
    /// Sized to shopkeeperImage's rect when created. Any previous texture is released before a new
    /// one replaces it.
    /// </summary>
    private RenderTexture m_RenderTexture;

    /// <summary>
    /// Price colors chosen by CheckCardPrice. Normal means the combined modifier leaves the cost at
    /// its base, higher means above base, lower means below base. The not-enough-souls color
    /// overrides the other three whenever souls are below the cost.
    /// </summary>
    [SerializeField] private Color m_NormalPriceTextColor; 
    [SerializeField] private Color m_LowerPriceTextColor;   
    [SerializeField] private Color m_HigherTextColor; 
    [SerializeField] private Color m_NotEnoughSoulsPriceTextColor;

    /// <summary>
    /// Runs the base setup first, then wires the discard button to OnClickDiscardButton.
    /// </summary>
    public override void Init() {

        base.Init();
        discardButton.onClick.AddListener(OnClickDiscardButton);
    }
    
    public void Update() {

        InputControls();
    }
    
    /// <summary>
    /// Escape acts as Back only when no info panel, no confirmation dialog and no player inventory
    /// is open. This way Escape does not close the shop underneath one of those layers.
    /// </summary>
    public void InputControls() {

        if (Input.GetKeyDown(KeyCode.Escape) && !infoPanel.gameObject.activeSelf && 
            !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive() &&
            !MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.playerInventoryUI.gameObject.activeSelf) {
            
            // Invoking onClick runs the back button's listeners exactly as a real click would.
            backButton.onClick.Invoke();
        }
    }
    
    /// <summary>
    /// Passed to TG_WorldMap.DiscardChosenCard as a callback. The charge therefore happens only
    /// when that call invokes it, not on the click itself.
    /// </summary>
    public void FinishDiscardTransaction() {

        // The price is charged by passing its negative to AddSoulsFlat.
        MyTools_GenericSingleton<TG_WorldMap>.Instance.AddSoulsFlat(-gameParameters.SHOP_DISCARD_PRICE, false, false);

        // Stored on the current node's shop data, so ShowInventoryUI keeps the discard button
        // hidden whenever this node's shop is reopened.
        MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.NodeShopData.havePurchasedDiscard = true;
        
        discardButton.gameObject.SetActive(false);
        
        // The balance just dropped, so card and discard prices are re-evaluated.
        CheckPrices();
    }

    public void OnClickDiscardButton() {

        // Checks the balance again at click time. Example: with a price of 50 and 49 souls, the
        // click only logs and no discard starts.
        if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls >= gameParameters.SHOP_DISCARD_PRICE) {
            
            MyTools_GenericSingleton<TG_WorldMap>.Instance.DiscardChosenCard(false, FinishDiscardTransaction);
        }
        else {
            Debug.Log("Not Enough Money");
        }
    }
    
    /// <summary>
    /// The same UI is reused for every shop node. For that reason, the discard price text and the
    /// button's visibility are refreshed from the current node each time the shop is shown.
    /// </summary>
    public override void ShowInventoryUI() {
        
        base.ShowInventoryUI();

        discardButtonPriceText.text = gameParameters.SHOP_DISCARD_PRICE.ToString();

        if (MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.nodeData.NodeShopData.havePurchasedDiscard) {
        
            discardButton.gameObject.SetActive(false);
        }
        else {
            discardButton.gameObject.SetActive(true);
        }

        InitShopSpine();
    }

    public override void HideInventoryUI() {

        base.HideInventoryUI();

        // Only the viewer is disabled. The render texture and spineIsInitialized are kept, so the
        // next show just re-enables the viewer.
        m_SpineViewer.Disable();
    }

    /// <summary>
    /// The skeleton asset is swapped on every call. The render texture is built only on the first
    /// call, through the coroutine.
    /// </summary>
    public void InitShopSpine() {
        
        m_SpineViewer.ChangeSkeletonDataAsset(shopSkeletonDataAsset);

        if (spineIsInitialized) {

            m_SpineViewer.Enable();
            return;
        }
        
        // Runs as a coroutine so the texture size can be read after waiting for the end of the
        // frame.
        StartCoroutine(InitSpineViewer());
    }
    
    public IEnumerator InitSpineViewer() {
        
        // Waiting until the end of the frame lets the UI layout for this frame finish before the
        // image's rect size is read.
        yield return new WaitForEndOfFrame();

        // Frees the previous texture's GPU resources before a new one replaces it.
        if (m_RenderTexture != null) {
            m_RenderTexture.Release();
        }
        
        // Width and height are truncated to int. Example: a rect of 300.7 by 400.2 gives a 300 by
        // 400 texture.
        m_RenderTexture = new RenderTexture((int) shopkeeperImage.rectTransform.rect.width, 
            (int) shopkeeperImage.rectTransform.rect.height, m_RenderTextureDepth, RenderTextureFormat.ARGB32);

        // Point filtering samples the nearest texel, with no blending between texels.
        m_RenderTexture.filterMode = FilterMode.Point;
        
        // Allocates the texture on the GPU now rather than on first use.
        m_RenderTexture.Create();

        // Links the two ends: the image displays the texture, and the viewer's camera draws into
        // it.
        shopkeeperImage.texture = m_RenderTexture;
        m_SpineViewer.Camera.targetTexture = m_RenderTexture;
        
        m_SpineViewer.Enable();
        
        spineIsInitialized = true;
    }

    /// <summary>
    /// Only stored here. The Buy methods read it at purchase time.
    /// </summary>
    public void AssignShopRandomSeed(int randomSeed) {

        currentRandomSeed = randomSeed;
    }
        
    /// <summary>
    /// Fills pooled buttons per type in list order, growing a pool when it runs short and hiding
    /// any buttons left over from a previous shop. Every button that gets assigned is appended to
    /// itemButtonList. Relic buttons are indexed by their position in relicDataList.
    /// </summary>
    public void AssignShopInventory(List<TG_SO_CardData> cardDataList, List<TG_SO_RelicData> relicDataList,
        List<string> boughtSquadCardIdList, List<string> boughtSpellCardIdList, List<string> boughtUtilityCardIdList, 
        List<string> boughtRelicCardIdList) {
        
        CleanSquadButtonList();
        CleanSpellButtonList();
        CleanRelicButtonList();

        shopDeckDataList = cardDataList;
        shopRelicDataList = relicDataList;

        // Kept so CheckCardPrice can skip bought offers and the Buy methods can record new
        // purchases.
        _boughtSquadCardIdList = boughtSquadCardIdList;
        _boughtSpellCardIdList = boughtSpellCardIdList;
        _boughtUtilityCardIdList = boughtUtilityCardIdList;
        _boughtRelicCardIdList = boughtRelicCardIdList;
        
        int i;

        // Each counter is the next button index for its type. After the loop, it is also the
        // number of buttons of that type in use.
        int squadIndex = 0;
        int spellIndex = 0;
        int utilityIndex = 0;

        TG_ItemInventoryButton itemButton = null;
        
        // Copies are made because matched IDs are removed one by one while offers are assigned.
        // Example: an ID listed twice as bought, with the same card offered three times, marks the
        // first two offers SOLD and leaves the third buyable. The stored bought lists stay
        // unchanged.
        List<string> tempBoughtSquadCardIDList = new List<string>(_boughtSquadCardIdList);
        List<string> tempBoughtSpellCardIDList = new List<string>(_boughtSpellCardIdList);
        List<string> tempBoughtUtilityCardIDList = new List<string>(_boughtUtilityCardIdList);
        
        for (i = 0; i < shopDeckDataList.Count; i++) {

            // Compares the exact runtime type, so an instance of a subclass of these data types
            // would match no branch.
            if (shopDeckDataList[i].GetType() == typeof(TG_SO_SquadData)) {
                
                itemButton = AssignSquadToButton(squadIndex, (TG_SO_SquadData) shopDeckDataList[i], tempBoughtSquadCardIDList);
                squadIndex++;
            }
            if (shopDeckDataList[i].GetType() == typeof(TG_SO_SpellData)) {
                
                itemButton = AssignSpellToButton(spellIndex, (TG_SO_SpellData) shopDeckDataList[i], tempBoughtSpellCardIDList);
                
                spellIndex++;
            }
            if (shopDeckDataList[i].GetType() == typeof(TG_SO_UtilityCardData)) {
                
                itemButton = AssignUtilityToButton(utilityIndex, (TG_SO_UtilityCardData) shopDeckDataList[i], tempBoughtUtilityCardIDList);
                
                utilityIndex++;
            }
            if (itemButton != null) {
                
                itemButtonList.Add(itemButton);
            }
        }
        
        // Hides pooled buttons beyond what this shop uses. Example: with 5 squad buttons from an
        // earlier shop and 3 squads now, indices 3 and 4 are hidden.
        for (i = squadIndex; i < squadButtonList.Count; i++) {
            
            HideSquadButtonByIndex(i);
        }
        
        for (i = spellIndex; i < spellButtonList.Count; i++) {
            
            HideSpellButtonByIndex(i);
        }
        
        for (i = utilityIndex; i < utilityButtonList.Count; i++) {
            
            HideUtilityButtonByIndex(i);
        }
        
        // Relics use no consumable copy. AssignRelicToButton checks the full bought-relic list, so
        // every relic offer whose ID is in it shows SOLD.
        for (i = 0; i < shopRelicDataList.Count; i++) {
            
            itemButton = AssignRelicToButton(i, shopRelicDataList[i]);
            
            if (itemButton != null) {
                
                itemButtonList.Add(itemButton);
            }
        }
        
        for (i = shopRelicDataList.Count; i < relicButtonList.Count; i++) {
            
            HideRelicButtonByIndex(i);
        }
        
        // Runs after every button is assigned, so the price pass sees the final set of visible
        // buttons.
        CheckPrices();
    }

    /// <summary>
    /// Called after a shop is assigned, after each purchase made through a button click, and after
    /// a paid discard.
    /// </summary>
    public void CheckPrices() {

        CheckCardPrice();
        CheckDiscardPrice();
    }

    /// <summary>
    /// Example: with 30 souls and a price of 50, the button becomes non-interactable and its price
    /// shows the not-enough color.
    /// </summary>
    public void CheckDiscardPrice() {
        
        if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls < gameParameters.SHOP_DISCARD_PRICE) {
            
            discardButton.interactable = false;
            discardButtonPriceText.color = m_NotEnoughSoulsPriceTextColor;
        }
        else {
            discardButton.interactable = true;
            discardButtonPriceText.color = m_NormalPriceTextColor;
        }
    }

    /// <summary>
    /// The cost of each visible, unbought offer is its base cost times (1 + player modifier + enemy
    /// modifier). Example: base 100 with modifiers 0.1 and -0.3 gives 80, shown in the lower color;
    /// with only 70 souls, it is disabled instead. This pass only ever turns buttons off; the
    /// Assign methods turn them back on.
    /// </summary>
    public void CheckCardPrice() {

        foreach (TG_SquadInventoryButton inventorySquadButton in squadButtonList) {
            
            // Skips hidden pooled buttons, whose assigned data may still come from an earlier
            // shop.
            if (inventorySquadButton.gameObject.activeSelf) {
                
                TG_SO_SquadData squadData = inventorySquadButton.AssignedSquadData;

                // Bought offers are skipped so their SOLD look is not overwritten with price
                // colors.
                if (_boughtSquadCardIdList.Contains(squadData.CardID) == false) {
                    
                    float souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
                    
                    // The two modifiers are added, not multiplied. Example: 0.2 and 0.2 give 1.4
                    // times the base, not 1.44.
                    float globalMod = m_PlayerStatsMod.CardSquad_ShopPriceMod + m_EnemyStatsMod.CardSquad_ShopPriceMod;
                     
                    float soulsCost = squadData.ShopCost + squadData.ShopCost * globalMod;

                    // Integer souls are compared with a float cost. Example: a cost of 99.5 with
                    // 99 souls disables the offer.
                    if (souls < soulsCost) {
                        
                        inventorySquadButton.ItemInventoryUI.cardButton.interactable = false;
                        inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NotEnoughSoulsPriceTextColor;
                        
                        SetSquadButtonState(inventorySquadButton, CardState.DISABLED);
                    }
                    else {

                        // The cost equals the base cost only when the summed modifier is 0 or the
                        // base cost is 0.
                        if (soulsCost == squadData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;    
                        }
                        else if (soulsCost > squadData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_HigherTextColor;        
                        }
                        else if (soulsCost < squadData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_LowerPriceTextColor;
                        }
                    }
                }
            }
        }
            
        // Same pass for spell buttons, using the spell price modifiers.
        foreach (TG_SpellInventoryButton inventorySquadButton in spellButtonList) {
            
            if (inventorySquadButton.gameObject.activeSelf) {
                
                TG_SO_SpellData spellData = inventorySquadButton.AssignedSpellData;

                if (_boughtSpellCardIdList.Contains(spellData.CardID) == false) {
                    
                    float souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
                    
                    float globalMod = m_PlayerStatsMod.CardSpell_ShopPriceMod + m_EnemyStatsMod.CardSpell_ShopPriceMod;
                     
                    float soulsCost = spellData.ShopCost + spellData.ShopCost * globalMod;

                    if (souls < soulsCost) {
                        
                        inventorySquadButton.ItemInventoryUI.cardButton.interactable = false;
                        inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NotEnoughSoulsPriceTextColor;
                        
                        SetSpellButtonState(inventorySquadButton, CardState.DISABLED);
                    }
                    else {

                        if (soulsCost == spellData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;    
                        }
                        else if (soulsCost > spellData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_HigherTextColor;        
                        }
                        else if (soulsCost < spellData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_LowerPriceTextColor;
                        }
                    }
                }
            }
        }
            
        // Same pass for utility buttons, using the utility price modifiers.
        foreach (TG_UtilityInventoryButton inventorySquadButton in utilityButtonList) {
            
            if (inventorySquadButton.gameObject.activeSelf) {
                
                TG_SO_UtilityCardData utilityData = inventorySquadButton.AssignedUtilityData;

                if (_boughtUtilityCardIdList.Contains(utilityData.CardID) == false) {
                    
                    float souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
                    
                    float globalMod = m_PlayerStatsMod.CardUtility_ShopPriceMod + m_EnemyStatsMod.CardUtility_ShopPriceMod;
                     
                    float soulsCost = utilityData.ShopCost + utilityData.ShopCost * globalMod;

                    if (souls < soulsCost) {
                        
                        inventorySquadButton.ItemInventoryUI.cardButton.interactable = false;
                        inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NotEnoughSoulsPriceTextColor;
                        
                        SetUtilityButtonState(inventorySquadButton, CardState.DISABLED);
                    }
                    else {

                        if (soulsCost == utilityData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;    
                        }
                        else if (soulsCost > utilityData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_HigherTextColor;        
                        }
                        else if (soulsCost < utilityData.ShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_LowerPriceTextColor;
                        }
                    }
                }
            }
        }
        
        // Same pass for relic buttons. It keys on RelicID and prices from RelicShopCost with the
        // relic modifiers.
        foreach (TG_RelicInventoryButton inventorySquadButton in relicButtonList) {
            
            if (inventorySquadButton.gameObject.activeSelf) {
                
                TG_SO_RelicData relicData = inventorySquadButton.AssignedRelicData;

                if (_boughtRelicCardIdList.Contains(relicData.RelicID) == false) {
                    
                    float souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
                    
                    float globalMod = m_PlayerStatsMod.Relic_ShopPriceMod + m_EnemyStatsMod.Relic_ShopPriceMod;

                    float soulsCost = relicData.RelicShopCost + relicData.RelicShopCost * globalMod;

                    if (souls < soulsCost) {
                        
                        inventorySquadButton.ItemInventoryUI.cardButton.interactable = false;
                        inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NotEnoughSoulsPriceTextColor;
                        
                        SetRelicButtonState(inventorySquadButton, CardState.DISABLED);
                    }
                    else {

                        if (soulsCost == relicData.RelicShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;    
                        }
                        else if (soulsCost > relicData.RelicShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_HigherTextColor;        
                        }
                        else if (soulsCost < relicData.RelicShopCost) {
                            
                            inventorySquadButton.ItemInventoryUI.buyPriceText.color = m_LowerPriceTextColor;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callers pass consecutive indices starting at 0, so when the pool is short the new button is
    /// appended exactly at buttonIndex. Otherwise the existing button at that index is shown again.
    /// The button ends up either SOLD or fully buyable.
    /// </summary>
    public TG_ItemInventoryButton AssignSquadToButton(int buttonIndex, TG_SO_SquadData squadData, List<string> tempBoughtSquadCardIDList) {

        if (squadButtonList.Count <= buttonIndex) {
            
            TG_SquadInventoryButton buttonAux = Instantiate(squadButtonPrefab, slotPanel.deckGroup).GetComponent<TG_SquadInventoryButton>();
            squadButtonList.Add(buttonAux);
        }
        else {

            ShowSquadButtonByIndex(buttonIndex);
        }
                
        // Each squad button takes a free model viewer from the shared manager for its unit
        // preview.
        TG_UnitModelViewer unitModelViewer = MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer();
        
        squadButtonList[buttonIndex].Init(squadData, null, unitModelViewer, true);
        squadButtonList[buttonIndex].UpdateButtonWithAssignedData();
        squadButtonList[buttonIndex].SetIndex(buttonIndex);
        // Resets the color, since a pooled button may still carry a color from an earlier
        // CheckPrices run.
        squadButtonList[buttonIndex].ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;
        
        // A match consumes one copy of the ID, so each earlier purchase covers only one offer.
        if (tempBoughtSquadCardIDList.Contains(squadData.CardID)) {
            
            SetSquadButtonState(squadButtonList[buttonIndex], CardState.SOLD);
                
            tempBoughtSquadCardIDList.Remove(squadData.CardID);
        }
        else {
            
            // The click action looks up the button's position with IndexOf at click time.
            // FinishTransaction removes bought buttons from the list, which shifts the indices of
            // later buttons.
            TG_SquadInventoryButton squadButton = squadButtonList[buttonIndex];
            squadButtonList[buttonIndex]._mouseClickAction = (a, b) => { BuySquad(squadButtonList.IndexOf(squadButton), squadData); CheckPrices(); };
            squadButtonList[buttonIndex]._mouseEnterAction = (a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData, true, false, true); };
            squadButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
                
            squadButtonList[buttonIndex].ItemInventoryUI.cardPricePanel.gameObject.SetActive(true);
            
            // The info button opens a detail panel whose command button buys this squad.
            squadButtonList[buttonIndex].ShowInfoButton(() => {OpenSquadInfoPanel(squadData, squadButton);});
                    
            squadButtonList[buttonIndex].HideDisabledImage();

            // Re-enabled because a pooled button may have been locked by an earlier shop.
            squadButtonList[buttonIndex].ItemInventoryUI.cardButton.interactable = true;
        }
        
        return squadButtonList[buttonIndex];
    }
    
    /// <summary>
    /// Same pattern as AssignSquadToButton for spells, without a model viewer.
    /// </summary>
    public TG_ItemInventoryButton AssignSpellToButton(int buttonIndex, TG_SO_SpellData spellData, List<string> tempBoughtSpellCardIDList) {
        
        if (spellButtonList.Count <= buttonIndex) {
            
            TG_SpellInventoryButton buttonAux = Instantiate(spellButtonPrefab, slotPanel.deckGroup).GetComponent<TG_SpellInventoryButton>();
            spellButtonList.Add(buttonAux);
        }
        else {

            ShowSpellButtonByIndex(buttonIndex);
        }
        
        spellButtonList[buttonIndex].Init(spellData, null);
        spellButtonList[buttonIndex].UpdateButtonWithAssignedData();
        spellButtonList[buttonIndex].SetIndex(buttonIndex);
        spellButtonList[buttonIndex].ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;

        if (tempBoughtSpellCardIDList.Contains(spellData.CardID)) {
            
            SetSpellButtonState(spellButtonList[buttonIndex], CardState.SOLD);
            
            tempBoughtSpellCardIDList.Remove(spellData.CardID);
        }
        else {
            
            TG_SpellInventoryButton spellButton = spellButtonList[buttonIndex];
            spellButtonList[buttonIndex]._mouseClickAction = (a, b) => { BuySpells(spellButtonList.IndexOf(spellButton), spellData);  CheckPrices();};
            spellButtonList[buttonIndex]._mouseEnterAction = (a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSpell(spellData, true, false, true); };
            spellButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };
                
            spellButtonList[buttonIndex].ItemInventoryUI.cardPricePanel.gameObject.SetActive(true);

            spellButtonList[buttonIndex].ShowInfoButton(() => { OpenSpellInfoPanel(spellData, spellButton); });
                    
            spellButtonList[buttonIndex].HideDisabledImage();

            spellButtonList[buttonIndex].ItemInventoryUI.cardButton.interactable = true;    
        }

        return spellButtonList[buttonIndex];
    }
    
    /// <summary>
    /// Same pattern as AssignSquadToButton for utility cards, without a model viewer.
    /// </summary>
    public TG_ItemInventoryButton AssignUtilityToButton(int buttonIndex, TG_SO_UtilityCardData utilityData, List<string> tempBoughtUtilityCardIDList) {
        
        if (utilityButtonList.Count <= buttonIndex) {
            
            TG_UtilityInventoryButton buttonAux = Instantiate(utilityButtonPrefab, slotPanel.deckGroup).GetComponent<TG_UtilityInventoryButton>();
            utilityButtonList.Add(buttonAux);
        }
        else {

            ShowUtilityButtonByIndex(buttonIndex);
        }
        
        utilityButtonList[buttonIndex].Init(utilityData, null);
        utilityButtonList[buttonIndex].UpdateButtonWithAssignedData();
        utilityButtonList[buttonIndex].SetIndex(buttonIndex);
        utilityButtonList[buttonIndex].ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;
        
        if (tempBoughtUtilityCardIDList.Contains(utilityData.CardID)) {
            
            SetUtilityButtonState(utilityButtonList[buttonIndex], CardState.SOLD);
            
            tempBoughtUtilityCardIDList.Remove(utilityData.CardID);
        }
        else {
            
            TG_UtilityInventoryButton utilityButton = utilityButtonList[buttonIndex];
            utilityButtonList[buttonIndex]._mouseClickAction = (a, b) => { BuyUtility(utilityButtonList.IndexOf(utilityButton), utilityData); CheckPrices();};
            utilityButtonList[buttonIndex]._mouseEnterAction = (a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipUtility(utilityData, true, false, true); };
            utilityButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

            utilityButtonList[buttonIndex].ItemInventoryUI.cardPricePanel.gameObject.SetActive(true);
            
            utilityButtonList[buttonIndex].ShowInfoButton(() => { OpenUtilityInfoPanel(utilityData, utilityButton); });
                    
            utilityButtonList[buttonIndex].HideDisabledImage();

            utilityButtonList[buttonIndex].ItemInventoryUI.cardButton.interactable = true;    
        }

        return utilityButtonList[buttonIndex];
    }
    
    /// <summary>
    /// Same pooling pattern for relics. It checks the full bought-relic list, and it does not touch
    /// the price panel or the info button.
    /// </summary>
    public TG_ItemInventoryButton AssignRelicToButton(int buttonIndex, TG_SO_RelicData relicData) {
        
        if (relicButtonList.Count <= buttonIndex) {
            
            TG_RelicInventoryButton buttonAux = Instantiate(relicButtonPrefab, slotPanel.deckGroup).GetComponent<TG_RelicInventoryButton>();
            relicButtonList.Add(buttonAux);
        }
        else {

            ShowRelicButtonByIndex(buttonIndex);
        }
        
        relicButtonList[buttonIndex].Init(relicData, null);
        relicButtonList[buttonIndex].UpdateButtonWithAssignedData();
        relicButtonList[buttonIndex].SetIndex(buttonIndex);
        relicButtonList[buttonIndex].ItemInventoryUI.buyPriceText.color = m_NormalPriceTextColor;
        
        if (_boughtRelicCardIdList.Contains(relicData.RelicID)) {
            
            SetRelicButtonState(relicButtonList[buttonIndex], CardState.SOLD);
        }
        else {
            
            TG_RelicInventoryButton relicButton = relicButtonList[buttonIndex];
            relicButtonList[buttonIndex]._mouseClickAction = (a, b) => { BuyRelic(relicButtonList.IndexOf(relicButton), relicData); CheckPrices();};
            
            relicButtonList[buttonIndex]._mouseEnterAction = (a, b) => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipRelic(relicData, false); };

            relicButtonList[buttonIndex]._mouseExitAction = () => { MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips(); };

            relicButtonList[buttonIndex].HideDisabledImage();

            relicButtonList[buttonIndex].ItemInventoryUI.cardButton.interactable = true;
        }
        
        return relicButtonList[buttonIndex];
    }

    /// <summary>
    /// The buy command uses the button's stored itemButtonIndex, which SetIndex set when the button
    /// was assigned.
    /// </summary>
    public void OpenSquadInfoPanel(TG_SO_SquadData squadData, TG_SquadInventoryButton selectedSquadInventoryButton) {

        infoPanel.ShowBaseSquadInfo(squadData, false, true, () => { BuySquad(selectedSquadInventoryButton.itemButtonIndex, squadData); });
        
        // Relabels the panel's command button with the localized "buy" text.
        infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/buy"));
    }
    
    /// <summary>
    /// The buy command looks up the button's current position with IndexOf when the command runs.
    /// </summary>
    public void OpenSpellInfoPanel(TG_SO_SpellData spellData, TG_SpellInventoryButton selectedSpellInventoryButton) {

        infoPanel.ShowBaseSpellInfo(spellData, false, true, () => { BuySpells(spellButtonList.IndexOf(selectedSpellInventoryButton), spellData); });
        
        infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/buy"));
    }
    
    /// <summary>
    /// The buy command looks up the button's current position with IndexOf when the command runs.
    /// </summary>
    public void OpenUtilityInfoPanel(TG_SO_UtilityCardData utilityData, TG_UtilityInventoryButton selectedUtilityInventoryButton) {

        infoPanel.ShowBaseUtilityInfo(utilityData, false, true, () => { BuyUtility(utilityButtonList.IndexOf(selectedUtilityInventoryButton), utilityData); });
        
        infoPanel.baseDetailInfoUI.ChangeCommandButtonText(TG_Localizer.GetTranslation("GeneralUI/buy"));
    }

    /// <summary>
    /// Charges currentTransactionSoulsValue and refreshes the souls text. If a button is pending,
    /// it is removed from the shop entirely rather than marked SOLD.
    /// </summary>
    public void FinishTransaction() {

        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSouls(-currentTransactionSoulsValue);
        MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifySoulsText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls);

        if (currentShopButton != null) {

            // Unity's Destroy takes effect at the end of the frame, so the object can still be
            // type-checked and removed from its list below.
            Destroy(currentShopButton.gameObject);

            // Each check compares the exact type, so the button is removed from the one list of
            // its own type.
            if (currentShopButton.GetType() == typeof(TG_SquadInventoryButton)) {
                
                squadButtonList.Remove((TG_SquadInventoryButton) currentShopButton);    
            }
            if (currentShopButton.GetType() == typeof(TG_RelicInventoryButton)) {
                
                relicButtonList.Remove((TG_RelicInventoryButton) currentShopButton);    
            }
            if (currentShopButton.GetType() == typeof(TG_SpellInventoryButton)) {
                
                spellButtonList.Remove((TG_SpellInventoryButton) currentShopButton);    
            }

            if (currentShopButton.GetType() == typeof(TG_UtilityInventoryButton)) {
                
                utilityButtonList.Remove((TG_UtilityInventoryButton) currentShopButton);
            }

            // Called for every removed button, whatever its type.
            RearrangeSquadButtonListIndex();
            
            // Cleared so a later call with no pending button only charges souls.
            currentShopButton = null;
        }
    }

    /// <summary>
    /// Example: base 100 with a summed modifier of 0.25 costs 125; with 130 souls the buy goes
    /// through and 5 souls remain. The charge is cast to int, so a cost of 112.5 needs 112.5 souls
    /// but takes 112.
    /// </summary>
    public void BuySquad(int index, TG_SO_SquadData squadData) {

        int souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
        
        float globalMod = m_PlayerStatsMod.CardSquad_ShopPriceMod + m_EnemyStatsMod.CardSquad_ShopPriceMod;
                     
        float totalSoulsCost = squadData.ShopCost + squadData.ShopCost * globalMod;
        // Captured before the full-inventory path removes the button from squadButtonList. After
        // that removal, index no longer points at this button.
        TG_SquadInventoryButton boughtButton = squadButtonList[index];
        
        if (souls >= totalSoulsCost) {

            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayBuySfx();

            // Saves Unity's global Random state, reseeds it with the shop seed, draws one value
            // and restores the state. This gives a value derived from the shop seed without
            // disturbing other users of Random.
            var oldState = Random.state;    
                    
            Random.InitState(currentRandomSeed);
            int cardDataRandomSeed = Random.Range(0, 1000);
                    
            Random.state = oldState;
            
            infoPanel.HideAllInfoPanel();

            // While the deck is below the starting cap, the squad is added directly and its button
            // is marked SOLD. At or above the cap, the full-inventory path runs.
            if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetDeckCardAmount() <
                MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_DECK) {

                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSquad(squadData, cardDataRandomSeed);
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSouls(-(int) totalSoulsCost);
                
                MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifySoulsText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls);
                
                _boughtSquadCardIdList.Add(squadData.CardID);
                
                SetSquadButtonState(squadButtonList[index], CardState.SOLD);
            }
            else {

                // Full-inventory path: FinishTransaction charges the cost and removes the button.
                // The squad is added before StartSquadDiscard, so it is already in the deck when
                // that step runs.
                currentTransactionSoulsValue = (int) totalSoulsCost;
                
                currentShopButton = squadButtonList[index];
                
                FinishTransaction();
                
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSquad(squadData, cardDataRandomSeed);
                MyTools_GenericSingleton<TG_WorldMap>.Instance.StartSquadDiscard();

                _boughtSquadCardIdList.Add(squadData.CardID);
            }

            // Plays the draft effect at the bought button's position on both paths.
            m_CardDraftingVfx.PlayDraftCardVfx(boughtButton.transform.position, Vector3.one, Vector3.zero, 1f, null);
        }
        else {
            
            Debug.Log("NOT ENOUGH MONEY");
        }
    }
    
    /// <summary>
    /// Same flow as BuySquad for spells. Each spell is added with a count of 1, and the spell
    /// discard step starts after the ID is recorded.
    /// </summary>
    public void BuySpells(int index, TG_SO_SpellData spellData) {

        int souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
        
        float globalMod = m_PlayerStatsMod.CardSpell_ShopPriceMod + m_EnemyStatsMod.CardSpell_ShopPriceMod;
                     
        float totalSoulsCost = spellData.ShopCost + spellData.ShopCost * globalMod;
        TG_SpellInventoryButton boughtButton = spellButtonList[index];
        
        if (souls >= totalSoulsCost) {

            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayBuySfx();

            var oldState = Random.state;    
                    
            Random.InitState(currentRandomSeed);
            Random.Range(0, 1000);
                    
            Random.state = oldState;

            infoPanel.HideAllInfoPanel();

            if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetDeckCardAmount() <
                MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_DECK) {

                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSpell(spellData, 1);
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSouls(-(int) totalSoulsCost);
                
                MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifySoulsText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls);

                _boughtSpellCardIdList.Add(spellData.CardID);
        
                SetSpellButtonState(spellButtonList[index], CardState.SOLD);
            }
            else {
                Debug.Log("Spell inventory full, starts replacing");

                // Charged through FinishTransaction, which also removes the spell's button from
                // the shop.
                currentTransactionSoulsValue = (int) totalSoulsCost;
                
                currentShopButton = spellButtonList[index]; 
                
                FinishTransaction();
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSpell(spellData, 1);

                _boughtSpellCardIdList.Add(spellData.CardID);

                MyTools_GenericSingleton<TG_WorldMap>.Instance.StartSpellDiscard();
            }

            m_CardDraftingVfx.PlayDraftCardVfx(boughtButton.transform.position, Vector3.one, Vector3.zero, 1f, null);
        }
        else {
            
            Debug.Log("NOT ENOUGH MONEY");
        }
    }
    
    /// <summary>
    /// Same flow as BuySquad for utility cards, each added with a count of 1.
    /// </summary>
    public void BuyUtility(int index, TG_SO_UtilityCardData utilityData) {
        
        int souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
        
        float globalMod = m_PlayerStatsMod.CardUtility_ShopPriceMod + m_EnemyStatsMod.CardUtility_ShopPriceMod;
                     
        float totalSoulsCost = utilityData.ShopCost + utilityData.ShopCost * globalMod;
        TG_UtilityInventoryButton boughtButton = utilityButtonList[index];
        
        if (souls >= totalSoulsCost) {
            
            MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayBuySfx();
            
            var oldState = Random.state;    
                    
            Random.InitState(currentRandomSeed);
            Random.Range(0, 1000);
                    
            Random.state = oldState;

            infoPanel.HideAllInfoPanel();

            if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.GetDeckCardAmount() <
                MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_DECK) {

                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddUtility(utilityData, 1);
                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSouls(-(int) totalSoulsCost);
                
                MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifySoulsText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls);

                _boughtUtilityCardIdList.Add(utilityData.CardID);
        
                SetUtilityButtonState(utilityButtonList[index], CardState.SOLD);
            }
            else {
                Debug.Log("Utility inventory full, starts replacing");
                
                // Charged through FinishTransaction, which also removes the utility button from
                // the shop, before the card is added and the utility discard step starts.
                currentTransactionSoulsValue = (int) totalSoulsCost;

                currentShopButton = utilityButtonList[index];
                
                FinishTransaction();

                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddUtility(utilityData, 1);
                
                _boughtUtilityCardIdList.Add(utilityData.CardID);

                SetUtilityButtonState(boughtButton, CardState.SOLD);
                
                MyTools_GenericSingleton<TG_WorldMap>.Instance.StartUtilityDiscard();
            }

            m_CardDraftingVfx.PlayDraftCardVfx(boughtButton.transform.position, Vector3.one, Vector3.zero, 1f, null);
        }
        else {
            
            Debug.Log("NOT ENOUGH MONEY");
        }
    }

    /// <summary>
    /// Below the relic cap, a relic the player already owns is not bought: nothing is charged and
    /// only a log line is written. At the cap, FinishTransaction charges and removes the button,
    /// the relic is added, and the relic discard step starts.
    /// </summary>
    public void BuyRelic(int index, TG_SO_RelicData relicData) {
        
        int souls = MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
        
        float globalMod = m_PlayerStatsMod.Relic_ShopPriceMod + m_EnemyStatsMod.Relic_ShopPriceMod;
                     
        float totalSoulsCost = relicData.RelicShopCost + relicData.RelicShopCost * globalMod;
        
        if (souls >= totalSoulsCost) {

            if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.RelicSaveData.Count <
                MyTools_GenericSingleton<TG_WorldMap>.Instance.gameParameters.STARTING_MAX_INVENTORY_RELIC) {
                
                if (MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CheckIfOwnRelic(relicData.RelicID) == false) {

                    MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddRelic(relicData);
                    
                    // The relic is recorded both in the save data and in m_RelicPersistents.
                    m_RelicPersistents.AddRelic(relicData);
                    
                    MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSouls(-(int) totalSoulsCost);

                    MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifySoulsText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls);

                    _boughtRelicCardIdList.Add(relicData.RelicID);
        
                    // Marked SOLD only on this path; the full-inventory path removes the button
                    // instead.
                    SetRelicButtonState(relicButtonList[index], CardState.SOLD);
                }
                else {
                    Debug.Log("Relic Already Owned");
                }
            }
            else {
                Debug.Log("Relic inventory full, starts replacing");

                currentTransactionSoulsValue = (int) totalSoulsCost;

                currentShopButton = relicButtonList[index];
                
                FinishTransaction();
                
                m_RelicPersistents.AddRelic(relicData);

                MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddRelic(relicData);

                _boughtRelicCardIdList.Add(relicData.RelicID);

                MyTools_GenericSingleton<TG_WorldMap>.Instance.StartRelicDiscard(true);
            }
        }
        else {
            
            Debug.Log("NOT ENOUGH MONEY");
        }
    }

    /// <summary>
    /// NORMAL only hides the disabled image and does not restore interactability or the info
    /// button; the Assign methods do that. Locking first hides tooltips, because one may belong to
    /// this button, then pauses the unit preview and disables the click and info buttons.
    /// </summary>
    public void SetSquadButtonState(TG_SquadInventoryButton squadInventoryButton, CardState cardState) {

        if (cardState == CardState.NORMAL) {
            
            squadInventoryButton.HideDisabledImage();
        }
        else {
            
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
            
            squadInventoryButton.UnitModelViewer.PauseAnimation();
            
            squadInventoryButton.ItemInventoryUI.cardButton.interactable = false;
            squadInventoryButton.ItemInventoryUI.infoButton.gameObject.SetActive(false);
            
            if (cardState == CardState.SOLD) {
                
                squadInventoryButton.ShowSoldOutImage();
            }
            if (cardState == CardState.DISABLED) {
                
                squadInventoryButton.ShowNoManaImage();
            }
        }
    }
    
    /// <summary>
    /// Same as SetSquadButtonState for spells, without a model viewer to pause.
    /// </summary>
    public void SetSpellButtonState(TG_SpellInventoryButton spellInventoryButton, CardState cardState) {

        if (cardState == CardState.NORMAL) {
            
            spellInventoryButton.HideDisabledImage();
        }
        else {
            
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
            
            spellInventoryButton.ItemInventoryUI.cardButton.interactable = false;
            spellInventoryButton.ItemInventoryUI.infoButton.gameObject.SetActive(false);
            
            if (cardState == CardState.SOLD) {
                
                spellInventoryButton.ShowSoldOutImage();
            }
            if (cardState == CardState.DISABLED) {
                
                spellInventoryButton.ShowNoManaImage();
            }
        }
    }
    
    /// <summary>
    /// Same as SetSquadButtonState for utility cards, without a model viewer to pause.
    /// </summary>
    public void SetUtilityButtonState(TG_UtilityInventoryButton utilityInventoryButton, CardState cardState) {

        if (cardState == CardState.NORMAL) {
            
            utilityInventoryButton.HideDisabledImage();
        }
        else {
            
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
            
            utilityInventoryButton.ItemInventoryUI.cardButton.interactable = false;
            utilityInventoryButton.ItemInventoryUI.infoButton.gameObject.SetActive(false);
            
            if (cardState == CardState.SOLD) {
                
                utilityInventoryButton.ShowSoldOutImage();
            }
            if (cardState == CardState.DISABLED) {
                
                utilityInventoryButton.ShowNoManaImage();
            }
        }
    }
    
    /// <summary>
    /// Same as SetSquadButtonState for relics, without a model viewer to pause.
    /// </summary>
    public void SetRelicButtonState(TG_RelicInventoryButton relicInventoryButton, CardState cardState) {

        if (cardState == CardState.NORMAL) {
            
            relicInventoryButton.HideDisabledImage();
        }
        else {
            
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();
            
            relicInventoryButton.ItemInventoryUI.cardButton.interactable = false;
            relicInventoryButton.ItemInventoryUI.infoButton.gameObject.SetActive(false);
            
            if (cardState == CardState.SOLD) {
                
                relicInventoryButton.ShowSoldOutImage();
            }
            if (cardState == CardState.DISABLED) {
                
                relicInventoryButton.ShowNoManaImage();
            }
        }
    }
}
