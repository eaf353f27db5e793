/*
 * Drives one squad slot on the world map. It shows the slot's icon and level, and reports pointer
 * enter and exit to the callbacks given in Init. Start adds the pointer entries to the
 * EventTrigger at runtime, and the highlight overlay is toggled by the owning panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TG_WorldMapUnitButtonUI : MonoBehaviour
{
    /// <summary>
    /// Receives this slot's index and squad; it is only invoked while a squad is assigned.
    /// </summary>
    [HideInInspector] public Action<int, TG_SO_SquadData> _mouseEnterAction;
    [HideInInspector] public Action _mouseExitAction;

    public Image unitImage;
    public Text levelText;
    public Image expFillBar;
    public Text expText;

    public Image highlightImage;
    
    [SerializeField] private TG_SO_SquadData assignedSquadData;
    [SerializeField] private TG_SquadSaveData assignedSaveData;

    [SerializeField] private EventTrigger eventTrigger;

    /// <summary>
    /// Position of this slot in the owner's list; the owner uses it to locate the button when
    /// placing the detail panel.
    /// </summary>
    public int _index;
    
    /// <summary>
    /// Must run before the pointer can leave the slot, since OnExit calls the exit action without a
    /// null check.
    /// </summary>
    public void Init(int index, Action<int, TG_SO_SquadData> mouseEnterAction, Action mouseExitAction)
    {
        _index = index;
        _mouseEnterAction = mouseEnterAction;
        _mouseExitAction = mouseExitAction;
    }

    private void Start()
    {
        // Entries are added in code rather than the inspector, each forwarding the pointer event
        // to OnEnter or OnExit.
        EventTrigger.Entry myEventTrigger = new();
        myEventTrigger.eventID = EventTriggerType.PointerEnter;
        myEventTrigger.callback.AddListener(eventData => { OnEnter(); });
        eventTrigger.triggers.Add(myEventTrigger);

        EventTrigger.Entry myEventTrigger2 = new();
        myEventTrigger2.eventID = EventTriggerType.PointerExit;
        myEventTrigger2.callback.AddListener(eventData => { OnExit(); });
        eventTrigger.triggers.Add(myEventTrigger2);

        DehighlightButton();
    }

    public void AssignData(TG_SO_SquadData squadData, TG_SquadSaveData squadSaveData)
    {
        assignedSquadData = squadData;
        assignedSaveData = squadSaveData;
    }

    /// <summary>
    /// Requires an assigned squad; it reads the icon and level from assignedSquadData.
    /// </summary>
    public void UpdateButtons()
    {
        unitImage.enabled = true;
        unitImage.sprite = assignedSquadData.CardIcon;
        levelText.text = "Lv. " + assignedSquadData.CardLevel.ToString();
    }
    
    /// <summary>
    /// Returns the slot to its empty look. OnEnter then does nothing, and
    /// GetAssignedSquadDataArchetype returns null.
    /// </summary>
    public void ClearData()
    {
        assignedSquadData = null;
        assignedSaveData = null;
        unitImage.sprite = null;
        unitImage.enabled = false;
        expText.text = "";
        expFillBar.fillAmount = 0;
        levelText.text = "EMPTY";
    }

    public void OnEnter()
    {
        if (assignedSquadData != null)
        {
        _mouseEnterAction(_index, assignedSquadData);
        }
    }

    /// <summary>
    /// Fires even for empty slots, so the owner can always hide its detail panel.
    /// </summary>
    public void OnExit()
    {
        _mouseExitAction();
    }

    public TG_SO_UnitArchetype GetAssignedSquadDataArchetype()
    {
        if (assignedSquadData == null)
        {
            return null;
        }
        else
        {
            return assignedSquadData.Archetype;
        }
    }

    public void HighlightButton()
    {
        highlightImage.gameObject.SetActive(true);
    }

    public void DehighlightButton()
    {
        highlightImage.gameObject.SetActive(false);
    }
}
