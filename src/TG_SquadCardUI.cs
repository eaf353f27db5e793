/*
 * Shows a squad card with its name and a description combining effect text, ability names and the
 * discard effect. It also shows a live 3D preview of the first squad member, rendered into a
 * RenderTexture held by the card's RawImage icon, and per-member stats colored against the squad's
 * base data. The base class handles dragging and playing; this class adds a squad chroma event
 * when a release leaves the card high enough, and it plays or pauses the preview animation on
 * hover and selection. m_ModelViewer is used without null checks in DoSetupPreviewArea,
 * DisplayDataOnCard and the pointer handlers, so it must be assigned, through InitUnitViewer or
 * serialization, before they run.
 */
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Rensarex.FFT.IsometricCamera;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class TG_SquadCardUI : TG_BattleCardUI
{
    #region Stats UI
    [Header("Stats UI")] 
    [SerializeField] private Text m_HealthText = null;
    [SerializeField] private Text m_MoveSpeedText = null;
    [SerializeField] private Text m_DamageText = null;
    [SerializeField] private Text m_ArmorText = null;
    
    /// <summary>
    /// These colors mark a stat above, below or equal to its base value. m_DefStatsColor has no
    /// initializer, so it is transparent black unless it is set in the inspector.
    /// </summary>
    [SerializeField] private Color m_BetterStatsColor = Color.green;
    [SerializeField] private Color m_WorseStatsColor = Color.red;
    [SerializeField] private Color m_DefStatsColor;
    #endregion

    #region Model viewer
    [Header("Unit Preview UI")] 
    [AssetsOnly] [SerializeField] public GameObject m_UnitModelViewerPrefab = null;

    [SerializeField] private float m_SpawnPosY;
    [SerializeField] private float m_SpawnDistanceX;

    [SerializeField] [ReadOnly] private TG_UnitModelViewer m_ModelViewer = null;
    [SerializeField] private int m_RenderTextureDepth = 16;
    /// <summary>
    /// Created lazily on the first enable and reused after that, so its size is fixed from the
    /// icon's first measured rect.
    /// </summary>
    private RenderTexture m_RenderTexture;
    #endregion

    #region Unity Functions
    protected override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(DoSetupPreviewArea());
    }
    
    /// <summary>
    /// Only the viewer is hidden. The render texture is kept for the next enable.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        if(m_ModelViewer)
        {
            m_ModelViewer.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Player Hand UI functions
    public void InitUnitViewer(TG_UnitModelViewer modelViewer)
    {
        m_ModelViewer = modelViewer;
    }

    /// <summary>
    /// Waits until the end of the frame so that layout has sized the icon's rect. The icon must be
    /// a RawImage, or the cast throws. The rect size is truncated to whole pixels, so 180.7 × 240.2
    /// becomes a 180 × 240 texture.
    /// </summary>
    private IEnumerator DoSetupPreviewArea()
    {
        RawImage unitModelImageUI = (RawImage)CardComponents.CardIcon;
        yield return new WaitForEndOfFrame();

        if (m_RenderTexture == null)
        {
            m_RenderTexture = new RenderTexture((int)unitModelImageUI.rectTransform.rect.width, (int)unitModelImageUI.rectTransform.rect.height, m_RenderTextureDepth, RenderTextureFormat.ARGB32);
            m_RenderTexture.filterMode = FilterMode.Point;
            m_RenderTexture.Create();
        }

        // Runs on every enable, relinking the icon and the viewer camera to the same texture.
        unitModelImageUI.texture = m_RenderTexture;
        m_ModelViewer.Camera.targetTexture = m_RenderTexture;
    }
    #endregion

    #region Display data
    public override void DisplayDataOnCard(TG_BattleCard battleCard)
    {
        m_LastVisualPos = CardComponents.MainPanel.transform.position;
        m_CardData = battleCard.CardData;

        var cardData = (TG_SO_SquadData) m_CardData;

        string squadName = TG_Localizer.GetSquadName(cardData.CardID);
        CardComponents.NameText.text = squadName == null ? cardData.CardName : squadName;

        // Every ability name is bolded and then joined with ", ".
        var squadAbilitiesName = GetSquadAbilitiesName(cardData);
        for (int i = 0; i < squadAbilitiesName.Count; i++)
        {
            squadAbilitiesName[i] = "<b>" + squadAbilitiesName[i] + "</b>";
        }
        
        string squadAbilitiesDescription = string.Join(", ", squadAbilitiesName.ToArray());
        string cardDescription = TG_Localizer.GetSquadCardEffectDesc(cardData.CardID);

        string cardEffectDescription = "";
        if (cardData.DiscardBehavior != null)
        {
            cardEffectDescription = "<b>" + TG_Localizer.GetCardEffectTooltipName(cardData.DiscardBehavior.LocalizationID) + "</b>";
        }

        // The text is assembled as the description, then a newline only if something follows it,
        // then the abilities, then ". " only when both abilities and the discard effect exist,
        // then the effect. For example, "Tanky" with [Charge, Taunt] and effect Recycle gives
        // "Tanky\n<b>Charge</b>, <b>Taunt</b>. <b>Recycle</b>", and with no abilities it gives
        // "Tanky\n<b>Recycle</b>".
        CardComponents.DescText.text = "";
        if (cardDescription != string.Empty && cardDescription != "" && cardDescription != null )
        {
            CardComponents.DescText.text = cardDescription;
        }
        if ((squadAbilitiesDescription != string.Empty && squadAbilitiesDescription != "" && squadAbilitiesDescription != null)
            || (cardEffectDescription != "" && cardEffectDescription != null))
        {
            if (cardDescription != string.Empty && cardDescription != "" && cardDescription != null)
            {
                CardComponents.DescText.text += "\n";
            }
        }
        CardComponents.DescText.text += squadAbilitiesDescription;

        if (cardEffectDescription != "" && cardEffectDescription != null &&
            squadAbilitiesDescription != "" && squadAbilitiesDescription != null)
        {
            CardComponents.DescText.text += ". ";
        }
        CardComponents.DescText.text += cardEffectDescription;

        // The preview shows only the first squad member, so the squad must have at least one
        // member.
        var unitData = cardData.m_SquadMembers[0].m_UnitData;
        m_ModelViewer.Init(unitData, true);
        m_ModelViewer.gameObject.SetActive(true);

        // Stats text
        UpdateStatsUI(battleCard);
        
        CardCavas.sortingOrder = DefaultSortingOrder;
        LayoutElement.ignoreLayout = false;
        CardComponents.MainPanel.SetActive(true);
        
        if (cardData.CardLevel > 1)
        {
            CardComponents.CardFrame.sprite = CardSprites.LeveledUpFrame;
        }
        else
        {
            CardComponents.CardFrame.sprite = CardSprites.NotLeveledUpFrame;
        }
    }

    public override void UpdateCardName()
    {
        if (m_CardData)
        {
            var squadData = (TG_SO_SquadData)m_CardData;

            string cardName = TG_Localizer.GetSquadName(squadData.CardID);
            CardComponents.NameText.text = cardName == null ? m_CardData.CardName : cardName;
        }
    }

    /// <summary>
    /// Repeats the description assembly in DisplayDataOnCard, which must be kept in step with it.
    /// </summary>
    public override void UpdateCardDesc()
    {
        if (m_CardData)
        {
            var squadData = (TG_SO_SquadData)m_CardData;

            var squadAbilitiesName = GetSquadAbilitiesName(squadData);
            for (int i = 0; i < squadAbilitiesName.Count; i++)
            {
                squadAbilitiesName[i] = "<b>" + squadAbilitiesName[i] + "</b>";
            }

            string squadAbilitiesDescription = string.Join(", ", squadAbilitiesName.ToArray());
            string cardDescription = TG_Localizer.GetSquadCardEffectDesc(squadData.CardID);

            string cardEffectDescription = "";
            if (squadData.DiscardBehavior != null)
            {
                cardEffectDescription = "<b>" + TG_Localizer.GetCardEffectTooltipName(squadData.DiscardBehavior.LocalizationID) + "</b>";
            }

            CardComponents.DescText.text = "";
            if (cardDescription != string.Empty && cardDescription != "" && cardDescription != null)
            {
                CardComponents.DescText.text = cardDescription;
            }
            if ((squadAbilitiesDescription != string.Empty && squadAbilitiesDescription != "" && squadAbilitiesDescription != null)
                 || (cardEffectDescription != "" && cardEffectDescription != null))
            {
                if (cardDescription != string.Empty && cardDescription != "" && cardDescription != null)
                {
                    CardComponents.DescText.text += "\n";
                }
            }
            CardComponents.DescText.text += squadAbilitiesDescription;

            if (cardEffectDescription != "" && cardEffectDescription != null &&
                squadAbilitiesDescription != "" && squadAbilitiesDescription != null)
            {
                CardComponents.DescText.text += ". ";
            }
            CardComponents.DescText.text += cardEffectDescription;
        }
    }
    #endregion
    
    #region Mouse pointer functions
    /// <summary>
    /// The base handler decides whether to play or return the card. The chroma event follows when
    /// the panel's signed upward offset, read after the base has run, reaches
    /// MinPosYDistToActivate, so a downward drag never qualifies.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        
        if (CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y >= MinPosYDistToActivate)
        {
            TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;
            if (chromaManager != null)
            {
                chromaManager.PlaySquadCardEvent();
            }
        }
    }

    /// <summary>
    /// Applies the same upward-offset rule as OnPointerUp, but a cancelled controller drag never
    /// fires the event.
    /// </summary>
    public override void StopCardDragController(bool cancelCardUsage)
    {
        base.StopCardDragController(cancelCardUsage);

        if (CardComponents.MainPanel.transform.localPosition.y - DefCardPosition.y >= MinPosYDistToActivate && !cancelCardUsage)
        {
            TG_ChromaManagerInGame chromaManager = MyTools_GenericSingleton<TG_ChromaManager>.Instance as TG_ChromaManagerInGame;
            if (chromaManager != null)
            {
                chromaManager.PlaySquadCardEvent();
            }
        }
    }

    /// <summary>
    /// The preview animation plays on hover or selection, and OnPointerExit or OnDeselect pauses
    /// it.
    /// </summary>
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        m_ModelViewer.PlayAnimation();

        if (m_CardData)
        {
            var squadData = (TG_SO_SquadData)m_CardData;
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        m_ModelViewer.PlayAnimation();

        if (m_CardData)
        {
            var squadData = (TG_SO_SquadData)m_CardData;
            MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        m_ModelViewer.PauseAnimation();
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        m_ModelViewer.PauseAnimation();
    }
    #endregion

    #region Silence
    /// <summary>
    /// Any onComplete passed in is replaced. The replacement runs only when the card is silenced
    /// mid-aim, and it undoes slow motion and resets the card. Unlike the spell card, it does not
    /// unpick or touch chroma or the spell manager.
    /// </summary>
    public override void SetSilence(bool isSilence, Vector3? silenceSource, Action onComplete = null)
    {
        onComplete = () =>
        {
            if (isSilence)
            {
                if (m_InSlowMo)
                {
                    Time.timeScale = 1;
                    MyTools_GenericSingleton<TG_AudioManager>.Instance.InBattleSnapshot.TransitionTo(0.3f);
                    MyTools_GenericSingleton<TG_IsometricCamera>.Instance.AdjustSaturation(0);
                    m_InSlowMo = false;
                    ResetCardState();
                    CardComponents.MainPanel.SetActive(true);
                    MyTools_GenericSingleton<TG_IsometricCameraController>.Instance.SetMouseControl(true);
                }

                return;
            }
        };
        base.SetSilence(isSilence, silenceSource, onComplete);
    }
    #endregion

    #region Additional functions
    /// <summary>
    /// All values shown are per member and compared with the squad data's base. Health shows
    /// per-member health times the member count, so 300 total over 3 members shows "100x3". Its
    /// color compares current total health with the data total.
    /// </summary>
    public void UpdateStatsUI(TG_BattleCard battleCard)
    {
        var squadData = (TG_SO_SquadData) battleCard.CardData;

        // Health stats
        int currentHealth = Mathf.RoundToInt(battleCard.GetSquadHealth() / battleCard.GetSquadMembersCount());
        m_HealthText.text = currentHealth.ToString() + "x" + battleCard.GetSquadMembersCount().ToString();

        // Change color 
        if (battleCard.GetSquadHealth() > squadData.GetTotalHealth())
        {
            m_HealthText.color = m_BetterStatsColor;
        }
        else if (battleCard.GetSquadHealth() < squadData.GetTotalHealth())
        {
            m_HealthText.color = m_WorseStatsColor;
        }
        else
        {
            m_HealthText.color = m_DefStatsColor;
        }

        // DPS stats
        float unitDamage = battleCard.GetSquadDamage().GetMidValue() / battleCard.GetSquadMembersCount();
        float attackSpeed = battleCard.GetAttackSpeed() / battleCard.GetSquadMembersCount();
        // DPS equals damage ÷ (100 ÷ attack speed). For example, damage 20 and attack speed 50
        // give 20 ÷ 2 = 10. An attack speed of 0 makes the divisor infinite, so DPS becomes 0.
        int currentDPS = Mathf.RoundToInt(unitDamage / (100f / attackSpeed));

        float unitDamageDef = squadData.GetTotalDamage().GetMidValue() / squadData.GetMemberCount();
        float attackSpeedDef = squadData.GetTotalAttackSpeed() / squadData.GetMemberCount();
        int defDPS = Mathf.RoundToInt(unitDamageDef / (100f / attackSpeedDef));

        int hitsPerAttack = Mathf.RoundToInt((float)squadData.GetTotalHitsPerAttack() / (float)squadData.GetMemberCount());

        // Hits per attack come from the base data only and multiply the already rounded DPS. For
        // example, 10.4 rounds to 10, and × 2 gives 20, not 21.
        currentDPS *= hitsPerAttack;
        defDPS *= hitsPerAttack;
        UpdateStatsText(m_DamageText, currentDPS, defDPS);

        // Speed stats
        float unitSpeedDef = squadData.GetTotalMoveSpeed() / squadData.GetMemberCount();
        UpdateStatsText(m_MoveSpeedText, battleCard.GetAverageSquadMoveSpeed(), unitSpeedDef);

        // Armor stats
        float unitArmorDef = squadData.GetTotalArmor() / squadData.GetMemberCount();
        // Both armor values are truncated to int, so the comparison ignores fractions.
        UpdateStatsText(m_ArmorText, (int)battleCard.GetAverageSquadArmor(), (int)unitArmorDef);
    }

    /// <summary>
    /// Collects abilities across all members, keeping the first-seen order and dropping repeats of
    /// the same ability asset, then localizes each one. It returns a new list on each call, so
    /// callers can rewrite its entries. Different assets with the same localized name all still
    /// appear.
    /// </summary>
    public List<string> GetSquadAbilitiesName(TG_SO_SquadData squadData)
    {
        List<string> abilitiesName = new List<string>();
        List<TG_SO_Ability> listAbilityDatas = new List<TG_SO_Ability>();

        // Iterate through all members
        foreach (TG_SquadMember member in squadData.SquadMembers)
        {
            // Iterate through all member abilities
            foreach (TG_SO_Ability ability in member.m_UnitData.Abilities)
            {
                if (!listAbilityDatas.Contains(ability))
                {
                    listAbilityDatas.Add(ability);
                }
            }
        }

        foreach (TG_SO_Ability ability in listAbilityDatas) 
        {
            abilitiesName.Add(TG_Localizer.GetAbilityName(ability.AbilityID));
        }
        return abilitiesName;
    }
    #endregion

    #region  Update functions
    protected override void Update()
    {
        base.Update();
    }
    #endregion

    #region Controller functions
    public override void DragUpdateFunction()
    {
        base.DragUpdateFunction();
    }
    #endregion

    #region Helper functions
    /// <summary>
    /// A fractional value is shown with one decimal using the current culture, so 4.56 shows as
    /// "4.6", while a whole value such as 12 shows as "12". The color compares the unrounded
    /// values, and equality uses the default color.
    /// </summary>
    private void UpdateStatsText(Text statsText, float currentValue, float baseValue)
    {
        if (currentValue % 1 != 0)
        {
            statsText.text = string.Format("{0:0.0}", currentValue);
        }
        else
        {
            statsText.text = string.Format("{0:0}", currentValue);
        }

        if (currentValue > baseValue)
        {
            statsText.color = m_BetterStatsColor;
        }
        else if (currentValue < baseValue)
        {
            statsText.color = m_WorseStatsColor;
        }
        else
        {
            statsText.color = m_DefStatsColor;
        }
    }
    #endregion
}
