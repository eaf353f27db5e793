/*
 * Squad card button that shows a live render of a unit model instead of a static icon, along with
 * per-member average stats, and forwards pointer and button events to subscribed callbacks. Init
 * stores the squad, the misc data and a unit model viewer, and can initialize that viewer with the
 * first squad member's unit. It then builds a render texture sized to the card icon, which the
 * viewer's camera draws into. UpdateButtonWithAssignedData fills the texts, price, stats, rarity
 * and level frame. Hovering starts the viewer's animation and leaving pauses it, both only while
 * the card is interactable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;

/// <summary>
/// Joined with a card during overall gameplay
/// </summary>
public class TG_SquadInventoryButton : TG_ItemInventoryButton
{
    #region FIELDS AND PROPERTIES

    // General Information Section
    [Header("General Information Section")]
    [SerializeField] [ReadOnly] private TG_SO_SquadData m_AssignedSquadData; public TG_SO_SquadData AssignedSquadData { get { return m_AssignedSquadData; } set { m_AssignedSquadData = value; } }
    /// <summary>
    /// This viewer's camera renders into the card icon. The animation helpers tolerate it being
    /// null, but WaitForUIResize and Init dereference it.
    /// </summary>
    [SerializeField] [ReadOnly] private TG_UnitModelViewer m_UnitModelViewer; public TG_UnitModelViewer UnitModelViewer { get { return m_UnitModelViewer; } set { m_UnitModelViewer = value; } }
    /// <summary>
    /// This texture is owned by the button and is released and replaced on every WaitForUIResize.
    /// </summary>
    private RenderTexture m_RenderTexture;

    // Type Information Section
    [Header("Unit Only Data")]
    [SerializeField] private int m_RenderTextureDepth = 16;

    // Type Information Section
    [Header("Unit Only UI")]
    [SerializeField] private Text m_HealthText;
    [SerializeField] private Text m_SpeedText;
    [SerializeField] private Text m_DamageText;
    [SerializeField] private Text m_ArmorText;

    // Callback subscription for manager scripts
    public System.Action<int, TG_SO_SquadData> _mouseClickAction;
    public System.Action<int, TG_SO_SquadData> _mouseEnterAction;
    public System.Action _mouseExitAction;
    public System.Action<int, TG_SO_SquadData> _buyButtonClickAction;
    public System.Action<TG_SquadInventoryButton, TG_SO_SquadData> _equipButtonClickAction;
    public System.Action<TG_SquadInventoryButton, TG_SO_SquadData> _discardButtonClickAction;

    #endregion

    #region UNITYFUNCTIONS
    protected override void OnEnable()
    {
        base.OnEnable();
        if (AssignedSquadData) UpdateButtonNameAndDesc();
    }
    #endregion

    #region GENERAL FUNCTIONS

    /// <summary>
    /// We need to wait for UI to resize first, then take the new render texture size from UI size
    /// </summary>
    public void WaitForUIResize()
    {
        // The cast means the squad card's icon must be a RawImage; any other Graphic type throws
        // InvalidCastException here.
        RawImage cardIcon = (RawImage)CardComponents.CardIcon;

        // Release existing render texture and prepare new render texture
        if(m_RenderTexture != null) m_RenderTexture.Release();
        // Width and height are the icon rect's size truncated to whole units, so this must run
        // after layout has sized the icon. For example, a 120.7 by 160.2 rect gives a 120 by 160
        // texture.
        m_RenderTexture = new RenderTexture((int)cardIcon.rectTransform.rect.width, (int)cardIcon.rectTransform.rect.height, m_RenderTextureDepth, RenderTextureFormat.ARGB32);
        // Point filtering keeps the rendered sprite pixels sharp instead of blurring them when the
        // texture is scaled.
        m_RenderTexture.filterMode = FilterMode.Point;
        m_RenderTexture.Create();

        // Assign new renderTexture
        cardIcon.texture = m_RenderTexture;
        // The icon and the camera share one texture, so whatever the viewer camera renders appears
        // in the card.
        UnitModelViewer.Camera.targetTexture = m_RenderTexture;
    }

    /// <summary>
    /// Initialize card with the given squad data and player current misc data
    /// </summary>
    /// <param name="squadData">Key data for the card</param>
    /// <param name="inventoryMiscData">Player current misc data</param>
    public void Init(TG_SO_SquadData squadData, TG_InventoryMiscData inventoryMiscData, TG_UnitModelViewer unitModelViewer, bool initViewer = true)
    {
        AssignedSquadData = squadData;
        AssignedMiscData = inventoryMiscData;
        UnitModelViewer = unitModelViewer;

        // Only the first squad member's unit is rendered, so SquadMembers needs at least one
        // entry. Passing initViewer false leaves the viewer's current unit as it is.
        if(initViewer) UnitModelViewer.Init(squadData.SquadMembers[0].m_UnitData);
        // The render texture is rebuilt on every Init, even when the viewer itself was not
        // reinitialized.
        WaitForUIResize();
    }

    public override void UpdateButtonWithAssignedData()
    {
        UpdateButtonNameAndDesc();
        CardComponents.CostText.text = m_AssignedSquadData.UsageCost.ToString();

        float totalPriceModifier = PlayerStatsMod.CardSquad_ShopPriceMod + EnemyStatsMod.CardSquad_ShopPriceMod;
        float totalPrice = m_AssignedSquadData.ShopCost + (m_AssignedSquadData.ShopCost * totalPriceModifier);
        ItemInventoryUI.buyPriceText.text = totalPrice.ToString();

        // Health shows the average per member followed by the member count. For example, a total
        // of 300 across 3 members reads "100x3".
        int averageHealth = Mathf.RoundToInt(m_AssignedSquadData.GetTotalHealth() / m_AssignedSquadData.GetMemberCount());
        m_HealthText.text = averageHealth.ToString();
        m_HealthText.text += "x" + m_AssignedSquadData.GetMemberCount();

        float totalDamage = m_AssignedSquadData.GetTotalDamage().GetMidValue();
        totalDamage /= m_AssignedSquadData.GetMemberCount(); // Damage now averaged out
        float totalAttackSpeed = m_AssignedSquadData.GetTotalAttackSpeed();
        totalAttackSpeed /= m_AssignedSquadData.GetMemberCount(); // Attack Speed now averaged out
        int totalHitsPerAttack = m_AssignedSquadData.GetTotalHitsPerAttack();
        // Both operands are integers, so hits per attack are averaged with truncation: 5 total
        // hits over 2 members gives 2.
        totalHitsPerAttack /= m_AssignedSquadData.GetMemberCount();
        // Average mid damage is divided by 100 / attack speed, rounded, and only then multiplied
        // by average hits. For example, mid 20, speed 50 and 2 hits gives round(20 / 2) * 2 = 20.
        int damage = Mathf.RoundToInt(totalDamage / (100f / totalAttackSpeed));
        damage *= totalHitsPerAttack;
        m_DamageText.text = damage.ToString();

        float totalMovementSpeed = m_AssignedSquadData.GetTotalMoveSpeed();
        totalMovementSpeed /= m_AssignedSquadData.GetMemberCount(); // Movespeed now averaged out
        // Speed is shown as an unrounded float, unlike the health, damage and armor stats.
        m_SpeedText.text = totalMovementSpeed.ToString();

        int averageArmor = Mathf.RoundToInt(m_AssignedSquadData.GetTotalArmor() / m_AssignedSquadData.GetMemberCount());
        m_ArmorText.text = averageArmor.ToString();

        UpdateRarityIconImage(m_AssignedSquadData.CardTier);

        if(m_AssignedSquadData.CardLevel > 1) ToggleLevelupFrame(true);
        else ToggleLevelupFrame(false);
    }

    /// <summary>
    /// Assigning the AssignedSquadData name and desc to UI
    /// </summary>
    public override void UpdateButtonNameAndDesc()
    {
        string squadName = TG_Localizer.GetSquadName(m_AssignedSquadData.CardID);
        CardComponents.NameText.text = squadName;

        // Description layout is: effect text, a newline, the bold ability names joined by ", ",
        // and then the bold discard effect. For example, effect "Heals", abilities Taunt and
        // Shield and discard Burn give "Heals\n<b>Taunt</b>, <b>Shield</b>. <b>Burn</b>".
        List<string> unitAbilitiesName = GetSquadAbilitiesName();
        for(int i = 0; i < unitAbilitiesName.Count; i++)
        {
            unitAbilitiesName[i] = "<b>" + unitAbilitiesName[i] + "</b>";
        }
        string squadAbilities = string.Join(", ", unitAbilitiesName.ToArray());

        string squadCardEffectDesc = TG_Localizer.GetSquadCardEffectDesc(m_AssignedSquadData.CardID);

        string discardPostEffectName = "";
        if(m_AssignedSquadData.DiscardBehavior != null)
        {
            discardPostEffectName = "<b>" + TG_Localizer.GetCardEffectTooltipName(m_AssignedSquadData.DiscardBehavior.LocalizationID) + "</b>"; // Add StatusEffects at last
        }

        // The text is cleared first because everything after this point appends to it.
        CardComponents.DescText.text = "";
        if(squadCardEffectDesc != string.Empty && squadCardEffectDesc != "" && squadCardEffectDesc != null) CardComponents.DescText.text = squadCardEffectDesc;
        if(squadAbilities != string.Empty && squadAbilities != "" && squadAbilities != null || discardPostEffectName != "" && discardPostEffectName != null)
        {
            // The newline is added only when there is effect text and at least one of abilities or
            // discard effect follows it.
            if(squadCardEffectDesc != string.Empty && squadCardEffectDesc != "" && squadCardEffectDesc != null) CardComponents.DescText.text += "\n";
        }
        CardComponents.DescText.text += squadAbilities;

        // The ". " separator needs both abilities and a discard effect. With no abilities, the
        // discard name follows the newline or the effect text directly.
        if(discardPostEffectName != "" && discardPostEffectName != null && squadAbilities != "" && squadAbilities != null) CardComponents.DescText.text += ". ";
        CardComponents.DescText.text += discardPostEffectName;

        gameObject.name = squadName;
    }

    /// <summary>
    /// Gathers abilities from all members, skipping repeats of the same ability asset and keeping
    /// first-seen order, then localizes their names. Null entries are skipped when naming, so the
    /// result can be an empty list.
    /// </summary>
    public List<string> GetSquadAbilitiesName()
    {
        List<string> squadAbilitiesName = new List<string>();
        List<TG_SO_Ability> squadUniqueAbilities = new List<TG_SO_Ability>();
        foreach(TG_SquadMember squadMember in m_AssignedSquadData.SquadMembers)
        {
            foreach(TG_SO_Ability ability in squadMember.m_UnitData.Abilities)
            {
                if(!squadUniqueAbilities.Contains(ability)) squadUniqueAbilities.Add(ability);
            }
        }
        foreach(TG_SO_Ability ability in squadUniqueAbilities)
        {
            if(ability != null) squadAbilitiesName.Add(TG_Localizer.GetAbilityName(ability.AbilityID));
        }
        
        return squadAbilitiesName;
    }

    public override void OnEnter()
    {
        if (ItemInventoryUI.cardButton.interactable)                        // Only show the tooltip manager when button is interactable
        {
            if (_mouseEnterAction != null) _mouseEnterAction(itemButtonIndex, m_AssignedSquadData);
            if (MyTools_GenericSingleton<TG_TooltipManager>.Instance != null)
            {
                MyTools_GenericSingleton<TG_TooltipManager>.Instance.SetCardComponent(CardComponents);
            }
            // Hovering also starts the unit model's animation, and leaving pauses it. Both happen
            // only under the same interactable check as the tooltip.
            PlayCardAnimation();
        }
    }
    public override void OnExit()
    {
        if (ItemInventoryUI.cardButton.interactable)                        // Only show the tooltip manager when button is interactable
        {
            if (_mouseExitAction != null) _mouseExitAction();
            PauseCardAnimation();
        }
    }

    public override void OnClickCard()
    {
        if (_mouseClickAction != null) _mouseClickAction(itemButtonIndex, m_AssignedSquadData);
    }

    public override void OnClickBuy()
    {
        if (_buyButtonClickAction != null) _buyButtonClickAction(itemButtonIndex, m_AssignedSquadData);
    }

    public override void OnClickDiscard()
    {
        if (_discardButtonClickAction != null) _discardButtonClickAction(this, m_AssignedSquadData);
    }

    public void PlayCardAnimation()
    {
        // The null check lets a card without an assigned viewer still handle hover and exit.
        if(UnitModelViewer != null) UnitModelViewer.PlayAnimation();
    }

    public void PauseCardAnimation()
    {
        if(UnitModelViewer != null) UnitModelViewer.PauseAnimation();
    }
    #endregion
}
