/*
 * Holds the toggles for one segment of a tag and keeps them mutually exclusive through a shared
 * Unity ToggleGroup. AddEventTagToggle creates toggles on demand, one per tag string, and they are
 * then shown, hidden or selected by tag. GetActiveToggle is how the editor reads this segment's
 * current choice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//EVDEFEN: Holder of one series of toggle(one type of category)
public class TG_EventEditor_EventTagEditor_ToggleGroup : MonoBehaviour
{
    [SerializeField] private Transform toggleHolder;
    [SerializeField] private GameObject togglePrefab;
    [SerializeField] private ToggleGroup toggleGroup;

    [SerializeField] private List<TG_EventEditor_EventTagEditor_Toggle> toggleList = new List<TG_EventEditor_EventTagEditor_Toggle>();

    [SerializeField] public TG_EventEditor_EventTagEditor_ToggleGroup prevToggleGroup;
    [SerializeField] public TG_EventEditor_EventTagEditor_ToggleGroup nextToggleGroup;

    //EVDEFEN: Create and initialize a new toggle 
    public TG_EventEditor_EventTagEditor_Toggle AddEventTagToggle(string command, bool showXInput, bool showYInput, bool showSearchBar, System.Action OnToggleClick = null, System.Action OnInputValueChanged = null, List<string> searchBarList = null)
    {
        foreach (TG_EventEditor_EventTagEditor_Toggle toggle in toggleList)
            if (toggle._eventTag == command)
                return toggle;

        TG_EventEditor_EventTagEditor_Toggle newToggle = Instantiate(togglePrefab, toggleHolder).GetComponent<TG_EventEditor_EventTagEditor_Toggle>();
        newToggle.Init(command, showXInput, showYInput, showSearchBar, OnToggleClick, OnInputValueChanged);
        newToggle.toggle.group = toggleGroup;
        toggleList.Add(newToggle);


        return newToggle;
    }

    public void HideAllToggle()
    {
        foreach (TG_EventEditor_EventTagEditor_Toggle toggle in toggleList)
            toggle.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows toggles whose tag is in tags. Others are hidden only when hideAllOtherToggle is true;
    /// otherwise they keep their current visibility.
    /// </summary>
    public void ShowToggleByTags(List<string> tags, bool hideAllOtherToggle = true)
    {
        foreach (TG_EventEditor_EventTagEditor_Toggle toggle in toggleList)
        {
            if (tags.Contains(toggle._eventTag))
            {
                toggle.gameObject.SetActive(true);
            }
            else if (hideAllOtherToggle)
            {
                toggle.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Turns on the first toggle, in creation order, that is itself active (activeSelf, which
    /// ignores parents). It does nothing when every toggle is hidden.
    /// </summary>
    public void SelectFirstToggle()
    {
        foreach (TG_EventEditor_EventTagEditor_Toggle toggle in toggleList)
        {
            if (toggle.gameObject.activeSelf)
            {
                toggle.toggle.isOn = true;
                break;
            }
        }
    }

    public void SelectToggleByEventTag(string tag)
    {
        foreach (TG_EventEditor_EventTagEditor_Toggle toggle in toggleList)
        {
            if (toggle._eventTag == tag)
            {
                toggle.toggle.isOn = true;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the first toggle that is both on and active, or null, so a hidden toggle left
    /// switched on is not reported.
    /// </summary>
    public TG_EventEditor_EventTagEditor_Toggle GetActiveToggle()
    {
        foreach (TG_EventEditor_EventTagEditor_Toggle toggle in toggleList)
        {
            if (toggle.toggle.isOn && toggle.gameObject.activeSelf)
                return toggle;
        }

        return null;
    }
}
