/*
 * Turns underscore-separated event tags into localized display text, finds the card or relic a tag
 * would grant, and checks requirement tags against the player's save data. GetChoiceContent is the
 * main entry point. It gathers the commands of every outcome event of a choice and weights them by
 * outcome chance. It then describes each command through GetCommandTagDesc and each requirement
 * through GetRequirementTagDesc. When a random-shown reward has to be named, the description path
 * calls GetCommandCardResult or GetCommandRelicResult. Init should run first: it sets the mode
 * flag that makes every getter and CheckRequirementTag choose between the save data singleton and
 * fixed editor values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using MyTools;

/// <summary>
/// The asset is created from the Utility/EventTagManager entry of the create-asset menu. Its
/// serialized references and colors are set in the inspector and shared by everything that
/// references this asset.
/// </summary>
[CreateAssetMenu(fileName = "EventTagManager", menuName = "Utility/EventTagManager")]
public class TG_EventTagManager : ScriptableObject
{
    //==========================================================

    // reward result manager
    [SerializeField] private TG_SO_RewardResultManager rewardResultManager;

    //==========================================================

    [Space(5f)]
    public TG_SO_RelicPersistents m_PlayerRelicPersistents;

    //==========================================================
    [Space(5f)]
    [BoxGroup("Database Scriptable Objects"), VerticalGroup("Database Scriptable Objects/Split"), LabelWidth(scriptableObjectsLabelWidth)]

    [SerializeField]
    private TG_SO_EventDatabase eventDatabase;
    /// <summary>
    /// Used as the Odin label width for the database fields. In GetChoiceContent the same value of
    /// 100 is the percentage threshold: an outcome at 100 percent or more is printed without its
    /// percentage.
    /// </summary>
    public const int scriptableObjectsLabelWidth = 100;

    /// <summary>
    /// Used only to confirm a GET Squad Preset card ID and read its CardID for the description. The
    /// granted squad itself comes from rewardResultManager.
    /// </summary>
    [BoxGroup("Database Scriptable Objects"), VerticalGroup("Database Scriptable Objects/Split"), LabelWidth(scriptableObjectsLabelWidth)]

    [SerializeField]
    private TG_SO_SquadDatabase squadDatabase;

    /// <summary>
    /// Used only when describing GET Spell Preset tags, to confirm the ID and fetch the spell's
    /// CardID for its localized name.
    /// </summary>
    [BoxGroup("Database Scriptable Objects"), VerticalGroup("Database Scriptable Objects/Split"), LabelWidth(scriptableObjectsLabelWidth)]

    [SerializeField]
    private TG_SO_SpellDatabase spellDatabase;

    /// <summary>
    /// Used only when describing GET Utility Preset tags, to confirm the ID and fetch the card's
    /// CardID for its localized name.
    /// </summary>
    [BoxGroup("Database Scriptable Objects"), VerticalGroup("Database Scriptable Objects/Split"), LabelWidth(scriptableObjectsLabelWidth)]

    [SerializeField]
    private TG_SO_UtilityCardDatabase utilityCardDatabase;

    /// <summary>
    /// Supplies the random draftable relic pool, the filler relic returned for an already owned
    /// preset relic, and the player relic lookups used by the REMOVE and HAVE relic preset
    /// descriptions.
    /// </summary>
    [BoxGroup("Database Scriptable Objects"), VerticalGroup("Database Scriptable Objects/Split"), LabelWidth(scriptableObjectsLabelWidth)]

    [SerializeField]
    private TG_SO_RelicDatabase relicDatabase;

    //==========================================================


    [Space(5f)]
    [SerializeField]
    private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    /// <summary>
    /// The player and enemy modifiers are combined in CountObtainedSouls. If either one disables
    /// soul gain, the amount becomes zero; otherwise their increase and multiply values are summed
    /// pairwise.
    /// </summary>
    [SerializeField]
    private TG_SO_GlobalStatsMod m_EnemyGlobalStatsMod;


    /// <summary>
    /// m_BetterColor marks a soul amount that modifiers raised, and m_WorstColor one they lowered.
    /// GetColoredSoulsString writes either as an RGB hex rich-text color tag, so the alpha channel
    /// is not used.
    /// </summary>
    [Space(5f)]

    [SerializeField]
    private Color m_BetterColor;
    [SerializeField]
    private Color m_WorstColor;

    //==========================================================

    private bool _isEditor;


    //==========================================================

    public void Init(bool isEditor)
    {
        // Stores the mode flag read by every getter and by CheckRequirementTag. Until Init is
        // called the flag keeps its default of false, so those calls read the save data singleton.
        _isEditor = isEditor;
    }

    //==========================================================

    public int GetSouls()
    {
        // Outside editor mode the value comes from the save data singleton's game data. In editor
        // mode it is 10000, so GET_Souls_Ratio_10 is previewed as 10000 * 0.1 = 1000 before soul
        // modifiers.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls;
        }
        else
        {
            return 10000;
        }
    }

    //================================

    public int GetHealth()
    {
        // Current health from the save data, or 10000 in editor mode. The RatioCurrent and
        // RandomRatioCurrent health descriptions scale this value.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Health;
        }
        else
        {
            return 10000;
        }
    }

    //================================

    public int GetMaxHealth()
    {
        // Maximum health from the save data, or 10000 in editor mode. It feeds the Health RatioMax
        // forms and the MaxHealth Ratio forms.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.MaxHealth;
        }
        else
        {
            return 10000;
        }
    }

    //================================

    public bool CheckIfOwnRelic(string relicID)
    {
        // In editor mode no relic counts as owned. A GET Relic Preset tag therefore resolves to
        // the named relic rather than the filler relic, and HAVE_Relic_Preset never decides a
        // check, because CheckRequirementTag already passes in editor mode.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.CheckIfOwnRelic(relicID);
        }
        else
        {
            return false;
        }
    }

    //================================

    public int GetSquadHighestLevel()
    {
        // Highest squad level from the save data container, or 99 in editor mode. It is compared
        // against HAVE_SquadLevel_More tags.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.GetSquadHighestLevel();
        }
        else
        {
            return 99;
        }
    }

    //================================

    public int GetSquadHighestMana()
    {
        // Highest squad mana from the save data container, or 70 in editor mode. The SquadMana
        // More and MoreOrEqual requirements read it.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.GetSquadHighestMana();
        }
        else
        {
            return 70;
        }
    }

    //================================

    public int GetSquadLowestMana()
    {
        // Lowest squad mana from the save data container, or 10 in editor mode. The SquadMana Less
        // and LessOrEqual requirements read it.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.GetSquadLowestMana();
        }
        else
        {
            return 10;
        }
    }

    //================================

    public int GetDamageSpellCount()
    {
        // Count from the save data container, or 10 in editor mode. Only the HAVE_DamageSpell_More
        // requirement compares against it.
        if (!_isEditor)
        {
            return MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.GetDamageSpellCount();
        }
        else
        {
            return 10;
        }
    }

    //================================
    public static string ERRORSTRING = "error";

    //============================================================================================

    public string GetCommandTagDesc(string tag, string language, bool showRandomResult = false, int randomSeed = 0)
    {
        // Tags are split on underscores. Part 0 is the command (GET or GETFORCED), part 1 the
        // reward kind, part 2 the mode, and later parts carry a tier, numbers or an ID. Parts 1
        // and 2 are read without a length check, so a tag such as GET_Souls throws
        // IndexOutOfRangeException. A branch that does not return falls through the later prefix
        // blocks and ends at the empty string at the bottom.
        if (tag.StartsWith("GET_") || tag.StartsWith("GETFORCED_"))
        {
            string[] strings = tag.Split('_');
            // Kept so utility translation keys carry the tag's own prefix. For example,
            // GETFORCED_Utility_Random looks up the key GETFORCED_Utility_Random, while the squad
            // and spell branches use fixed GET_ keys for both prefixes.
            string commandType = strings[0];

            // -> obtain squad
            if (strings[1].Equals("Squad", StringComparison.OrdinalIgnoreCase))
            {
                // -> random
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    // With extra parts, only the Tier form is handled. GET_Squad_Random_Tier_2
                    // reads part 4 as the rarity, and a Tier with no number after it throws
                    // IndexOutOfRangeException. Any other fourth part returns nothing here and
                    // falls through to the empty string.
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            // The localized rarity name replaces [X] in the tier key.
                            // Convert.ToInt32 throws FormatException if part 4 is not an integer.
                            string sqauadRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation("GET_Squad_Random_Tier_X", language).Replace("[X]", sqauadRarityTranslation);
                        }
                    }
                    else
                    {
                        return TG_Localizer.GetEventTagTranslation("GET_Squad_Random", language);
                    }
                }

                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    // RandomShown with a tier describes only the rarity. Naming the actual squad
                    // happens only in the untiered form below.
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string sqauadRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation("GET_Squad_RandomShown_Tier_X", language).Replace("[X]", sqauadRarityTranslation);
                        }
                    }
                    else
                    {
                        // When showRandomResult is set, the squad is resolved through
                        // GetCommandCardResult with the same tag and seed, and its localized name
                        // fills [X]. Otherwise the literal RANDOMSQUAD_SHOWN fills it.
                        string randomShowTranslation =
                            TG_Localizer.GetEventTagTranslation("GET_Squad_RandomShown", language);
                        if (showRandomResult)
                        {
                            // The result is cast to TG_SO_SquadData. GetCommandCardResult's Squad
                            // branch obtains it from the squad-specific resolver for this same
                            // tag.
                            TG_SO_SquadData cardData = (TG_SO_SquadData)GetCommandCardResult(tag, randomSeed);
                            randomShowTranslation = randomShowTranslation
                                .Replace("[X]", TG_Localizer.GetSquadName(cardData.CardID, ""));
                        }
                        else
                        {
                            randomShowTranslation = randomShowTranslation.Replace("[X]", "RANDOMSQUAD_SHOWN");
                        }
                        return randomShowTranslation;
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    // Split also cut the card ID at its underscores, so parts 3 onward are joined
                    // back with underscores. GET_Squad_Preset_Fire_Mage gives Fire_Mage. With no
                    // parts after Preset the ID is empty.
                    string cardID = "";

                    for (int i = 3; i < strings.Length; i++)
                    {
                        cardID += strings[i];

                        if (i != strings.Length - 1)
                        {
                            cardID += "_";
                        }
                    }
                    // The database confirms the ID and provides the CardID used for the localized
                    // name. An unknown ID turns the whole description into ERRORSTRING rather than
                    // leaving [X] in the template.
                    TG_SO_SquadData squadData =
                        squadDatabase.GetCardDataById<TG_SO_SquadData>(cardID);

                    string presetTransaltion = TG_Localizer.GetEventTagTranslation("GET_Squad_Preset_X", language);
                    if (squadData != null)
                    {
                        presetTransaltion = presetTransaltion.Replace("[X]", TG_Localizer.GetSquadName(squadData.CardID, ""));
                    }
                    else
                    {
                        presetTransaltion = ERRORSTRING;
                    }

                    return presetTransaltion;
                }

                // -> draft
                if (strings[2].Equals("Draft", StringComparison.OrdinalIgnoreCase))
                {
                    // Unlike Random, a Draft tag whose fourth part is not a tier still gets the
                    // plain draft text. A bare Tier with no number throws when part 4 is read.
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string sqauadRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation("GET_Squad_Draft_Tier_X", language).Replace("[X]", sqauadRarityTranslation);
                        }
                        else
                        {
                            return TG_Localizer.GetEventTagTranslation("GET_Squad_Draft", language);
                        }
                    }
                    else
                    {
                        return TG_Localizer.GetEventTagTranslation("GET_Squad_Draft", language);
                    }
                }
            }

            // -> obtain spell
            else if (strings[1].Equals("Spell", StringComparison.OrdinalIgnoreCase))
            {
                // -> random
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    // Spell tags follow the same Random, RandomShown, Preset and Draft layout as
                    // squads, using spell translation keys and the spell database.
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string spellRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation("GET_Spell_Random_Tier_X", language).Replace("[X]", spellRarityTranslation);
                        }
                    }
                    else
                    {
                        return TG_Localizer.GetEventTagTranslation("GET_Spell_Random", language);
                    }
                }

                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string spellRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation("GET_Spell_RandomShown_Tier_X", language).Replace("[X]", spellRarityTranslation);
                        }
                    }
                    else
                    {
                        string randomShowTranslation =
                            TG_Localizer.GetEventTagTranslation("GET_Spell_RandomShown", language);
                        // With showRandomResult set, the spell is resolved from the same tag and
                        // seed. Otherwise the literal RANDOMSPELLSHOWN fills [X].
                        if (showRandomResult)
                        {
                            // The cast to TG_SO_SpellData relies on GetCommandCardResult's Spell
                            // branch, which resolves this tag through the spell-specific resolver.
                            TG_SO_SpellData cardData = (TG_SO_SpellData)GetCommandCardResult(tag, randomSeed);
                            randomShowTranslation = randomShowTranslation
                                .Replace("[X]", TG_Localizer.GetSpellName(cardData.CardID, ""));
                        }
                        else
                        {
                            randomShowTranslation = randomShowTranslation.Replace("[X]", "RANDOMSPELLSHOWN");
                        }
                        return randomShowTranslation;
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string cardID = "";

                    // Rejoins parts 3 onward with underscores to rebuild a spell ID that itself
                    // contains underscores.
                    for (int i = 3; i < strings.Length; i++)
                    {
                        cardID += strings[i];

                        if (i != strings.Length - 1)
                        {
                            cardID += "_";
                        }
                    }
                    TG_SO_SpellData spellData =
                        spellDatabase.GetCardDataById<TG_SO_SpellData>(cardID);

                    string presetTransaltion = TG_Localizer.GetEventTagTranslation("GET_Spell_Preset_X", language);
                    // A spell ID unknown to the spell database makes the description ERRORSTRING.
                    if (spellData != null)
                    {
                        presetTransaltion = presetTransaltion.Replace("[X]", TG_Localizer.GetSpellName(spellData.CardID, ""));
                    }
                    else
                    {
                        presetTransaltion = ERRORSTRING;
                    }

                    return presetTransaltion;
                }

                // -> draft
                if (strings[2].Equals("Draft"))
                {
                    // Only the Tier form is handled when a fourth part exists. Any other fourth
                    // part returns nothing here and reaches the empty string at the end.
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string sqauadRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation("GET_Spell_Draft_Tier_X", language).Replace("[X]", sqauadRarityTranslation);
                        }
                    }
                    else
                    {
                        return TG_Localizer.GetEventTagTranslation("GET_Spell_Draft", language);
                    }
                }
            }

            // -> obtain utility
            else if (strings[1].Equals("Utility", StringComparison.OrdinalIgnoreCase))
            {
                // -> random
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    // Utility keys are prefixed with commandType, so the GET and GETFORCED forms
                    // need separate translation entries, for example GET_Utility_Random_Tier_X and
                    // GETFORCED_Utility_Random_Tier_X.
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string utilityRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation(commandType + "_Utility_Random_Tier_X", language).Replace("[X]", utilityRarityTranslation);
                        }
                    }
                    else
                    {
                        return TG_Localizer.GetEventTagTranslation(commandType + "_Utility_Random", language);
                    }
                }

                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string utilityRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation(commandType + "_Utility_RandomShown_Tier_X", language).Replace("[X]", utilityRarityTranslation);
                        }
                    }
                    else
                    {
                        // Looks up the shown-reward template under the tag's own prefix. The
                        // utility card is named only when showRandomResult is set; otherwise the
                        // literal RANDOMUTILITYSHOWN fills [X].
                        string randomShowTranslation =
                            TG_Localizer.GetEventTagTranslation(commandType + "_Utility_RandomShown", language);
                        if (showRandomResult)
                        {
                            // The cast to TG_SO_UtilityCardData relies on GetCommandCardResult's
                            // Utility branch resolving this tag through the utility-specific
                            // resolver.
                            TG_SO_UtilityCardData cardData = (TG_SO_UtilityCardData)GetCommandCardResult(tag, randomSeed);
                            randomShowTranslation = randomShowTranslation
                                .Replace("[X]", TG_Localizer.GetUtilityName(cardData.CardID, ""));
                        }
                        else
                        {
                            randomShowTranslation = randomShowTranslation.Replace("[X]", "RANDOMUTILITYSHOWN");
                        }
                        return randomShowTranslation;
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string cardID = "";

                    for (int i = 3; i < strings.Length; i++)
                    {
                        cardID += strings[i];

                        if (i != strings.Length - 1)
                        {
                            cardID += "_";
                        }
                    }
                    // The utility card database confirms the rebuilt ID. An unknown ID makes the
                    // description ERRORSTRING.
                    TG_SO_UtilityCardData utilityData =
                        utilityCardDatabase.GetCardDataById<TG_SO_UtilityCardData>(cardID);

                    string presetTransaltion = TG_Localizer.GetEventTagTranslation(commandType + "_Utility_Preset_X", language);
                    if (utilityData != null)
                    {
                        presetTransaltion = presetTransaltion.Replace("[X]", TG_Localizer.GetUtilityName(utilityData.CardID, ""));
                    }
                    else
                    {
                        presetTransaltion = ERRORSTRING;
                    }

                    return presetTransaltion;
                }

                // -> draft
                if (strings[2].Equals("Draft"))
                {
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            string utilityRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                            return TG_Localizer.GetEventTagTranslation(commandType + "_Utility_Draft_Tier_X", language).Replace("[X]", utilityRarityTranslation);
                        }
                    }
                    else
                    {
                        return TG_Localizer.GetEventTagTranslation(commandType + "_Utility_Draft", language);
                    }
                }
            }

            // -> obtain souls
            else if (strings[1].Equals("Souls", StringComparison.OrdinalIgnoreCase))
            {
                // -> flat
                if (strings[2].Equals("Flat", StringComparison.OrdinalIgnoreCase))
                {
                    // Part 3 is the base amount. CountObtainedSouls applies the soul modifiers,
                    // and GetColoredSoulsString colors the result when modifiers changed it. For
                    // example, GET_Souls_Flat_50 with summed increase 10 and summed multiply 0.5
                    // shows +90 in the better color.
                    if (strings.Length > 3)
                    {
                        int number = Convert.ToInt32(strings[3]);
                        int getCount = CountObtainedSouls(number);
                        string tempDisplayStr =  TG_Localizer.GetEventTagTranslation("GET_Souls_Flat_X", language);
                        string getNumberString = GetColoredSoulsString(number, getCount);
                        // Only a positive final amount gets a plus sign. Negative amounts keep
                        // their own minus sign, and zero is shown bare.
                        if (getCount > 0)
                        {
                            getNumberString = "+" + getNumberString;
                        }
                        return tempDisplayStr.Replace("[X]", getNumberString);
                    }
                    // A Flat tag without an amount returns ERRORSTRING instead of falling through.
                    return ERRORSTRING;
                }

                // -> random flat
                else if (strings[2].Equals("RandomFlat", StringComparison.OrdinalIgnoreCase))
                {
                    // The two bounds in parts 3 and 4 are modified and colored independently and
                    // fill [X] and [Y]. This only describes the range; nothing is picked here.
                    if (strings.Length > 4)
                    {
                        int number1 = Convert.ToInt32(strings[3]);
                        int getCount1 = CountObtainedSouls(number1);

                        int number2 = Convert.ToInt32(strings[4]);
                        int getCount2 = CountObtainedSouls(number2);

                        string getNumberString1 = GetColoredSoulsString(number1, getCount1);
                        string getNumberString2 = GetColoredSoulsString(number2, getCount2);
                        string tempDisplayStr =  TG_Localizer.GetEventTagTranslation("GET_Souls_RandomFlat_X_Y", language);
                        if (getCount1 > 0)
                        {
                            getNumberString1 = "+" + getNumberString1;
                        }
                        if (getCount2 > 0)
                        {
                            getNumberString2 = "+" + getNumberString2;
                        }
                        return tempDisplayStr.Replace("[X]", getNumberString1).Replace("[Y]", getNumberString2);
                    }
                    return ERRORSTRING;
                }

                //-> ratio of own current souls
                else if (strings[2].Equals("Ratio", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        int baseSoulsForCal = GetSouls();
                        int souls = Convert.ToInt32(strings[3]);
                        // Part 3 is a percentage of current souls, truncated toward zero before
                        // modifiers. With 250 souls, GET_Souls_Ratio_20 gives 250 * 0.2 = 50, and
                        // CountObtainedSouls then adjusts 50.
                        int calculatedSouls = (int)(baseSoulsForCal * (souls / 100f));
                        int getCount = CountObtainedSouls(calculatedSouls);
                        string tempDisplayStr =
                            TG_Localizer.GetEventTagTranslation("GET_Souls_Ratio_X", language);
                        // The color compares the modified amount with the ratio amount, so a
                        // percentage that modifiers leave unchanged prints without color.
                        string getNumberString = GetColoredSoulsString(calculatedSouls, getCount);
                        if (getCount > 0)
                        {
                            getNumberString = "+" + getNumberString;
                        }
                        return tempDisplayStr.Replace("[X]", getNumberString);
                    }
                    return ERRORSTRING;
                }

                // -> random ratio of own current souls
                else if (strings[2].Equals("RandomRatio", StringComparison.OrdinalIgnoreCase))
                {
                    // Both percentages use the same soul count, read once. With 300 souls, parts
                    // 10 and 30 give bounds of 30 and 90 before modifiers.
                    if (strings.Length > 4)
                    {
                        int baseSoulsForCal = GetSouls();

                        int souls1 = Convert.ToInt32(strings[3]);
                        int calculatedSouls1 =
                            (int)(baseSoulsForCal * (souls1 / 100f));
                        int getCount1 = CountObtainedSouls(calculatedSouls1);

                        int souls2 = Convert.ToInt32(strings[4]);
                        int calculatedSouls2 =
                            (int)(baseSoulsForCal * (souls2 / 100f));
                        int getCount2 = CountObtainedSouls(calculatedSouls2);

                        string tempDisplayStr =
                            TG_Localizer.GetEventTagTranslation("GET_Souls_RandomRatio_X_Y", language);

                        string getNumberString1 = GetColoredSoulsString(calculatedSouls1, getCount1);
                        string getNumberString2 = GetColoredSoulsString(calculatedSouls2, getCount2);
                        if (getCount1 > 0)
                        {
                            getNumberString1 = "+" + getNumberString1;
                        }
                        if (getCount2 > 0)
                        {
                            getNumberString2 = "+" + getNumberString2;
                        }
                        return tempDisplayStr
                            .Replace("[X]", getNumberString1)
                            .Replace("[Y]", getNumberString2);
                    }
                    return ERRORSTRING;
                }
            }

            // -> obtain health
            else if (strings[1].Equals("Health", StringComparison.OrdinalIgnoreCase))
            {
                // -> flat
                if (strings[2].Equals("Flat", StringComparison.OrdinalIgnoreCase))
                {
                    // Health amounts skip the soul modifiers. Part 3 is shown as written, prefixed
                    // with a plus sign when it parses above zero. The parse throws FormatException
                    // if the part is not an integer.
                    if (strings.Length > 3)
                    {
                        string number = strings[3];
                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_Health_Flat_X", language);
                        if (Convert.ToInt32(number) > 0)
                        {
                            number = "+" + number;
                        }
                        return tempDisplayStr.Replace("[X]", number);
                    }
                    return ERRORSTRING;
                }

                // -> random flat
                else if (strings[2].Equals("RandomFlat", StringComparison.OrdinalIgnoreCase))
                {
                    // Each bound keeps its written text and gets a plus sign only if it parses
                    // above zero, so GET_Health_RandomFlat_5_-3 shows +5 and -3.
                    if (strings.Length > 4)
                    {
                        string number1 = strings[3];
                        string number2 = strings[4];
                        string tempDisplayStr =
                        TG_Localizer.GetEventTagTranslation("GET_Health_RandomFlat_X_Y", language);
                        if (Convert.ToInt32(number1) > 0)
                        {
                            number1 = "+" + number1;
                        }
                        if (Convert.ToInt32(number2) > 0)
                        {
                            number2 = "+" + number2;
                        }
                        return tempDisplayStr
                            .Replace("[X]", number1)
                            .Replace("[Y]", number2);
                    }
                    return ERRORSTRING;
                }

                //-> ratio of own current Health
                else if (strings[2].Equals("RatioCurrent", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        int baseHealthForCal = GetHealth();
                        int Health = Convert.ToInt32(strings[3]);
                        // Percentage of current health, truncated toward zero. With 37 health at
                        // 10 percent, (int)3.7 = 3 is shown as +3, and a result of 0 is shown as 0
                        // without a sign.
                        int calculatedHealth = (int)(baseHealthForCal * (Health / 100f));
                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_Health_RatioCurrent_X", language);
                        string getNumberString = "";
                        if (calculatedHealth > 0)
                        {
                            getNumberString = "+" + calculatedHealth;
                        }
                        else
                        {
                            getNumberString = "" + calculatedHealth;
                        }
                        return tempDisplayStr.Replace("[X]", getNumberString);
                    }
                    else return ERRORSTRING;
                }
                // -> ratio of max Health
                else if (strings[2].Equals("RatioMax", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        // Same as RatioCurrent but based on maximum health. With 50 max health at
                        // 20 percent the text shows +10.
                        int baseHealthForCal = GetMaxHealth();
                        int Health = Convert.ToInt32(strings[3]);
                        int calculatedHealth = (int)(baseHealthForCal * (Health / 100f));
                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_Health_RatioMax_X", language);
                        string getNumberString = "";
                        if (calculatedHealth > 0)
                        {
                            getNumberString = "+" + calculatedHealth;
                        }
                        else
                        {
                            getNumberString = "" + calculatedHealth;
                        }
                        return tempDisplayStr.Replace("[X]", getNumberString);
                    }
                    return ERRORSTRING;
                }

                // -> random ratio of own current Health
                else if (strings[2].Equals("RandomRatioCurrent", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 4)
                    {
                        // Both percentages scale the same current health. With 80 health, parts 25
                        // and 50 give +20 and +40.
                        int baseHealthForCal = GetHealth();

                        int Health1 = Convert.ToInt32(strings[3]);
                        int calculatedHealth1 =
                            (int)(baseHealthForCal * (Health1 / 100f));

                        int Health2 = Convert.ToInt32(strings[4]);
                        int calculatedHealth2 =
                            (int)(baseHealthForCal * (Health2 / 100f));

                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_Health_RandomRatioCurrent_X_Y", language);

                        string getNumberString1 = "";
                        string getNumberString2 = "";
                        if (calculatedHealth1 > 0)
                        {
                            getNumberString1 = "+" + calculatedHealth1;
                        }
                        else
                        {
                            getNumberString1 = "" + calculatedHealth1;
                        }

                        if (calculatedHealth2 > 0)
                        {
                            getNumberString2 = "+" + calculatedHealth2;
                        }
                        else
                        {
                            getNumberString2 = "" + calculatedHealth2;
                        }

                        return tempDisplayStr
                            .Replace("[X]", getNumberString1)
                            .Replace("[Y]", getNumberString2);
                    }
                    return ERRORSTRING;
                }
                else if (strings[2].Equals("RandomRatioMax", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 4)
                    {
                        // Both bounds scale maximum health, read once. Each is truncated and
                        // signed on its own.
                        int baseHealthForCal = GetMaxHealth();

                        int Health1 = Convert.ToInt32(strings[3]);
                        int calculatedHealth1 =
                            (int)(baseHealthForCal * (Health1 / 100f));

                        int Health2 = Convert.ToInt32(strings[4]);
                        int calculatedHealth2 =
                            (int)(baseHealthForCal * (Health2 / 100f));

                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_Health_RandomRatioMax_X_Y", language);

                        string getNumberString1 = "";
                        string getNumberString2 = "";
                        if (calculatedHealth1 > 0)
                        {
                            getNumberString1 = "+" + calculatedHealth1 ;
                        }
                        else
                        {
                            getNumberString1 = "" + calculatedHealth1;
                        }

                        if (calculatedHealth2 > 0)
                        {
                            getNumberString2 = "+" + calculatedHealth2;
                        }
                        else
                        {
                            getNumberString2 = "" + calculatedHealth2;
                        }

                        return tempDisplayStr
                            .Replace("[X]", getNumberString1)
                            .Replace("[Y]", getNumberString2);
                    }
                    return ERRORSTRING;
                }


            }

            // -> obtain maxHealth
            else if (strings[1].Equals("MaxHealth", StringComparison.OrdinalIgnoreCase))
            {
                // -> flat
                if (strings[2].Equals("Flat", StringComparison.OrdinalIgnoreCase))
                {
                    // Flat max-health text mirrors flat health: the amount is shown as written,
                    // with a plus sign when it parses above zero.
                    if (strings.Length > 3)
                    {
                        string number = strings[3];
                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_MaxHealth_Flat_X", language);
                        if (Convert.ToInt32(number) > 0)
                        {
                            number = "+" + number;
                        }
                        return tempDisplayStr.Replace("[X]", number);
                    }
                    return ERRORSTRING;
                }

                // -> random flat
                else if (strings[2].Equals("RandomFlat", StringComparison.OrdinalIgnoreCase))
                {
                    // Two written bounds fill [X] and [Y]. Each is signed independently after
                    // parsing.
                    if (strings.Length > 4)
                    {
                        string number1 = strings[3];
                        string number2 = strings[4];
                        string tempDisplayStr =
                        TG_Localizer.GetEventTagTranslation("GET_MaxHealth_RandomFlat_X_Y", language);
                        if (Convert.ToInt32(number1) > 0)
                        {
                            number1 = "+" + number1;
                        }
                        if (Convert.ToInt32(number2) > 0)
                        {
                            number2 = "+" + number2;
                        }
                        return tempDisplayStr
                            .Replace("[X]", number1)
                            .Replace("[Y]", number2);
                    }
                    return ERRORSTRING;
                }

                //-> ratio of own current MaxHealth
                else if (strings[2].Equals("Ratio", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        // Scales maximum health. With 50 max health, GET_MaxHealth_Ratio_20 gives
                        // (int)(50 * 0.2) = 10 and shows +10.
                        int baseMaxHealthForCal = GetMaxHealth();
                        int MaxHealth = Convert.ToInt32(strings[3]);
                        int calculatedMaxHealth = (int)(baseMaxHealthForCal * (MaxHealth / 100f));
                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_MaxHealth_Ratio_X", language);
                        string getNumberString = "";
                        if (calculatedMaxHealth > 0)
                        {
                            getNumberString = "+" + calculatedMaxHealth;
                        }
                        else
                        {
                            getNumberString = "" + calculatedMaxHealth;
                        }
                        return tempDisplayStr.Replace("[X]", getNumberString);
                    }
                    return ERRORSTRING;
                }

                // -> random ratio of MaxHealth
                else if (strings[2].Equals("RandomRatio", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 4)
                    {
                        // Both bounds are percentages of the same maximum health. A bound that
                        // truncates to 0 is shown as 0 without a sign.
                        int baseMaxHealthForCal = GetMaxHealth();

                        int MaxHealth1 = Convert.ToInt32(strings[3]);
                        int calculatedMaxHealth1 =
                            (int)(baseMaxHealthForCal * (MaxHealth1 / 100f));

                        int MaxHealth2 = Convert.ToInt32(strings[4]);
                        int calculatedMaxHealth2 =
                            (int)(baseMaxHealthForCal * (MaxHealth2 / 100f));

                        string tempDisplayStr =
                           TG_Localizer.GetEventTagTranslation("GET_MaxHealth_RandomRatio_X_Y", language);

                        string getNumberString1 = "";
                        string getNumberString2 = "";
                        if (calculatedMaxHealth1 > 0)
                        {
                            getNumberString1 = "+" + calculatedMaxHealth1 ;
                        }
                        else
                        {
                            getNumberString1 = "" + calculatedMaxHealth1;
                        }

                        if (calculatedMaxHealth2 > 0)
                        {
                            getNumberString2 = "+" + calculatedMaxHealth2;
                        }
                        else
                        {
                            getNumberString2 = "" + calculatedMaxHealth2;
                        }

                        return tempDisplayStr
                            .Replace("[X]", getNumberString1)
                            .Replace("[Y]", getNumberString2);
                    }
                    return ERRORSTRING;
                }
            }

            // -> relic
            else if (strings[1].Equals("Relic", StringComparison.OrdinalIgnoreCase))
                {
                // -> random
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                    {
                        // Relic tags check for part 4 before reading a tier, so a bare Tier
                        // returns ERRORSTRING instead of throwing. Any other fourth part still
                        // gets the plain random relic text.
                        if (strings.Length > 3)
                        {
                            if (strings[3].StartsWith("Tier"))
                            {
                            if (strings.Length > 4)
                            {
                                string relicRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                                return TG_Localizer.GetEventTagTranslation("GET_Relic_Random_Tier_X", language).Replace("[X]", relicRarityTranslation);
                            }
                            else return ERRORSTRING;
                            }
                            else
                            {
                                return TG_Localizer.GetEventTagTranslation("GET_Relic_Random", language);
                            }
                        }
                        else
                        {
                            return TG_Localizer.GetEventTagTranslation("GET_Relic_Random", language);
                        }
                    }
                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                    {
                        if (strings.Length > 3)
                        {
                            // A fourth part that is not a tier marker is handled like the untiered
                            // shown form, but the relic is resolved only when showRandomResult is
                            // set.
                            if (strings[3].StartsWith("Tier"))
                            {
                            if (strings.Length > 4)
                            {
                                string relicRarityTranslation = TG_Localizer.GetRarityLocalization(Convert.ToInt32(strings[4]), language);
                                return TG_Localizer.GetEventTagTranslation("GET_Relic_RandomShown_Tier_X", language).Replace("[X]", relicRarityTranslation);
                            }
                            else return ERRORSTRING;
                            }
                            else
                            {
                                string randomShowTranslation =
                        TG_Localizer.GetEventTagTranslation("GET_Relic_RandomShown", language);
                                if (showRandomResult)
                                {
                                    // A null result from the relic resolver makes the whole
                                    // description ERRORSTRING.
                                    TG_SO_RelicData cardData = GetCommandRelicResult(tag, randomSeed);
                                    if (cardData != null)
                                    {
                                        string relicName = TG_Localizer.GetRelicName(cardData.RelicID, "");
                                        randomShowTranslation = randomShowTranslation
                                        .Replace("[X]", relicName);
                                    }
                                    else
                                    {
                            randomShowTranslation = ERRORSTRING;
                                    }
                                }
                                else
                                {
                        randomShowTranslation = randomShowTranslation.Replace("[X]", "RANDOMRELICSHOWN");
                                }
                                return randomShowTranslation;
                            }
                        }
                        else
                        {
                            // The three-part form always resolves and names the relic, regardless
                            // of showRandomResult, so randomSeed is used even when the caller
                            // asked for no result.
                            string randomShowTranslation =
                    TG_Localizer.GetEventTagTranslation("GET_Relic_RandomShown", language);
                            TG_SO_RelicData cardData = GetCommandRelicResult(tag, randomSeed);
                            
                            if (cardData != null)
                            {
                                string relicName = TG_Localizer.GetRelicName(cardData.RelicID, "");
                                randomShowTranslation = randomShowTranslation.Replace("[X]", relicName);
                            }
                            else
                            {
                                randomShowTranslation = ERRORSTRING;
                            }
                            return randomShowTranslation;
                        }
                    }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                    {
                        string relicID = "";

                        for (int i = 3; i < strings.Length; i++)
                        {
                            relicID += strings[i];

                            if (i != strings.Length - 1)
                            {
                            relicID += "_";
                            }
                        }
                    string presetTransaltion = TG_Localizer.GetEventTagTranslation("GET_Relic_Preset_X", language);

                    // The named relic comes from GetCommandRelicResult for this tag. That call
                    // returns the filler relic when the player already owns the preset relic, so
                    // the text then names the filler relic.
                    TG_SO_RelicData cardData = GetCommandRelicResult(tag, randomSeed);
                        if (cardData != null)
                        {
                            string relicName = TG_Localizer.GetRelicName(cardData.RelicID, "");
                        presetTransaltion = presetTransaltion.Replace("[X]", relicName);
                    }
                    else
                    {
                        presetTransaltion = ERRORSTRING;
                    }

                    return presetTransaltion;
                    }
                }
        }

        //================ upgrade =================
        if (tag.StartsWith("UPGRADE_"))
        {
            // Upgrade tags only select a fixed translation by kind and by Random or Choose mode.
            // No numbers or IDs are read, and any other mode falls through to the empty string.
            string[] strings = tag.Split('_');
            string commandType = strings[0];

            // -> squad upgrade
            if (strings[1].Equals("Squad", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Squad_Random", language);
                }

                if (strings[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Squad_Choose", language);
                }
            }

            // -> spell upgrade
            else if (strings[1].Equals("Spell", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Spell_Random", language);
                }

                if (strings[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Spell_Choose", language);
                }
            }

            // -> utility upgrade
            else if (strings[1].Equals("Utility", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Utility_Random", language);
                }

                if (strings[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Utility_Choose", language);
                }
            }

            // -> card upgrade
            else if (strings[1].Equals("Card", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Card_Random", language);
                }

                if (strings[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("UPGRADE_Card_Choose", language);
                }
            }
        }

        //================ remove =================
        if (tag.StartsWith("REMOVE_"))
        {
            // Remove tags test parts 1 and 2 through independent ifs. Only the Relic Preset form
            // reads further parts.
            string[] strings = tag.Split('_');

            // -> squad remove
            if (strings[1].Equals("Squad", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("REMOVE_Squad_Random", language);
                }

                if (strings[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("REMOVE_Squad_Choose", language);
                }
            }

            // -> card remove
            if (strings[1].Equals("Card", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("REMOVE_Card_Random", language);
                }

                if (strings[2].Equals("Choose", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("REMOVE_Card_Choose", language);
                }
            }

            // -> relic remove
            if (strings[1].Equals("Relic", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("REMOVE_Relic_Random", language);
                }

                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string presetTransaltion = TG_Localizer.GetEventTagTranslation("REMOVE_Relic_Preset_X", language);

                    // Only part 3 is taken as the relic ID, so the tag needs at least four parts
                    // or the read throws.
                    string relicID = strings[3];

                    // The player relic lookup decides between the named text and ERRORSTRING.
                    TG_SO_RelicData relicData = relicDatabase.GetRelicDataByID_Player(relicID);

                    string relicName = "";

                    if (relicData != null)
                    {
                        relicName = TG_Localizer.GetRelicName(relicData.RelicID, "");
                        presetTransaltion = presetTransaltion.Replace("[X]", relicName);
                    }
                    else
                    {
                        presetTransaltion = ERRORSTRING;
                    }

                    return presetTransaltion;
                }
            }
        }

        //============== world map ==============

        if (tag.StartsWith("WORLDMAP"))
        {
            // The prefix check has no underscore, but parts 1 and 2 are still read by index, so
            // the tag needs at least three parts.
            string[] strings = tag.Split('_');
            // -> move up
            if (strings[1].Equals("MoveUp", StringComparison.OrdinalIgnoreCase))
            {
                if (strings[2].Equals("Random", StringComparison.OrdinalIgnoreCase))
                {
                    return TG_Localizer.GetEventTagTranslation("WORLDMAP_MoveUp_Random", language);
                }
            }
        }

        // Reached for any tag that no branch handled, including unknown prefixes, so callers get
        // an empty description rather than an exception.
        return "";
    }

    //============================================================================================

    public TG_SO_CardData GetCommandCardResult(string tag, int randomSeed)
    {
        // Resolves the card behind a GET or GETFORCED tag, using the same part layout as
        // GetCommandTagDesc. Only the RandomShown and Preset modes of Squad, Spell and Utility
        // produce a card. Other tags, including every relic tag, return null. GetChoiceContent
        // calls this for each command and keeps the first non-null card.
        if (tag.StartsWith("GET_") || tag.StartsWith("GETFORCED_"))
        {
            string[] strings = tag.Split('_');

            // -> obtain squad
            if (strings[1].Equals("Squad", StringComparison.OrdinalIgnoreCase))
            {

                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            // The tier comes from part 4, and the seed is passed on unchanged. A
                            // Tier with no number after it throws IndexOutOfRangeException.
                            int tier = Convert.ToInt32(strings[4]);
                            return rewardResultManager.GetRandomSquadByCardTier(randomSeed, tier);
                        }
                    }
                    else
                    {
                        // Untiered RandomShown passes tier 0 to the reward manager.
                        return rewardResultManager.GetRandomSquadByCardTier(randomSeed, 0);
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string cardID = "";

                    // Rebuilds an underscore-containing card ID from parts 3 onward.
                    // GET_Squad_Preset_Fire_Mage asks for Fire_Mage.
                    for (int i = 3; i < strings.Length; i++)
                    {
                        cardID += strings[i];

                        if (i != strings.Length - 1)
                        {
                            cardID += "_";
                        }
                    }
                    return rewardResultManager.GetSquadByID(cardID);
                }
            }

            // -> obtain spell
            else if (strings[1].Equals("Spell", StringComparison.OrdinalIgnoreCase))
            {
                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            // Spell tiers follow the squad rules: part 4 is parsed, and the
                            // untiered form passes 0.
                            int tier = Convert.ToInt32(strings[4]);
                            return rewardResultManager.GetRandomSpellByCardTier(randomSeed, tier);
                        }
                    }
                    else
                    {
                        return rewardResultManager.GetRandomSpellByCardTier(randomSeed, 0);
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string cardID = "";

                    for (int i = 3; i < strings.Length; i++)
                    {
                        cardID += strings[i];

                        if (i != strings.Length - 1)
                        {
                            cardID += "_";
                        }
                    }
                    return rewardResultManager.GetSpellByID(cardID);
                }
            }

            // -> obtain utility
            else if (strings[1].Equals("Utility", StringComparison.OrdinalIgnoreCase))
            {
                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            // Utility tiers follow the same rules and go to the utility resolver
                            // with the unchanged seed.
                            int tier = Convert.ToInt32(strings[4]);
                            return rewardResultManager.GetRandomUtilityByCardTier(randomSeed, tier);
                        }
                    }
                    else
                    {
                        return rewardResultManager.GetRandomUtilityByCardTier(randomSeed, 0);
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string cardID = "";

                    for (int i = 3; i < strings.Length; i++)
                    {
                        cardID += strings[i];

                        if (i != strings.Length - 1)
                        {
                            cardID += "_";
                        }
                    }
                    // The preset utility card comes from the reward manager by the rebuilt ID.
                    return rewardResultManager.GetUtilityByID(cardID);
                }
            }
           
        }
        return null;
    }


    //============================================================================================

    public TG_SO_RelicData GetCommandRelicResult(string tag, int randomSeed)
    {
        // Resolves the relic behind a GET or GETFORCED Relic tag. Other tags, and relic modes
        // other than RandomShown and Preset, return null.
        if (tag.StartsWith("GET_") || tag.StartsWith("GETFORCED_"))
        {
            string[] strings = tag.Split('_');

            // -> relic
            if (strings[1].Equals("Relic", StringComparison.OrdinalIgnoreCase))
            {
                // -> random shown
                if (strings[2].Equals("RandomShown", StringComparison.OrdinalIgnoreCase))
                {
                    // Collects the RelicData of every active player relic and passes it to the
                    // draftable-pool lookup along with the seed and tier.
                    List<TG_SO_RelicData> existingRelic = new List<TG_SO_RelicData>();
                    foreach (var relic in m_PlayerRelicPersistents.ActiveRelics)
                    {
                        existingRelic.Add(relic.RelicData);
                    }
                    if (strings.Length > 3)
                    {
                        if (strings[3].StartsWith("Tier"))
                        {
                            int tier = Convert.ToInt32(strings[4]);
                            // Part 4 is read without a length check, so a bare Tier throws here.
                            return relicDatabase.GetRandomRelicFromDraftablePool(randomSeed, tier, existingRelic);
                        }
                    }
                    else
                    {
                        return relicDatabase.GetRandomRelicFromDraftablePool(randomSeed, 0, existingRelic);
                    }
                }

                // -> preset
                if (strings[2].Equals("Preset", StringComparison.OrdinalIgnoreCase))
                {
                    string relicName = "";

                    for (int i = 3; i < strings.Length; i++)
                    {
                        relicName += strings[i];

                        if (i != strings.Length - 1)
                        {
                            relicName += "_";
                        }
                    }
                    // An already owned preset relic is replaced with the database's filler relic.
                    // In editor mode CheckIfOwnRelic is false, so the preset relic itself is
                    // returned.
                    if (!CheckIfOwnRelic(relicName))
                    {
                        return rewardResultManager.GetRelicByID(relicName);
                    }
                    else
                    {
                        return relicDatabase.GetFillerRelicData();
                    }

                }
            }
        }
        return null;
    }

    //============================================================================================

    public string GetRequirementTagDesc(string tag, string language)
    {
        // Describes HAVE_ requirement tags; parts are matched case-sensitively, unlike the command
        // tags. Numbers from part 3 are inserted as written without parsing, so this method throws
        // no FormatException. An unknown mode under a known kind gives ERRORSTRING, while an
        // unknown kind or a tag without the prefix gives the empty string.
        if (tag.StartsWith("HAVE_"))
        {
            string[] strings = tag.Split('_');

            // True whenever the HAVE_ prefix check passed, because the first split part is then
            // exactly HAVE.
            if (strings[0].Equals("HAVE"))
            {
                // -> souls
                if (strings[1].Equals("Souls"))
                {
                    // -> morethan
                    if (strings[2].Equals("More"))
                    {
                        if (strings.Length > 3)
                        {
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_Souls_More_X", language);

                            // The number text goes into [X] unchanged. HAVE_Souls_More_100 yields
                            // the template with 100 in place of [X].
                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }

                    // -> lessthan
                    else if (strings[2].Equals("Less"))
                    {
                        if (strings.Length > 3)
                        {
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_Souls_Less_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }
                    return ERRORSTRING;
                }
                
                // -> squad
                else if (strings[1].Equals("SquadLevel"))
                {
                    // -> morethan
                    if (strings[2].Equals("More"))
                    {
                        if (strings.Length > 3)
                        {
                            // Only the More mode exists for squad level. Any other mode returns
                            // ERRORSTRING.
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_SquadLevel_More_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }
                    return ERRORSTRING;
                }
                else if (strings[1].Equals("SquadMana"))
                {
                    // -> morethan
                    if (strings[2].Equals("More"))
                    {
                        if (strings.Length > 3)
                        {
                            // SquadMana has four modes: More, MoreOrEqual, Less and LessOrEqual.
                            // Each one has its own template and inserts part 3 as written.
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_SquadMana_More_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }
                    else if (strings[2].Equals("MoreOrEqual"))
                    {
                        if (strings.Length > 3)
                        {
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_SquadMana_MoreOrEqual_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }

                    // This starts a second if chain after More and MoreOrEqual. A tag that matched
                    // neither of those reaches it, and a tag matching none of the four modes
                    // returns ERRORSTRING.
                    if (strings[2].Equals("Less"))
                    {
                        if (strings.Length > 3)
                        {
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_SquadMana_Less_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }
                    else if (strings[2].Equals("LessOrEqual"))
                    {
                        if (strings.Length > 3)
                        {
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_SquadMana_LessOrEqual_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }
                    return ERRORSTRING;
                }

                // -> relic
                else if (strings[1].Equals("Relic"))
                {
                    if (strings[2].Equals("Preset"))
                    {
                        if (strings.Length > 3)
                        {
                            string relicID = "";

                            for (int i = 3; i < strings.Length; i++)
                            {
                                relicID += strings[i];

                                if (i != strings.Length - 1)
                                {
                                    relicID += "_";
                                }
                            }
                            // The relic ID is rejoined from all parts after Preset. An ID the
                            // player relic database does not know gives ERRORSTRING.
                            TG_SO_RelicData relicData = relicDatabase.GetRelicDataByID_Player(relicID);

                            if (relicData != null)
                            {
                                string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_Relic_Preset_X", language);

                                string relicName = TG_Localizer.GetRelicName(relicData.RelicID, "");

                                return tempDisplayStr.Replace("[X]", relicName);
                            }
                            return ERRORSTRING;
                        }
                        return ERRORSTRING;
                    }
                    return ERRORSTRING;
                }

                else if (strings[1].Equals("DamageSpell"))
                {
                    // -> morethan
                    if (strings[2].Equals("More"))
                    {
                        if (strings.Length > 3)
                        {
                            // Only the More mode exists for damage spells. Any other mode returns
                            // ERRORSTRING.
                            string tempDisplayStr = TG_Localizer.GetEventTagTranslation("HAVE_DamageSpell_More_X", language);

                            string getNumberString = strings[3];

                            return tempDisplayStr.Replace("[X]", getNumberString);
                        }
                        return ERRORSTRING;
                    }
                    return ERRORSTRING;
                }
            }
        }
        
        return "";
    }

    //============================================================================================

    public bool CheckRequirementTag(List<string> requirementTags)
    {
        // Editor mode passes every requirement without reading save data.
        if (_isEditor)
        {
            return true;
        }
        // Every tag is checked, and any failure clears pass permanently. There is no early exit,
        // so all tags are parsed even after one fails. An empty list passes, and tags with unknown
        // parts are ignored. Convert.ToInt32 throws FormatException on a non-integer number part.
        bool pass;
        pass = true;

        foreach (var tag in requirementTags)
        {
            if (tag.StartsWith("HAVE_"))
            {
                string[] strings = tag.Split('_');

                if (strings[0].Equals("HAVE"))
                {
                    // -> souls
                    if (strings[1].Equals("Souls"))
                    {
                        // -> morethan
                        if (strings[2].Equals("More"))
                        {
                            if (strings.Length > 3)
                            {
                                // Passes when souls are at least the number, so 100 souls meets
                                // HAVE_Souls_More_100.
                                int requireInt = Convert.ToInt32(strings[3]);

                                if (GetSouls() < requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }

                        // -> lessthan
                        else if (strings[2].Equals("Less"))
                        {
                            if (strings.Length > 3)
                            {
                                // Passes only when souls are below the number, so 100 souls fails
                                // HAVE_Souls_Less_100.
                                int requireInt = Convert.ToInt32(strings[3]);

                                if (GetSouls() >= requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }
                    }

                    // -> squadLevel
                    else if (strings[1].Equals("SquadLevel"))
                    {
                        // -> morethan
                        if (strings[2].Equals("More"))
                        {
                            if (strings.Length > 3)
                            {
                                // Passes when the highest squad level is at least the number.
                                int requireInt = Convert.ToInt32(strings[3]);

                                if (GetSquadHighestLevel() < requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }
                    }
                    else if (strings[1].Equals("SquadMana"))
                    {
                        // -> morethan
                        if (strings[2].Equals("More"))
                        {
                            if (strings.Length > 3)
                            {
                                // This check is strict: the highest mana must exceed the number. A
                                // highest mana of 5 fails HAVE_SquadMana_More_5 but meets
                                // HAVE_SquadMana_MoreOrEqual_5.
                                int requireInt = Convert.ToInt32(strings[3]);

                                if (GetSquadHighestMana() <= requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }
                        else if (strings[2].Equals("MoreOrEqual"))
                        {
                            if (strings.Length > 3)
                            {
                                int requireInt = Convert.ToInt32(strings[3]);

                                // Passes when the highest mana is at least the number.
                                if (GetSquadHighestMana() < requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }

                        // -> lessthan
                        if (strings[2].Equals("Less"))
                        {
                            if (strings.Length > 3)
                            {
                                int requireInt = Convert.ToInt32(strings[3]);

                                // Passes only when the lowest mana is below the number. A lowest
                                // mana of 10 fails HAVE_SquadMana_Less_10.
                                if (GetSquadLowestMana() >= requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }
                        else if (strings[2].Equals("LessOrEqual"))
                        {
                            if (strings.Length > 3)
                            {
                                int requireInt = Convert.ToInt32(strings[3]);

                                // Passes when the lowest mana is at most the number. A lowest mana
                                // of 10 meets HAVE_SquadMana_LessOrEqual_10.
                                if (GetSquadLowestMana() > requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }
                    }
                    else if (strings[1].Equals("Relic"))
                    {
                        if (strings[2].Equals("Preset"))
                        {
                            if (strings.Length > 3)
                            {
                                // The ID is rejoined from all parts after Preset and then checked
                                // against the relics the player owns.
                                string relicID = "";

                                for (int i = 3; i < strings.Length; i++)
                                {
                                    relicID += strings[i];

                                    if (i != strings.Length - 1)
                                    {
                                        relicID += "_";
                                    }
                                }
                                if (!CheckIfOwnRelic(relicID))
                                {
                                    pass = false;
                                }
                            }
                        }
                    }
                    else if (strings[1].Equals("DamageSpell"))
                    {
                        // -> morethan
                        if (strings[2].Equals("More"))
                        {
                            if (strings.Length > 3)
                            {
                                int requireInt = Convert.ToInt32(strings[3]);

                                // This check is strict: the damage spell count must exceed the
                                // number, so 3 spells fail HAVE_DamageSpell_More_3.
                                if (GetDamageSpellCount() <= requireInt)
                                {
                                    pass = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        return pass;
    }

    //============================================================================================
    public class ChoiceContent
        {
        /// <summary>
        /// First non-null card found among the choice's commands, or null. GetChoiceContent fills
        /// it.
        /// </summary>
        public TG_SO_CardData cardData;
        /// <summary>
        /// First non-null relic found among the choice's commands, or null.
        /// </summary>
        public TG_SO_RelicData relicData;
        /// <summary>
        /// The choice text with [COMMAND] and [REQUIRE] replaced. It stays empty when
        /// GetChoiceContent receives an empty text.
        /// </summary>
        public string choiceTextString = "";
        }

    //============================================================================================

    #region calculate command chances
    public class TempCommandChance
    {
        /// <summary>
        /// A command tag, or the marker battle or shop added for target events that have a battle
        /// or a shop.
        /// </summary>
        public string _commandTag;
        /// <summary>
        /// Sum of the outcome chances of every target event that issues this command.
        /// </summary>
        public int _number;
    }
    /// <summary>
    /// Merges by exact tag: a matching entry has the chance added, otherwise a new entry is
    /// appended, so each tag appears once. Outcomes of chance 30 and 20 that both issue
    /// GET_Souls_Flat_10 leave one entry of 50. A tag listed twice in one event is added twice.
    /// </summary>
    private void AddCommandChanceToList(string command, int commandChance, List<TempCommandChance> tempCommandChanceList)
    {
        bool exist = false;
        foreach (TempCommandChance tempCommand in tempCommandChanceList)
        {
            if (tempCommand._commandTag == command)
            {
                tempCommand._number += commandChance;
                exist = true;
            }
        }
        if (!exist)
        {
            TempCommandChance temp = new TempCommandChance();
            temp._commandTag = command;
            temp._number = commandChance;

            tempCommandChanceList.Add(temp);
        }
    }

    /// <summary>
    /// Pairs each outcome's target event with its chance weight for the summing pass.
    /// </summary>
    public class TempTargetEvent
    {
        public TG_Event Target_Event;
        public int chances;
    }

    /// <summary>
    /// Builds the display text for one event choice. Each outcome's target event is fetched and its
    /// commands are weighted by the outcome chance. The merged commands print in order of first
    /// appearance as shares of the total chance. Requirement tags become a red bracketed list. The
    /// same seed goes to every command, so each random-shown description and the returned card or
    /// relic come from it.
    /// </summary>
    public ChoiceContent GetChoiceContent(string choiceTextString, TG_Event.EventChoice eventChoice, int randomSeed, int offset, string language)
    {
        ChoiceContent content = new ChoiceContent();

        // An empty or null text returns empty content without reading the event choice, so
        // cardData and relicData stay null.
        if(string.IsNullOrEmpty(choiceTextString))
        {
            return content;
        }

        List<TempCommandChance> tempCommandChanceList = new List<TempCommandChance>();
        List<TempTargetEvent> tempTargetEvents = new List<TempTargetEvent>();
        foreach(var outcomeTargetEvent in eventChoice.GetAllOutcomeTargetEventList())
        {
            TempTargetEvent temp = new TempTargetEvent();
            // Target events are looked up by ID from the whole event pool. Each outcome
            // contributes its chance to every command of its event.
            temp.Target_Event = eventDatabase.GetEventWithIDFromPool_All(outcomeTargetEvent.targetEventId);
            temp.chances = outcomeTargetEvent.chance;
            tempTargetEvents.Add(temp);
        }

        int totalChances = 0;
        foreach (var choiceTargetEvent in tempTargetEvents)
        {
            // add all the command back in
            foreach (string command in choiceTargetEvent.Target_Event.eventCommands)
            {
                AddCommandChanceToList(command, choiceTargetEvent.chances, tempCommandChanceList);
            }

            // An event with a battle counts only as battle even if it also has a shop, because the
            // shop marker is added only in the else branch.
            if(choiceTargetEvent.Target_Event.battle != null)
            {
                AddCommandChanceToList("battle", choiceTargetEvent.chances, tempCommandChanceList);
            }
            else if(choiceTargetEvent.Target_Event.shop != null)
            {
                AddCommandChanceToList("shop", choiceTargetEvent.chances, tempCommandChanceList);
            }

            // Each outcome's chance is added once, however many commands it has, so percentages
            // are shares of the outcome weight. With outcomes of 25 and 75 where only the second
            // grants souls, the souls command gets 75 / 100 = 75 percent.
            totalChances += choiceTargetEvent.chances;
        }

        // The outcome list opens an orange rich-text color that is closed once after all entries.
        // Battle and shop entries nest their own red or yellow color inside it.
        string outcomeString = "<color=orange>";
        TG_SO_CardData cardData = null;
        TG_SO_RelicData relicData = null;
        foreach (var tempCommand in tempCommandChanceList)
        {
            string str = "";
            int percent = 0;
            if (tempCommand._commandTag == "battle")
            {
                str += "<color=red>";
                str += TG_Localizer.GetEventTagTranslation("Battle", language);
                str += "</color>";
                // Rounded to the nearest whole percent. A battle in outcomes weighted 1 and 2 of a
                // total of 3 gives 1 / 3 * 100 = 33.3, shown as 33.
                percent = Mathf.RoundToInt((tempCommand._number / (float)totalChances) * 100);
            }
            else if (tempCommand._commandTag == "shop")
            {
                str += "<color=yellow>";
                str += TG_Localizer.GetEventTagTranslation("Shop", language);
                str += "</color>";
                percent = Mathf.RoundToInt((tempCommand._number / (float)totalChances) * 100);
            } 
            else
            {
                // Descriptions are requested with showRandomResult set to true, so random-shown
                // rewards are named from randomSeed.
                str = GetCommandTagDesc(tempCommand._commandTag, language, true, randomSeed);
                percent = Mathf.RoundToInt((tempCommand._number / (float)totalChances) * 100);
                // Only the first command that yields a card, and the first that yields a relic,
                // are kept for the returned content. Later results are ignored.
                if(cardData == null)
                {
                    cardData = GetCommandCardResult(tempCommand._commandTag, randomSeed);
                }
                if(relicData == null)
                {
                    relicData = GetCommandRelicResult(tempCommand._commandTag, randomSeed);
                }
            }

            // scriptableObjectsLabelWidth is 100 here, so an outcome present in every outcome
            // event prints as [text], while one at 30 percent prints as [30%: text].
            if (percent < scriptableObjectsLabelWidth)
            {
                outcomeString += "[" + percent + "%: " + str + "]";
            }
            else
            {
                outcomeString += "[" + str + "]";
            }
            
        }
        outcomeString += "</color>";

        // Each requirement is followed by a period and a space, and trimming one character drops
        // the final space. Two tags therefore give [A. B.], and no tags give an empty [] inside
        // the red color.
        string requirementString = "<color=red>[";
        foreach (var requirementTag in eventChoice.requirementTags)
        {
            requirementString += GetRequirementTagDesc(requirementTag, language);
            requirementString += ". ";
        }

        if(eventChoice.requirementTags.Count > 0)
        {
            requirementString = requirementString.Remove(requirementString.Length - 1);
        }

        requirementString += "]</color>";

        // Placeholders are replaced in the given text. If the text lacks [COMMAND] or [REQUIRE],
        // that built string is simply not shown.
        choiceTextString = choiceTextString.Replace("[COMMAND]", outcomeString);
        choiceTextString = choiceTextString.Replace("[REQUIRE]", requirementString);

        content.choiceTextString = choiceTextString;
        content.cardData = cardData;
        content.relicData = relicData;

        return content;
    }
    #endregion

    //================================================
    public int CountObtainedSouls(int souls)
    {
        // If either modifier asset has CanGainSoul false, the result is 0. Otherwise the two
        // increase values and the two multiply values are each summed, and the amount becomes
        // (souls + increase) * (1 + multiply). It is clamped to -10000..10000 and then truncated.
        // For example, 50 souls with increases 4 and 6 and multiplies 0.25 and 0.25 give (50 + 10)
        // * 1.5 = 90.
        int finalSouls = souls;

        if (!m_PlayerGlobalStatsMod.CanGainSoul || !m_EnemyGlobalStatsMod.CanGainSoul)
        {
            finalSouls = 0;
        }
        else
        {
            float increaseSoulAddIncreaseMod = m_PlayerGlobalStatsMod.SoulGainIncreaseMod + m_EnemyGlobalStatsMod.SoulGainIncreaseMod;
            float increaseSoulAddMultiplyMod = m_PlayerGlobalStatsMod.SoulGainMultiplyMod + m_EnemyGlobalStatsMod.SoulGainMultiplyMod;
            finalSouls = (int)Mathf.Clamp(finalSouls + increaseSoulAddIncreaseMod + (finalSouls + increaseSoulAddIncreaseMod) * increaseSoulAddMultiplyMod, -10000, 10000);
        }
        return finalSouls;
    }

    //================================================
    public string GetColoredSoulsString(int baseSouls, int newSouls)
    {
        string str = "";
        // Equal values print plainly. A higher modified value is wrapped in m_BetterColor and a
        // lower one in m_WorstColor, each written as a #RRGGBB color tag around the number. For
        // example, base 50 and new 90 give the better color's hex around 90.
        if (baseSouls == newSouls)
        {
            str = "" + newSouls;
        }
        else if (newSouls > baseSouls)
        {
            str = "<color=#" + ColorUtility.ToHtmlStringRGB(m_BetterColor) + ">" + newSouls + "</color>";
        }
        else if (newSouls < baseSouls)
        {
            str = "<color=#" + ColorUtility.ToHtmlStringRGB(m_WorstColor) + ">" + newSouls + "</color>";
        }
        return str;
    }

    //================================================
}
