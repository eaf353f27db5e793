/*
 * Static helpers that fetch localized text from the I2 Localization LocalizationManager. Most
 * getters build a term key by prefixing a category folder to an ID, such as "Spell Names/" plus
 * the ID. They look it up in the given language, or in the current language when the language
 * argument is the empty string, and turn a null result into an empty string. SwitchLanguage
 * changes the current language those defaults read, and GetAllAvailableLanguages lists names from
 * TG_Languages. TermListLocalization instead scans every term under a prefix and is the one
 * instance method.
 */
using System.Collections.Generic;
using I2.Loc;

// Ignore Spelling: Desc

    public class TG_Localizer
    {
        
        /// <summary>
        /// A new list is built on each call by copying _LangName from each entry of
        /// TG_Languages.availableLanguages in order, so callers may change it without affecting the
        /// source.
        /// </summary>
        public static List<string> GetAllAvailableLanguages()
        {
            List<string> tempList = new List<string>();
            foreach (var lang in TG_Languages.availableLanguages)
            {
                tempList.Add(lang._LangName);
            }

            return tempList;
        }

        public static string GetTranslation(string key, string language = "")
        {
            // Only the empty string selects the current language; a null language is passed on
            // unchanged. Unlike the category getters below, the key is used as given and the
            // result is returned as is, including null.
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            // Every lookup in this class passes the same positional arguments; only the key and
            // the language vary between getters.
            return LocalizationManager.GetTranslation(key, true, 0, true, false, null, language);
        }
        
        public static string GetEventTagTranslation(string key,string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // For example, key "k1" becomes "Event Tags/k1". The result is returned without the
            // null-to-empty conversion that the later getters apply.
            return LocalizationManager.GetTranslation("Event Tags/" + key, true, 0, true, false, null, language);

        }

        public static string GetGlobalDataRequirementTranslation(string key, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            // Looks under the "Requirement/" folder; as with event tags, a null translation comes
            // back as null.
            return LocalizationManager.GetTranslation("Requirement/" + key, true, 0, true, false, null, language);
        }
        
        public static List<string> GetTranslationForAllAvailableLanguages(string key)
        {
            List<string> tempList = new List<string>();

            return tempList;
        }
        
        public static void SwitchLanguage(string language)
        {
            // This only sets the current language that empty-language calls read; strings already
            // fetched through these helpers are not fetched again.
            LocalizationManager.CurrentLanguage = language;
        }

        #region UI Text
        
        public List<string> TermListLocalization(string termTag) //termTag : ex. TutorialTexts/ -> return list of translations under that tag
        {
            List<string> result = new List<string>();
            // All terms are scanned, so the cost grows with the whole term table. Matches are
            // translated in the current language, with no language override.
            List<string> termsList = LocalizationManager.GetTermsList();

            foreach (var term in termsList)
            {
                // StartsWith with no comparison argument is culture-sensitive. A tag without the
                // trailing slash, such as "TutorialTexts", also matches terms like
                // "TutorialTextsExtra/a".
                if (term.StartsWith(termTag))
                {
                    result.Add(LocalizationManager.GetTranslation(term));
                }
            }

            if (result.Count > 0)
            {
                return result;
            }

            // Returns null rather than an empty list when no term matches, so callers must check
            // for null before iterating.
            return null;
        }
        
        #region Squad
        
        public static string GetSquadName(string squadID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // For example, squad ID "s1" becomes "Squad Names/s1". The three squad getters after
            // this one differ only in the folder prefix.
            string localizedString = LocalizationManager.GetTranslation("Squad Names/" + squadID, true, 0, true, false, null, language);
            
            // A null lookup becomes an empty string, so callers can assign the result directly to
            // text. Every getter from here to the end of the class follows this pattern.
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetSquadFlavorText(string squadID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Squad Flavor Text/" + squadID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetSquadDescription(string squadID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Descriptions use their own "Squad Descriptions/" folder, so the same squad ID
            // resolves to a separate term from its name.
            string localizedString = LocalizationManager.GetTranslation("Squad Descriptions/" + squadID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetSquadCardEffectDesc(string squadID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // This uses the "Squad Card Effect/" folder, separate from "Squad Descriptions/", so a
            // squad's card effect text and its description are distinct terms.
            string localizedString = LocalizationManager.GetTranslation("Squad Card Effect/" + squadID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        #endregion

        #region Spell

        public static string GetSpellName(string spellID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Spell keys follow the same folder-plus-ID scheme: ID "sp1" looks up "Spell
            // Names/sp1".
            string localizedString = LocalizationManager.GetTranslation("Spell Names/" + spellID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetSpellDescription(string spellID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Descriptions sit in a parallel folder, so a spell needs both terms to show a name
            // and a description.
            string localizedString = LocalizationManager.GetTranslation("Spell Descriptions/" + spellID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        #endregion

        #region Utility
        
        public static string GetUtilityName(string utilityID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Utility text lives under its own "Utility Names/" and "Utility Descriptions/"
            // folders; only the prefix separates these getters from the spell getters.
            string localizedString = LocalizationManager.GetTranslation("Utility Names/" + utilityID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetUtilityDescription(string utilityID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Utility Descriptions/" + utilityID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        #endregion
        
        #region Relic
        
        public static string GetRelicName(string relicID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Relic ID "r1" becomes "Relic Names/r1"; GetRelicDescription below reads "Relic
            // Descriptions/r1".
            string localizedString = LocalizationManager.GetTranslation("Relic Names/" + relicID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetRelicDescription(string relicID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Relic Descriptions/" + relicID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }

        #endregion
        
        #region Ability

        public static string GetAbilityName(string abilityID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Ability ID "a1" becomes "Ability Names/a1"; the description getter swaps only the
            // folder name.
            string localizedString = LocalizationManager.GetTranslation("Ability Names/" + abilityID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetAbilityDescription(string abilityID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Ability Descriptions/" + abilityID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        #endregion
        
        #region Buff

        public static string GetBuffName(string buffID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Buff ID "b1" becomes "Buff Names/b1", and its description is read from "Buff
            // Descriptions/b1".
            string localizedString = LocalizationManager.GetTranslation("Buff Names/" + buffID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetBuffDescription(string buffID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Buff Descriptions/" + buffID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        #endregion

        #region Card Effect

        public static string GetCardEffectTooltipName(string cardEffectID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Tooltip terms use their own folders, "Card Effect Tooltip Names/" and the
            // abbreviated "Card Effect Tooltip Desc/", so the prefixes must match the term source
            // exactly.
            string localizedString = LocalizationManager.GetTranslation("Card Effect Tooltip Names/" + cardEffectID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetCardEffectTooltipDesc(string cardEffectID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Card Effect Tooltip Desc/" + cardEffectID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        
        public static string GetRarityLocalization(int rarityTier, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            // The integer tier is appended to the key, so tier 3 looks up "Glossary/rarity_3". No
            // range check is made on the tier.
            string localizedString =
                LocalizationManager.GetTranslation("Glossary/rarity_" + rarityTier, true, 0, true, false, null, language);
            // Found text is wrapped in a magenta rich-text colour tag, so it shows magenta only
            // where rich text is enabled. A null lookup returns an empty string with no tag.
            if (localizedString != null) return "<color=magenta>" + localizedString + "</color>";

            return "";
        }
        #endregion

        #region Perk

        public static string GetPerkName(string perkID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Perk ID "p1" becomes "Perk Names/p1"; the description getter below reads "Perk
            // Descriptions/p1".
            string localizedString = LocalizationManager.GetTranslation("Perk Names/" + perkID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        public static string GetPerkDescription(string perkID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Perk Descriptions/" + perkID, true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;
            
            return "";
        }
        #endregion

        #region Commander

        public static string GetCommanderName(string commanderID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            // Commander terms share one folder and are told apart by a suffix: ID "c1" becomes
            // "Commander Info/c1_name". The next three getters use "_alias", "_desc" and
            // "_ability".
            string localizedString = LocalizationManager.GetTranslation("Commander Info/" + commanderID + "_name", true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;

            return "";
        }

        public static string GetCommanderAlias(string commanderID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Commander Info/" + commanderID + "_alias", true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;

            return "";
        }

        public static string GetCommanderDesc(string commanderID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Commander Info/" + commanderID + "_desc", true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;

            return "";
        }

        public static string GetCommanderAbility(string commanderID, string language = "")
        {
            if (language == "")
                language = LocalizationManager.CurrentLanguage;
            
            string localizedString = LocalizationManager.GetTranslation("Commander Info/" + commanderID + "_ability", true, 0, true, false, null, language);
            
            if (localizedString != null) return localizedString;

            return "";
        }

        #endregion

        #endregion

    }
