/*
 * Gives card buttons their shared behavior. OnEnable wires the card and buy buttons of the
 * assigned TG_ItemInventoryUI, once, to the abstract click handlers, and pointer enter and exit
 * forward to the abstract hover handlers. Helper methods swap the rarity icon, the frame sprite
 * and the overlay image using sprites from the TG_SO_CardUISettings asset. Subclasses decide how
 * assigned data is shown and what each click does. The info button's listener is replaced on every
 * ShowInfoButton call rather than added to.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sirenix.OdinInspector;

/// <summary>
/// Base of the squad, spell, utility and relic card buttons used by the inventory, shop, drafting and almanac.
/// </summary>
public abstract class TG_ItemInventoryButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region FIELDS AND PROPERTIES

    [Header("Components")]
    [SerializeField] private TG_CardComponents m_CardComponents; public TG_CardComponents CardComponents { get { return m_CardComponents; } set { m_CardComponents = value; } }
    [SerializeField] private TG_ItemInventoryUI m_ItemInventoryUI; public TG_ItemInventoryUI ItemInventoryUI { get { return m_ItemInventoryUI; } set { m_ItemInventoryUI = value; } }
    [SerializeField] private TG_SO_CardUISettings m_CardSprites; public TG_SO_CardUISettings CardSprites { get { return m_CardSprites; } set { m_CardSprites = value; } }
    [SerializeField] private GameObject m_LevelupFrame;

    [Header("Global Stats Mods")]
    [SerializeField] private TG_SO_GlobalStatsMod m_PlayerStatsMod; public TG_SO_GlobalStatsMod PlayerStatsMod { get { return m_PlayerStatsMod; } set { m_PlayerStatsMod = value; } }
    [SerializeField] private TG_SO_GlobalStatsMod m_EnemyStatsMod; public TG_SO_GlobalStatsMod EnemyStatsMod { get { return m_EnemyStatsMod; } set { m_EnemyStatsMod = value; } }

    [Header("General Information Section")]
    [SerializeField] [ReadOnly] private TG_InventoryMiscData m_AssignedMiscData; public TG_InventoryMiscData AssignedMiscData { get { return m_AssignedMiscData; } set { m_AssignedMiscData = value; } }
    [ReadOnly] public int itemButtonIndex;

    /// <summary>
    /// Guards OnEnable against repeated enables, which would otherwise add OnClickCard and
    /// OnClickBuy again and run them once more per click.
    /// </summary>
    private bool m_ListenersAdded;

    #endregion

    #region UNITYFUNCTIONS
    protected virtual void OnEnable()
    {
        // When ItemInventoryUI is null the flag stays false, so a later enable made after the UI
        // is assigned still wires the listeners.
        if (m_ListenersAdded || ItemInventoryUI == null) return;
        m_ListenersAdded = true;
        // Either button may be absent; only the ones present get a listener, and the flag is set
        // regardless.
        if (ItemInventoryUI.cardButton != null) ItemInventoryUI.cardButton.onClick.AddListener(OnClickCard);
        if (ItemInventoryUI.buyButton != null) ItemInventoryUI.buyButton.onClick.AddListener(OnClickBuy);
    }
    #endregion

    #region ABSTRACT FUNCTIONS
    public abstract void UpdateButtonWithAssignedData();
    public abstract void UpdateButtonNameAndDesc();
    public abstract void OnEnter();
    public abstract void OnExit();
    public abstract void OnClickCard();
    public abstract void OnClickBuy();
    public abstract void OnClickDiscard();
    #endregion

    #region GENERAL FUNCTIONS
    public void SetIndex(int index)
    {
        itemButtonIndex = index;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        OnEnter();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OnExit();
    }

    /// <summary>
    /// Card tier 1 to 4 picks the matching rarity icon
    /// </summary>
    public void UpdateRarityIconImage(int cardTier)
    {
        // A missing rarity image or sprite asset makes this call do nothing.
        if (CardComponents.CardRarity == null || CardSprites == null) return;
        switch (cardTier)
        {
            case 1: CardComponents.CardRarity.sprite = CardSprites.RarityIcon1; break;
            case 2: CardComponents.CardRarity.sprite = CardSprites.RarityIcon2; break;
            case 3: CardComponents.CardRarity.sprite = CardSprites.RarityIcon3; break;
            // Any tier other than 1 to 3 gets the fourth icon, including 0, negative values and
            // values above 4; for example, tier 7 shows RarityIcon4.
            default: CardComponents.CardRarity.sprite = CardSprites.RarityIcon4; break;
        }
    }

    public void ToggleLevelupFrame(bool isLeveledUp)
    {
        if (m_LevelupFrame != null) m_LevelupFrame.SetActive(isLeveledUp);
        // The frame sprite is swapped only when both the frame image and the sprite asset exist;
        // the level-up frame object is toggled independently of them.
        if (CardComponents.CardFrame != null && CardSprites != null)
        {
            CardComponents.CardFrame.sprite = isLeveledUp ? CardSprites.LeveledUpFrame : CardSprites.NotLeveledUpFrame;
        }
    }

    public void ShowInfoButton(Action onClickInfoAction)
    {
        ItemInventoryUI.infoButton.gameObject.SetActive(true);
        // Clearing first leaves one runtime listener, so calling this twice replaces the earlier
        // action instead of running both.
        ItemInventoryUI.infoButton.onClick.RemoveAllListeners();
        // The null-conditional means a null action leaves a visible info button that does nothing
        // when clicked.
        ItemInventoryUI.infoButton.onClick.AddListener(() => { onClickInfoAction?.Invoke(); });
    }

    public void HideInfoButton()
    {
        // Listeners are cleared before hiding, so no earlier action survives into the next
        // ShowInfoButton call.
        ItemInventoryUI.infoButton.onClick.RemoveAllListeners();
        ItemInventoryUI.infoButton.gameObject.SetActive(false);
    }

    public void HideDisabledImage()
    {
        CardComponents.DisabledImage.SetActive(false);
    }

    public void ShowSoldOutImage()
    {
        // Without a settings asset the overlay is still shown, with its sprite set to null; the
        // same holds for the two methods below.
        ShowDisabledImage(CardSprites != null ? CardSprites.SoldOut : null);
    }

    public void ShowNoManaImage()
    {
        ShowDisabledImage(CardSprites != null ? CardSprites.NoMana : null);
    }

    public void ShowMaxUpgradedImage()
    {
        ShowDisabledImage(CardSprites != null ? CardSprites.MaxUpgrade : null);
    }

    private void ShowDisabledImage(Sprite sprite)
    {
        Image disabledImage = CardComponents.DisabledImage.GetComponent<Image>();
        // If the overlay object has no Image component, its sprite is left unchanged, but the
        // object is still activated.
        if (disabledImage != null) disabledImage.sprite = sprite;
        CardComponents.DisabledImage.SetActive(true);
    }
    #endregion
}
