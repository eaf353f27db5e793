/*
 * Builds and shows hover tooltips for cards and relics. ShowTooltipSquad, ShowTooltipSpell,
 * ShowTooltipUtility and ShowTooltipRelic turn game data into a list of TG_TooltipContent entries,
 * which ShowTooltips displays as pooled text tooltips plus at most one shared card preview. A
 * coroutine fills the UI, waits briefly, places the holder and fades everything in, then marks the
 * tooltips active so LateUpdate keeps repositioning the holder each frame. HideTooltips clears the
 * text tooltips and card preview and stops that repositioning. Under a joystick the holder follows
 * the card set through SetCardComponent; otherwise it follows the mouse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;

public class TG_TooltipManager : MyTools_GenericSingleton<TG_TooltipManager>
{
    /// <summary>
    /// Supplies the text tooltip instances: Awake pools the prefab under TextTooltipsHolder, and
    /// DoShowTooltips draws one per text entry.
    /// </summary>
    [HeaderAttribute("Others")]
    private TG_ObjectPooler m_ObjectPooler = new TG_ObjectPooler();

    [SerializeField] private Canvas m_MainCanvas = null;
    [SerializeField] private RectTransform m_AllTooltipsHolder = null;
    public RectTransform TextTooltipsHolder { get => m_TextTooltipsHolder; private set => m_TextTooltipsHolder = value; }
    [SerializeField] private float m_Offset = 15f;
    /// <summary>
    /// Horizontal shift used only under joystick control, moving the holder toward the side its
    /// tooltips extend from the anchor point.
    /// </summary>
    private float m_OffsetControllerHori = 100f;

    [HeaderAttribute("Text Tooltip")]
    [AssetsOnlyAttribute, SerializeField] private GameObject m_TooltipPrefab = null;
    [SerializeField] private RectTransform m_TextTooltipsHolder = null;
    /// <summary>
    /// Text tooltips currently shown: DoShowTooltips appends and fades them in, and HideTooltips
    /// hides them and empties the list.
    /// </summary>
    private List<TG_TooltipTextUI> m_ActiveTextTooltips = new List<TG_TooltipTextUI>();

    /// <summary>
    /// One card preview instance serves every card or relic entry, so a later card entry in the
    /// same call overwrites an earlier one.
    /// </summary>
    [HeaderAttribute("Card Tooltip")]
    [SerializeField] private TG_TooltipCardUI m_ActiveCardTooltip = null;
    /// <summary>
    /// Card the holder follows under joystick control, set through SetCardComponent; while null,
    /// the mouse position is used instead.
    /// </summary>
    private TG_CardComponents selectedCardComponents;


    /// <summary>
    /// Set only after DoShowTooltips finishes its wait and first placement; while true, LateUpdate
    /// repositions the holder every frame.
    /// </summary>
    private bool m_IsTooltipActive;
    private float m_OffsetControllerVert;
    #region BASE
    public override void Awake()
    {
        base.Awake();
        // Pooling happens here, so m_TooltipPrefab and the text tooltip holder must already be
        // assigned in the inspector when Awake runs.
        m_ObjectPooler.PoolObject(m_TooltipPrefab, TextTooltipsHolder, 2);

        m_IsTooltipActive = false;
    }

    private void LateUpdate()
    {
        // LateUpdate runs after every Update of the frame, so the holder uses the mouse or card
        // position as it stands at the end of the frame.
        if (m_IsTooltipActive)
        {
            AdjustTooltipsPos();
        }
    }
    #endregion

    #region SHOW AND HIDE
    public void ShowTooltips(params TG_TooltipContent[] tooltipContents)
    {
        // Display is deferred to a coroutine, so nothing is visible when this returns; tooltips
        // still in m_ActiveTextTooltips from earlier stay and are faded in again with the new
        // ones.
        StartCoroutine(DoShowTooltips(tooltipContents));
    }

    private IEnumerator DoShowTooltips(params TG_TooltipContent[] tooltipContents)
    {
        for (int i = 0; i < tooltipContents.Length; i++)
        {
            // Exact type match: text entries each take a pooled text tooltip, and every other
            // entry is cast to card content.
            if (tooltipContents[i].GetType() == typeof(TG_TooltipTextContent))
            {
                TG_TooltipTextUI tooltipUI = m_ObjectPooler.GetPooledObject().GetComponent<TG_TooltipTextUI>();
                tooltipUI.Show((TG_TooltipTextContent)tooltipContents[i]);
                m_ActiveTextTooltips.Add(tooltipUI);
            }
            else
            {
                TG_TooltipCardContent tooltipContent = (TG_TooltipCardContent)tooltipContents[i];
                // A relic takes precedence over cardData when both are set, and all card entries
                // feed the single shared preview.
                if (tooltipContent.relicData == null)
                {
                    ShowTooltipCard(tooltipContent.cardData, tooltipContent.showManaCost);
                }
                else
                {
                    ShowTooltipCard(tooltipContent.relicData);
                }
            }
        }

        // This real-time wait still elapses when Time.timeScale is 0; only after it is the holder
        // positioned and the tooltips faded in.
        yield return new WaitForSecondsRealtime(0.1f);
        AdjustTooltipsPos();

        for (int i = 0; i < m_ActiveTextTooltips.Count; i++)
        {
            m_ActiveTextTooltips[i].FadeIn();
        }

        if (m_ActiveCardTooltip.gameObject.activeSelf)
        {
            m_ActiveCardTooltip.FadeIn();
        }

        // Set last so LateUpdate does not move the holder before the first placement above has
        // run.
        m_IsTooltipActive = true;
    }

    public void HideTooltips()
    {
        // Clearing the list after hiding keeps the next DoShowTooltips from fading these tooltips
        // in again.
        for (int i = 0; i < m_ActiveTextTooltips.Count; i++)
        {
            m_ActiveTextTooltips[i].Hide();
        }
        m_ActiveTextTooltips.Clear();

        HideTooltipCard();
        // Clearing the flag stops LateUpdate from repositioning the holder.
        m_IsTooltipActive = false;
    }
    #endregion

    public void ShowTooltipCard(TG_SO_CardData cardData, bool showManaCost)
    {
        // Fills the shared preview by exact data type. A squad also borrows a free unit model
        // viewer, which HideTooltipCard later deactivates and releases. A card of any other type
        // is shown with no new data assigned.
        TG_TooltipCardUI cardUI = m_ActiveCardTooltip.GetComponent<TG_TooltipCardUI>();

        if (cardData.GetType() == typeof(TG_SO_SquadData))
        {
            cardUI.AssignSquad((TG_SO_SquadData)cardData, MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer(), showManaCost);
        }
        if (cardData.GetType() == typeof(TG_SO_SpellData))
        {
            cardUI.AssignSpell((TG_SO_SpellData)cardData, showManaCost);
        }
        if (cardData.GetType() == typeof(TG_SO_UtilityCardData))
        {
            cardUI.AssignUtility((TG_SO_UtilityCardData)cardData, showManaCost);
        }

        // Show receives 0.8 in the battle scene and 1 in every other scene.
        if (SceneManager.GetActiveScene().name == TG_SceneNames.BATTLESCENE)
        {
            m_ActiveCardTooltip.Show(0.8f);
        }
        else
        {
            m_ActiveCardTooltip.Show(1f);
        }
    }

    public void ShowTooltipCard(TG_SO_RelicData relicData)
    {
        TG_TooltipCardUI cardUI = m_ActiveCardTooltip.GetComponent<TG_TooltipCardUI>();
        // Uses the same scene-dependent Show value as the card overload.
        cardUI.AssignRelic(relicData);

        if (SceneManager.GetActiveScene().name == TG_SceneNames.BATTLESCENE)
        {
            m_ActiveCardTooltip.Show(0.8f);
        }
        else
        {
            m_ActiveCardTooltip.Show(1f);
        }
    }

    public void HideTooltipCard()
    {
        // Releases the model viewer borrowed for a squad preview: it is deactivated and unlinked
        // before the preview itself is hidden.
        if (m_ActiveCardTooltip.SquadPreviewCard.UnitModelViewer != null)
        {
            m_ActiveCardTooltip.SquadPreviewCard.UnitModelViewer.gameObject.SetActive(false);
            m_ActiveCardTooltip.SquadPreviewCard.UnitModelViewer = null;
        }
        m_ActiveCardTooltip.Hide();
    }

    /// <summary>
    /// Always starts with the generic perk entry, so the result holds at least one item. Then it
    /// adds one entry per perk effect, then one per requirement, whose LocalizationID is neither
    /// null nor empty. Example: two effects, one with an empty ID, plus one requirement give 3
    /// entries.
    /// </summary>
    public List<TG_TooltipContent> GetPerkTooltipContent(TG_SO_PerkData perkData)
    {
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();
        string name = TG_Localizer.GetCardEffectTooltipName("CardEffect_Perk");
        string desc = TG_Localizer.GetCardEffectTooltipDesc("CardEffect_Perk");

        TG_TooltipTextContent content = new TG_TooltipTextContent();
        content.title = name;
        content.desc = desc;
        content.flavor = "";

        tooltipContentList.Add(content);

        foreach (TG_SO_PerkEffect perkEffect in perkData.PerkEffectList)
        {
            if ((perkEffect.LocalizationID != "" && perkEffect.LocalizationID != null))
            {
                name = TG_Localizer.GetCardEffectTooltipName(perkEffect.LocalizationID);
                desc = TG_Localizer.GetCardEffectTooltipDesc(perkEffect.LocalizationID);
                
                content = new TG_TooltipTextContent();
                content.title = name;
                content.desc = desc;
                content.flavor = "";

                tooltipContentList.Add(content);
            }
        }
        
        foreach (TG_SO_PerkCondition perkCond in perkData.RequirementList)
        {
            if ((perkCond.LocalizationID != "" && perkCond.LocalizationID != null))
            {
                name = TG_Localizer.GetCardEffectTooltipName(perkCond.LocalizationID);
                desc = TG_Localizer.GetCardEffectTooltipDesc(perkCond.LocalizationID);
                
                content = new TG_TooltipTextContent();
                content.title = name;
                content.desc = desc;
                content.flavor = "";

                tooltipContentList.Add(content);
            }
        }
        return tooltipContentList;
    }

    /// <summary>
    /// Returns zero or one entry; there is one only when ShowTooltip is set on the discard
    /// behavior.
    /// </summary>
    public List<TG_TooltipContent> GetDiscardBehaviorTooltipContent(TG_SO_DiscardBehavior discardBehavior)
    {
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();
        if (discardBehavior.ShowTooltip)
        { 
            string name = TG_Localizer.GetCardEffectTooltipName(discardBehavior.LocalizationID);
            string desc = TG_Localizer.GetCardEffectTooltipDesc(discardBehavior.LocalizationID);

            TG_TooltipTextContent content = new TG_TooltipTextContent();
            content.title = name;
            content.desc = desc;
            content.flavor = "";

            tooltipContentList.Add(content);
        }
        return tooltipContentList;
    }

    /// <summary>
    /// Keeps the input order and adds an entry only for effects with a non-empty LocalizationID and
    /// ShowTooltip set; an empty input returns an empty list.
    /// </summary>
    public List<TG_TooltipContent> GetCardEffectTooltipContent(List<TG_SO_CardEffect> cardEffects)
    {
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();
        foreach (TG_SO_CardEffect cardEffect in cardEffects)
        {
            if ((cardEffect.LocalizationID != "" && cardEffect.LocalizationID != null) && cardEffect.ShowTooltip)
            {
                string name = TG_Localizer.GetCardEffectTooltipName(cardEffect.LocalizationID);
                string desc = TG_Localizer.GetCardEffectTooltipDesc(cardEffect.LocalizationID);
                
                TG_TooltipTextContent content = new TG_TooltipTextContent();
                content.title = name;
                content.desc = desc;
                content.flavor = "";

                tooltipContentList.Add(content);
            }
        }
        return tooltipContentList;
    }

    /// <summary>
    /// Entries are ordered abilities, card effects, discard behavior, perk, then one card preview.
    /// showBaseCard takes priority over showSummonedCard. With showEffects false, only the card
    /// entry can appear. If nothing is collected, no tooltip is shown.
    /// </summary>
    public void ShowTooltipSquad(TG_SO_SquadData squadData, bool showEffects = true, bool showBaseCard = false, bool showSummonedCard = true)
    {
        List<TG_SO_Ability> abilities = new List<TG_SO_Ability>();
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();
        TG_SO_CardData summonedUnit;

        // An ability shared by several squad members is listed once.
        foreach (TG_SquadMember member in squadData.SquadMembers)
        {
            foreach (TG_SO_Ability ability in member.m_UnitData.Abilities)
            {
                if (!abilities.Contains(ability))
                {
                    abilities.Add(ability);
                }
            }
        }

        summonedUnit = null;
        foreach (TG_SO_Ability ability in abilities)
        {
            if (ability != null)
            {
                if (showEffects)
                {
                    TG_TooltipTextContent abilityContent = new TG_TooltipTextContent();
                    abilityContent.title = TG_Localizer.GetAbilityName(ability.AbilityID);
                    abilityContent.desc = TG_Localizer.GetAbilityDescription(ability.AbilityID);
                    abilityContent.flavor = "";
                    tooltipContentList.Add(abilityContent);
                }

                // Each SpawnSquad effect overwrites summonedUnit, so the last one found across all
                // abilities is the one previewed.
                foreach (TG_SO_AbilityEffect effect in ability.EffectList)
                {
                    if (effect.GetType() == typeof(TG_SO_AbEf_SpawnSquad))
                    {
                        summonedUnit = ((TG_SO_AbEf_SpawnSquad)effect).GetSquadData();
                    }
                }
            }
        }

        // Only when no ability spawns a squad does the first GenerateCards card effect supply the
        // preview, using the first card of its list; that list must hold at least one card.
        if (summonedUnit == null)
        {
            foreach (TG_SO_CardEffect cardEffect in squadData.CardEffects)
            {
                if (cardEffect != null)
                {
                    if (cardEffect.GetType() == typeof(TG_SO_CE_GenerateCards))
                    {
                        summonedUnit = ((TG_SO_CE_GenerateCards)cardEffect).GetCardDataList()[0];
                        break;
                    }
                } 
            }
        }

        if (showEffects)
        {
            if (squadData.CardEffects.Count > 0)
            {
                List<TG_TooltipContent> cardEffectTooltipList = GetCardEffectTooltipContent(squadData.CardEffects);

                if (cardEffectTooltipList.Count > 0)
                {
                    tooltipContentList.AddRange(cardEffectTooltipList);
                }
            }

            if (squadData.DiscardBehavior != null)
            {
                List<TG_TooltipContent> discardBehaviorTooltipList = GetDiscardBehaviorTooltipContent(squadData.DiscardBehavior);

                if (discardBehaviorTooltipList.Count > 0)
                {
                    tooltipContentList.AddRange(discardBehaviorTooltipList);
                }
            }

            if (squadData.PerkData != null)
            {
                List<TG_TooltipContent> perkTooltipContentList = GetPerkTooltipContent(squadData.PerkData);

                if (perkTooltipContentList.Count > 0)
                {
                    tooltipContentList.AddRange(perkTooltipContentList);
                }
            }
        }

        if (showBaseCard)
        {
            TG_TooltipCardContent squadTooltipContent = new TG_TooltipCardContent();
            squadTooltipContent.cardData = squadData;
            tooltipContentList.Add(squadTooltipContent);
        }
        else if (showSummonedCard)
        {
            if (summonedUnit != null)
            {
                TG_TooltipCardContent unitTooltipContent = new TG_TooltipCardContent();
                unitTooltipContent.cardData = summonedUnit;
                // The summoned card is previewed without its mana cost.
                unitTooltipContent.showManaCost = false;
                tooltipContentList.Add(unitTooltipContent);
            }
        }


        if (tooltipContentList.Count > 0)
        {
            ShowTooltips(tooltipContentList.ToArray());
        }
    }

    /// <summary>
    /// Follows the same ordering and card rules as ShowTooltipSquad, with buff entries and target
    /// entries in place of ability entries.
    /// </summary>
    public void ShowTooltipSpell(TG_SO_SpellData spellData, bool showEffects = true, bool showBaseCard = false, bool showSummonedCard = true)
    {
        List<TG_SO_BuffData> buffData = new List<TG_SO_BuffData>();
        List<TG_Allegiance> spellTargets = new List<TG_Allegiance>();
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();

        TG_SO_CardData summonedUnit = null;
        // Buffs and target allegiances are each gathered once across all spell effects; as with
        // squads, the last SpawnSquads effect sets the summoned unit.
        foreach (TG_SO_SpellEffect spellEffect in spellData.SpellEffects)
        {
            if (spellEffect.GetType() == typeof(TG_SO_SE_AddBuffs))
            {
                foreach (TG_SO_BuffData data in ((TG_SO_SE_AddBuffs)spellEffect).GetBuffDataList())
                {
                    if (!buffData.Contains(data))
                    {
                        buffData.Add(data);
                    }
                }
            }

            if (spellEffect.GetType() == typeof(TG_SO_SE_SpawnSquads))
            {
                summonedUnit = ((TG_SO_SE_SpawnSquads)spellEffect).GetSquadData();
            }

            foreach (TG_SO_UnitRuntimeSets target in spellEffect.TargetedUnitSets)
            {
                if (!spellTargets.Contains(target.UnitAllegiance))
                {
                    spellTargets.Add(target.UnitAllegiance);
                }
            }
        }

        // The GenerateCards fallback works as in ShowTooltipSquad and likewise needs a non-empty
        // card list.
        if (summonedUnit == null)
        {
            foreach (TG_SO_CardEffect cardEffect in spellData.CardEffects)
            {
                if (cardEffect != null)
                {
                    if (cardEffect.GetType() == typeof(TG_SO_CE_GenerateCards))
                    {
                        summonedUnit = ((TG_SO_CE_GenerateCards)cardEffect).GetCardDataList()[0];
                        break;
                    }
                }
            }
        }

        if (showEffects)
        {
            foreach (TG_SO_BuffData buff in buffData)
            {
                if ((buff.BuffLocalizationID != "" && buff.BuffLocalizationID != null))
                {
                    string name = TG_Localizer.GetBuffName(buff.BuffLocalizationID);
                    string desc = TG_Localizer.GetBuffDescription(buff.BuffLocalizationID);

                    // A buff is listed only when both its localized name and its description come
                    // back non-empty.
                    if (name != "" && desc != "")
                    {
                        TG_TooltipTextContent content = new TG_TooltipTextContent();
                        content.title = name;
                        content.desc = desc;
                        content.flavor = "";

                        tooltipContentList.Add(content);
                    }
                }
            }

            // PLAYER adds the friendly-target entry and ENEMY adds the enemy-target entry; any
            // other allegiance adds nothing. A spell aimed at both sides shows both entries.
            foreach (TG_Allegiance allegiance in spellTargets)
            {
                if (allegiance == TG_Allegiance.PLAYER)
                {
                    TG_TooltipTextContent content = new TG_TooltipTextContent();
                    content.title = TG_Localizer.GetCardEffectTooltipName("CardEffect_TargetsFriendly");
                    content.desc = TG_Localizer.GetCardEffectTooltipDesc("CardEffect_TargetsFriendly");
                    content.flavor = "";

                    tooltipContentList.Add(content);
                }
                else if (allegiance == TG_Allegiance.ENEMY)
                {
                    TG_TooltipTextContent content = new TG_TooltipTextContent();
                    content.title = TG_Localizer.GetCardEffectTooltipName("CardEffect_TargetsEnemy");
                    content.desc = TG_Localizer.GetCardEffectTooltipDesc("CardEffect_TargetsEnemy");
                    content.flavor = "";

                    tooltipContentList.Add(content);
                }
            }

            if (spellData.CardEffects.Count > 0)
            {
                List<TG_TooltipContent> cardEffectTooltipList = GetCardEffectTooltipContent(spellData.CardEffects);

                if (cardEffectTooltipList.Count > 0)
                {
                    tooltipContentList.AddRange(cardEffectTooltipList);
                }
            }

            if (spellData.DiscardBehavior != null)
            {
                List<TG_TooltipContent> discardBehaviorTooltipList = GetDiscardBehaviorTooltipContent(spellData.DiscardBehavior);

                if (discardBehaviorTooltipList.Count > 0)
                {
                    tooltipContentList.AddRange(discardBehaviorTooltipList);
                }
            }

            if (spellData.PerkData != null)
            {
                List<TG_TooltipContent> perkTooltipContentList = GetPerkTooltipContent(spellData.PerkData);

                if (perkTooltipContentList.Count > 0)
                {
                    tooltipContentList.AddRange(perkTooltipContentList);
                }
            }
        }

        if (showBaseCard)
        {
            TG_TooltipCardContent spellTooltipContent = new TG_TooltipCardContent();
            spellTooltipContent.cardData = spellData;
            tooltipContentList.Add(spellTooltipContent);
        }
        else if (showSummonedCard)
        {
            if (summonedUnit != null)
            {
                TG_TooltipCardContent unitTooltipContent = new TG_TooltipCardContent();
                unitTooltipContent.cardData = summonedUnit;
                unitTooltipContent.showManaCost = false;
                tooltipContentList.Add(unitTooltipContent);
            }
        }

        if (tooltipContentList.Count > 0)
        {
            ShowTooltips(tooltipContentList.ToArray());
        }
    }

    /// <summary>
    /// No abilities or buffs apply here; the summoned preview comes only from the first
    /// GenerateCards card effect.
    /// </summary>
    public void ShowTooltipUtility(TG_SO_UtilityCardData utilityCardData, bool showEffects = true, bool showBaseCard = false, bool showSummonedCard = true)
    {
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();
        TG_SO_CardData summonedUnit = null;

        foreach (TG_SO_CardEffect cardEffect in utilityCardData.CardEffects)
        {
            if (cardEffect != null)
            {
                if (cardEffect.GetType() == typeof(TG_SO_CE_GenerateCards))
                {
                    summonedUnit = ((TG_SO_CE_GenerateCards)cardEffect).GetCardDataList()[0];
                    break;
                }
            }
        }

        if (showEffects)
        {
            if (utilityCardData.CardEffects.Count > 0)
            {
                List<TG_TooltipContent> cardEffectTooltipList = GetCardEffectTooltipContent(utilityCardData.CardEffects);

                if (cardEffectTooltipList.Count > 0)
                {
                    tooltipContentList.AddRange(cardEffectTooltipList);
                }
            }

            if (utilityCardData.DiscardBehavior != null)
            {
                List<TG_TooltipContent> discardBehaviorTooltipList = GetDiscardBehaviorTooltipContent(utilityCardData.DiscardBehavior);

                if (discardBehaviorTooltipList.Count > 0)
                {
                    tooltipContentList.AddRange(discardBehaviorTooltipList);
                }
            }

            if (utilityCardData.PerkData != null)
            {
                List<TG_TooltipContent> perkTooltipContentList = GetPerkTooltipContent(utilityCardData.PerkData);

                if (perkTooltipContentList.Count > 0)
                {
                    tooltipContentList.AddRange(perkTooltipContentList);
                }
            }
        }

        if (showBaseCard)
        {
            TG_TooltipCardContent utilityTooltipContent = new TG_TooltipCardContent();
            utilityTooltipContent.cardData = utilityCardData;
            tooltipContentList.Add(utilityTooltipContent);
        }
        else if (showSummonedCard)
        {
            if (summonedUnit != null)
            {
                TG_TooltipCardContent unitTooltipContent = new TG_TooltipCardContent();
                unitTooltipContent.cardData = summonedUnit;
                unitTooltipContent.showManaCost = false;
                tooltipContentList.Add(unitTooltipContent);
            }
        }

        if (tooltipContentList.Count > 0)
        {
            ShowTooltips(tooltipContentList.ToArray());
        }
    }

    /// <summary>
    /// The localized name and description fall back to the relic's own RelicName and RelicDesc when
    /// the localizer returns null or empty. The text entry is always added, so the tooltip is
    /// always shown; showCard adds the relic preview after it.
    /// </summary>
    public void ShowTooltipRelic(TG_SO_RelicData relicData, bool showCard = false)
    {
        List<TG_TooltipContent> tooltipContentList = new List<TG_TooltipContent>();

        TG_TooltipTextContent textContent = new TG_TooltipTextContent();
        var name = TG_Localizer.GetRelicName(relicData.RelicID);
        textContent.title = name == null || name == string.Empty ? relicData.RelicName : name;

        var desc = TG_Localizer.GetRelicDescription(relicData.RelicID);
        textContent.desc = desc == null || desc == string.Empty ? relicData.RelicDesc : desc;

        textContent.flavor = "";

        tooltipContentList.Add(textContent);

        if (showCard)
        {
            TG_TooltipCardContent cardContent = new TG_TooltipCardContent();
            cardContent.relicData = relicData;
            tooltipContentList.Add(cardContent);
        }

        if (tooltipContentList.Count > 0)
        {
            ShowTooltips(tooltipContentList.ToArray());
        }
    }

    /// <summary>
    /// Moves the holder to the anchor point, then flips its pivot on each axis where the tooltips
    /// would leave the screen, comparing in screen pixels. Example: with screen width 1920, anchor
    /// x 1800 and holder width 300, 1800 + 300 &gt; 1920, so pivot x becomes 1 and the holder spans
    /// 1500 to 1800.
    /// </summary>
    private void AdjustTooltipsPos()
    {
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                // The selected card's main panel is the anchor only under a joystick with a card
                // set; every other case uses the mouse.
                if (selectedCardComponents != null)
                {
                    m_AllTooltipsHolder.position = selectedCardComponents.MainPanel.transform.position;
                }
                else
                {
                    m_AllTooltipsHolder.position = Input.mousePosition;
                }
            }
            else
            { 
                m_AllTooltipsHolder.position = Input.mousePosition;
            }
        }
        else
        { 
            // Without a controller input manager, the mouse position is always used.
            m_AllTooltipsHolder.position = Input.mousePosition;
        }

        Vector2 holderSize = GetTooltipsSize();
        Vector2 holderPos = m_AllTooltipsHolder.position;
        bool pivotChanged = false;
        // If the right-edge test passes, the left-edge test is skipped. When only one axis flips,
        // the other axis keeps the pivot value it already had.
        if (m_AllTooltipsHolder.position.x + holderSize.x > Screen.width)
        {
            pivotChanged = true;
            m_AllTooltipsHolder.pivot = new Vector2(1, m_AllTooltipsHolder.pivot.y);
        }
        else if (m_AllTooltipsHolder.position.x - holderSize.x < 0)
        {
            pivotChanged = true;
            m_AllTooltipsHolder.pivot = new Vector2(0, m_AllTooltipsHolder.pivot.y);
        }

        if (m_AllTooltipsHolder.position.y + holderSize.y > Screen.height)
        {
            pivotChanged = true;
            m_AllTooltipsHolder.pivot = new Vector2(m_AllTooltipsHolder.pivot.x, 1);
        }
        else if (m_AllTooltipsHolder.position.y - holderSize.y < 0)
        {
            pivotChanged = true;
            m_AllTooltipsHolder.pivot = new Vector2(m_AllTooltipsHolder.pivot.x, 0);
        }

        // Under a joystick the holder is pushed from its anchor by m_OffsetControllerHori
        // horizontally and m_OffsetControllerVert vertically, in the direction the tooltips extend
        // from that pivot.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null && MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (m_AllTooltipsHolder.pivot.x == 1)
            {
                holderPos.x -= m_OffsetControllerHori;
            }
            else if (m_AllTooltipsHolder.pivot.x == 0)
            {
                holderPos.x += m_OffsetControllerHori;
            }

            if (m_AllTooltipsHolder.pivot.y == 1)
            {
                holderPos.y -= m_OffsetControllerVert;
            }
            else if (m_AllTooltipsHolder.pivot.y == 0)
            {
                holderPos.y += m_OffsetControllerVert;
            }
        }

        m_AllTooltipsHolder.position = holderPos;

        // With no flip in this call, the default pivot (0, 1) is restored, which puts the holder's
        // top-left corner at the anchor so the tooltips extend right and down.
        if (!pivotChanged)
        {
            m_AllTooltipsHolder.pivot = new Vector2(0, 1);
        }

    }

    /// <summary>
    /// sizeDelta matches the holder's real size only when its anchors meet at a single point.
    /// </summary>
    private Vector2 GetTooltipsSize()
    {
        return m_AllTooltipsHolder.sizeDelta;
    }

    public void SetCardComponent(TG_CardComponents components)
    {
        // Passing null returns joystick placement to the mouse position.
        selectedCardComponents = components;
    }
}
