/*
 * Builds and drives two three-level tag pickers, one for commands and one for requirements, from
 * underscore-separated tag strings such as "Type_Target_Option_X_Y". Init fills the type, target
 * and option groups from each list. Clicking a toggle narrows the next group to the segments that
 * can follow the chosen path. ApplyCommand and ApplyRequirements split a saved tag string and
 * select the matching toggles. They then fill the option's input value or its search bar, where
 * the search bar shows a card or relic name found in one of the four databases. Every click or
 * edit reports through the shared _OnEventTagChanged callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_EventEditor_EventTagEditor_ToggleManager : MonoBehaviour
{
    [SerializeField]
    private TG_SO_SquadDatabase squadDatabase;

    [SerializeField]
    private TG_SO_SpellDatabase spellDatabase;

    [SerializeField]
    private TG_SO_UtilityCardDatabase utilityCardDatabase;

    [SerializeField]
    private TG_SO_RelicDatabase relicCardDatabase;

    [Header("Commands")]
    public GameObject commandTagsGroup;

    public TG_EventEditor_EventTagEditor_ToggleGroup commandTypeGroup;

    public TG_EventEditor_EventTagEditor_ToggleGroup commandTargetGroup;

    public TG_EventEditor_EventTagEditor_ToggleGroup commandOptionGroup;

    [Header("Requirements")]
    public GameObject requirementTagsGroup;

    public TG_EventEditor_EventTagEditor_ToggleGroup requirementTypeGroup;

    public TG_EventEditor_EventTagEditor_ToggleGroup requirementTargetGroup;

    public TG_EventEditor_EventTagEditor_ToggleGroup requirementOptionGroup;

    /// <summary>
    /// Set by Init before any toggle is built; the option-change delegate below calls it without a
    /// null check.
    /// </summary>
    public Action _OnEventTagChanged;

    public void Init(Action OnCommandChangedAction)
    {
        _OnEventTagChanged = OnCommandChangedAction;
        AssignEventTagList(TG_EventTagList.commandList, commandTypeGroup, commandTargetGroup, commandOptionGroup);
        AssignEventTagList(TG_EventTagList.requirementList, requirementTypeGroup, requirementTargetGroup, requirementOptionGroup);
    }

    public void AssignEventTagList(List<string> eventTagList, TG_EventEditor_EventTagEditor_ToggleGroup typeGroup, TG_EventEditor_EventTagEditor_ToggleGroup targetGroup, TG_EventEditor_EventTagEditor_ToggleGroup optionGroup)
    {
        // Each entry needs at least three parts, because parts 0 to 2 are indexed without a length
        // check.
        foreach (string item in eventTagList)
        {
            string[] tagParts = item.Split('_');
            // Declared before the call so the click delegate captures the variable and sees the
            // toggle the call returns once it later runs.
            TG_EventEditor_EventTagEditor_Toggle eventTypeToggle = null;
            eventTypeToggle = typeGroup.AddEventTagToggle(tagParts[0], false, false, false, delegate
            {
                OnEventTagToggleClicked(eventTypeToggle, typeGroup, eventTagList);
            });
            TG_EventEditor_EventTagEditor_Toggle eventTargetToggle = null;
            eventTargetToggle = targetGroup.AddEventTagToggle(tagParts[1], false, false, false, delegate
            {
                OnEventTagToggleClicked(eventTargetToggle, targetGroup, eventTagList);
            });
            bool use_translation_value = false;
            bool has_input_field = false;
            bool is_preset = false;
            // A fourth part "X" marks the option as a preset when the option is "Preset", and as a
            // translated value otherwise. For example, "A_B_Preset_X" sets is_preset, while
            // "A_B_C_X" sets use_translation_value.
            if (tagParts.Length > 3 && tagParts[3] == "X")
            {
                if (tagParts[2] == "Preset")
                {
                    is_preset = true;
                }
                else
                {
                    use_translation_value = true;
                }
            }
            // A fifth part "Y" gives the option an input field, for example "A_B_C_X_Y".
            if (tagParts.Length > 4 && tagParts[4] == "Y")
            {
                has_input_field = true;
            }
            TG_EventEditor_EventTagEditor_Toggle eventOptionToggle = null;
            eventOptionToggle = optionGroup.AddEventTagToggle(tagParts[2], use_translation_value, has_input_field, is_preset, delegate
            {
                OnEventTagToggleClicked(eventOptionToggle, optionGroup, eventTagList);
            }, delegate
            {
                _OnEventTagChanged();
            });
            // Search-bar options also report a finished edit through the shared callback, in
            // addition to the value-change delegate passed above.
            if (eventOptionToggle._showSearchBar)
            {
                eventOptionToggle.searchBar.AssignOnEndEditAction(_OnEventTagChanged);
            }
        }
    }

    public void ToggleCommandGroupVisibility(bool visible)
    {
        commandTagsGroup.gameObject.SetActive(visible);
    }

    public void ToggleRequirementGroupVisibility(bool visible)
    {
        requirementTagsGroup.gameObject.SetActive(visible);
    }

    /// <summary>
    /// The string must have at least three parts; with exactly three only the toggles are selected.
    /// </summary>
    public void ApplyCommand(string commandString)
    {
        string[] commandParts = commandString.Split('_');
        commandTypeGroup.SelectToggleByEventTag(commandParts[0]);
        commandTargetGroup.SelectToggleByEventTag(commandParts[1]);
        commandOptionGroup.SelectToggleByEventTag(commandParts[2]);
        if (commandParts.Length <= 3)
        {
            return;
        }
        TG_EventEditor_EventTagEditor_Toggle activeToggle = commandOptionGroup.GetActiveToggle();
        // Plain options take part 3 as the value and the optional part 4 as its translation, and
        // ignore any later parts.
        if (!activeToggle._showSearchBar)
        {
            string value = commandParts[3];
            string translationValue = "";
            if (commandParts.Length > 4)
            {
                translationValue = commandParts[4];
            }
            activeToggle.SetInputValue(value, translationValue);
            return;
        }
        string cardName = "";
        string cardId = "";
        // The card id is everything from part 3 on, re-joined with underscores, so ids that
        // contain underscores survive. For example, "A_B_C_ab_cd" gives cardId "ab_cd".
        for (int i = 3; i < commandParts.Length; i++)
        {
            cardId += commandParts[i];
            if (i != commandParts.Length - 1)
            {
                cardId += "_";
            }
        }
        // All parts are scanned, including the type, target and option parts. The first part equal
        // to Squad, Spell, Utility or Relic picks the database. If none matches, the search bar is
        // set to an empty name.
        for (int j = 0; j < commandParts.Length; j++)
        {
            if (commandParts[j] == "Squad")
            {
                cardName = squadDatabase.GetCardDataById(cardId).CardName;
                break;
            }
            if (commandParts[j] == "Spell")
            {
                cardName = spellDatabase.GetCardDataById(cardId).CardName;
                break;
            }
            if (commandParts[j] == "Utility")
            {
                cardName = utilityCardDatabase.GetCardDataById(cardId).CardName;
                break;
            }
            if (commandParts[j] == "Relic")
            {
                cardName = relicCardDatabase.GetRelicDataByID_Player(cardId).RelicName;
                break;
            }
        }
        Debug.Log(cardName);
        activeToggle.SetSearchBarValue(cardName);
    }

    /// <summary>
    /// Follows the same steps as ApplyCommand on the requirement groups.
    /// </summary>
    public void ApplyRequirements(string requirementString)
    {
        string[] requirementParts = requirementString.Split('_');
        requirementTypeGroup.SelectToggleByEventTag(requirementParts[0]);
        requirementTargetGroup.SelectToggleByEventTag(requirementParts[1]);
        requirementOptionGroup.SelectToggleByEventTag(requirementParts[2]);
        if (requirementParts.Length <= 3)
        {
            return;
        }
        string value = requirementParts[3];
        string translationValue = "";
        if (requirementParts.Length > 4)
        {
            translationValue = requirementParts[4];
        }
        TG_EventEditor_EventTagEditor_Toggle activeToggle = requirementOptionGroup.GetActiveToggle();
        if (!activeToggle._showSearchBar)
        {
            activeToggle.SetInputValue(value, translationValue);
            return;
        }
        // Rebuilds the card id from part 3 onward, matching the concatenation loop in
        // ApplyCommand.
        value = string.Join("_", requirementParts, 3, requirementParts.Length - 3);
        string cardName = "";
        for (int i = 0; i < requirementParts.Length; i++)
        {
            if (requirementParts[i] == "Squad")
            {
                cardName = squadDatabase.GetCardDataById(value).CardName;
                break;
            }
            if (requirementParts[i] == "Spell")
            {
                cardName = spellDatabase.GetCardDataById(value).CardName;
                break;
            }
            if (requirementParts[i] == "Utility")
            {
                cardName = utilityCardDatabase.GetCardDataById(value).CardName;
                break;
            }
            if (requirementParts[i] == "Relic")
            {
                cardName = relicCardDatabase.GetRelicDataByID_Player(value).RelicName;
                break;
            }
        }
        activeToggle.SetSearchBarValue(cardName);
    }

    /// <summary>
    /// Returns every string that begins with the prefix, optionally with the prefix removed, and
    /// keeps duplicates. For example, prefix "A_" on "A_B_C" gives "B_C" when cutting and "A_B_C"
    /// otherwise.
    /// </summary>
    public List<string> GetEventTagByStringStartsWith(string startWith, bool cutStartWithString, List<string> eventTagStringList)
    {
        List<string> list = new List<string>();
        foreach (string eventTagString in eventTagStringList)
        {
            if (eventTagString.StartsWith(startWith))
            {
                string item = eventTagString;
                if (cutStartWithString)
                {
                    item = item.Remove(0, startWith.Length);
                }
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the distinct next segment after the prefix, in list order. Empty entries are
    /// dropped, so the leading underscore left after the prefix is skipped. For example, prefix "A"
    /// on "A_B_C", "A_D_E" and "A_B_F" gives "B" and then "D".
    /// </summary>
    public List<string> GetNextEventTagsByStringStartWith(string startWith, List<string> eventTagStringList)
    {
        List<string> list = new List<string>();
        foreach (string eventTagString in eventTagStringList)
        {
            if (eventTagString.StartsWith(startWith))
            {
                string item = eventTagString.Remove(0, startWith.Length).Split(new char[1] { '_' }, StringSplitOptions.RemoveEmptyEntries)[0];
                if (!list.Contains(item))
                {
                    list.Add(item);
                }
            }
        }
        return list;
    }

    public void OnEventTagToggleClicked(TG_EventEditor_EventTagEditor_Toggle eventTagToggle, TG_EventEditor_EventTagEditor_ToggleGroup eventTagToggleGroup, List<string> eventTagsList)
    {
        // Only groups with a following group need filtering; the callback below still fires for
        // every click.
        if (eventTagToggleGroup.nextToggleGroup != null)
        {
            string eventTagPath = eventTagToggle._eventTag;
            // The clicked tag is prefixed with the previous group's active tag. For example, with
            // type "A" active, clicking target "B" builds the path "A_B".
            if (eventTagToggleGroup.prevToggleGroup != null)
            {
                TG_EventEditor_EventTagEditor_ToggleGroup prevToggleGroup = eventTagToggleGroup.prevToggleGroup;
                while (prevToggleGroup != null)
                {
                    eventTagPath = eventTagToggleGroup.prevToggleGroup.GetActiveToggle()._eventTag + "_" + eventTagPath;
                    prevToggleGroup = prevToggleGroup.prevToggleGroup;
                }
            }
            List<string> nextEventTagsByStringStartWith = GetNextEventTagsByStringStartWith(eventTagPath, eventTagsList);
            // The next group is narrowed to the segments that follow the path, and its first entry
            // is then selected.
            eventTagToggleGroup.nextToggleGroup.ShowToggleByTags(nextEventTagsByStringStartWith, true);
            eventTagToggleGroup.nextToggleGroup.SelectFirstToggle();
        }
        if (_OnEventTagChanged != null)
        {
            _OnEventTagChanged();
        }
    }
}
