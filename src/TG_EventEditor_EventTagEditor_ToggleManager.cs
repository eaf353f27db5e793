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

    public Action _OnEventTagChanged;

    public void Init(Action OnCommandChangedAction)
    {
        _OnEventTagChanged = OnCommandChangedAction;
        AssignEventTagList(TG_EventTagList.commandList, commandTypeGroup, commandTargetGroup, commandOptionGroup);
        AssignEventTagList(TG_EventTagList.requirementList, requirementTypeGroup, requirementTargetGroup, requirementOptionGroup);
    }

    public void AssignEventTagList(List<string> eventTagList, TG_EventEditor_EventTagEditor_ToggleGroup typeGroup, TG_EventEditor_EventTagEditor_ToggleGroup targetGroup, TG_EventEditor_EventTagEditor_ToggleGroup optionGroup)
    {
        foreach (string item in eventTagList)
        {
            string[] array = item.Split('_');
            TG_EventEditor_EventTagEditor_Toggle eventTypeToggle = null;
            eventTypeToggle = typeGroup.AddEventTagToggle(array[0], false, false, false, delegate
            {
                OnEventTagToggleClicked(eventTypeToggle, typeGroup, eventTagList);
            });
            TG_EventEditor_EventTagEditor_Toggle eventTargetToggle = null;
            eventTargetToggle = targetGroup.AddEventTagToggle(array[1], false, false, false, delegate
            {
                OnEventTagToggleClicked(eventTargetToggle, targetGroup, eventTagList);
            });
            bool use_translation_value = false;
            bool has_input_field = false;
            bool is_preset = false;
            if (array.Length > 3 && array[3] == "X")
            {
                if (array[2] == "Preset")
                {
                    is_preset = true;
                }
                else
                {
                    use_translation_value = true;
                }
            }
            if (array.Length > 4 && array[4] == "Y")
            {
                has_input_field = true;
            }
            TG_EventEditor_EventTagEditor_Toggle eventOptionToggle = null;
            eventOptionToggle = optionGroup.AddEventTagToggle(array[2], use_translation_value, has_input_field, is_preset, delegate
            {
                OnEventTagToggleClicked(eventOptionToggle, optionGroup, eventTagList);
            }, delegate
            {
                _OnEventTagChanged();
            });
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

    public void ApplyCommand(string commandString)
    {
        string[] array = commandString.Split('_');
        commandTypeGroup.SelectToggleByEventTag(array[0]);
        commandTargetGroup.SelectToggleByEventTag(array[1]);
        commandOptionGroup.SelectToggleByEventTag(array[2]);
        if (array.Length <= 3)
        {
            return;
        }
        TG_EventEditor_EventTagEditor_Toggle activeToggle = commandOptionGroup.GetActiveToggle();
        if (!activeToggle._showSearchBar)
        {
            string value = array[3];
            string translationValue = "";
            if (array.Length > 4)
            {
                translationValue = array[4];
            }
            activeToggle.SetInputValue(value, translationValue);
            return;
        }
        string text = "";
        string text2 = "";
        for (int i = 3; i < array.Length; i++)
        {
            text2 += array[i];
            if (i != array.Length - 1)
            {
                text2 += "_";
            }
        }
        for (int j = 0; j < array.Length; j++)
        {
            if (array[j] == "Squad")
            {
                text = squadDatabase.GetCardDataById(text2).CardName;
                break;
            }
            if (array[j] == "Spell")
            {
                text = spellDatabase.GetCardDataById(text2).CardName;
                break;
            }
            if (array[j] == "Utility")
            {
                text = utilityCardDatabase.GetCardDataById(text2).CardName;
                break;
            }
            if (array[j] == "Relic")
            {
                text = relicCardDatabase.GetRelicDataByID_Player(text2).RelicName;
                break;
            }
        }
        Debug.Log(text);
        activeToggle.SetSearchBarValue(text);
    }

    public void ApplyRequirements(string requirementString)
    {
        string[] array = requirementString.Split('_');
        requirementTypeGroup.SelectToggleByEventTag(array[0]);
        requirementTargetGroup.SelectToggleByEventTag(array[1]);
        requirementOptionGroup.SelectToggleByEventTag(array[2]);
        if (array.Length <= 3)
        {
            return;
        }
        string value = array[3];
        string translationValue = "";
        if (array.Length > 4)
        {
            translationValue = array[4];
        }
        TG_EventEditor_EventTagEditor_Toggle activeToggle = requirementOptionGroup.GetActiveToggle();
        if (!activeToggle._showSearchBar)
        {
            activeToggle.SetInputValue(value, translationValue);
            return;
        }
        value = string.Join("_", array, 3, array.Length - 3);
        string text = "";
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i] == "Squad")
            {
                text = squadDatabase.GetCardDataById(value).CardName;
                break;
            }
            if (array[i] == "Spell")
            {
                text = spellDatabase.GetCardDataById(value).CardName;
                break;
            }
            if (array[i] == "Utility")
            {
                text = utilityCardDatabase.GetCardDataById(value).CardName;
                break;
            }
            if (array[i] == "Relic")
            {
                text = relicCardDatabase.GetRelicDataByID_Player(value).RelicName;
                break;
            }
        }
        activeToggle.SetSearchBarValue(text);
    }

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
        if (eventTagToggleGroup.nextToggleGroup != null)
        {
            string text = eventTagToggle._eventTag;
            if (eventTagToggleGroup.prevToggleGroup != null)
            {
                TG_EventEditor_EventTagEditor_ToggleGroup prevToggleGroup = eventTagToggleGroup.prevToggleGroup;
                while (prevToggleGroup != null)
                {
                    text = eventTagToggleGroup.prevToggleGroup.GetActiveToggle()._eventTag + "_" + text;
                    prevToggleGroup = prevToggleGroup.prevToggleGroup;
                }
            }
            List<string> nextEventTagsByStringStartWith = GetNextEventTagsByStringStartWith(text, eventTagsList);
            eventTagToggleGroup.nextToggleGroup.ShowToggleByTags(nextEventTagsByStringStartWith, true);
            eventTagToggleGroup.nextToggleGroup.SelectFirstToggle();
        }
        if (_OnEventTagChanged != null)
        {
            _OnEventTagChanged();
        }
    }
}
