/*
 * Drives the world-map panel that previews a battle: enemy squads, enemy relics grouped by ID with
 * counts, and objectives. Each Assign method reuses pooled UI items. It instantiates a prefab only
 * when the pool is shorter than the data and hides the leftovers, so later calls with shorter
 * lists destroy nothing. Show and Hide switch the controller input state between scouting and
 * dialogue. Escape goes through InvokeBack, which fires the back button, and so Hide, unless a
 * confirmation dialog is open. StartBattle runs the callback stored by AssignOnStartBattle and
 * then disables the start button.
 */
using InControl;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TG_WorldMapEnemyInfoUI : MonoBehaviour
{
    /// <summary>
    /// Pooled objective rows; entry i shows objectiveList[i]. The list only grows.
    /// </summary>
    private List<TG_ObjectiveListItem> m_ObjectiveUIList = new List<TG_ObjectiveListItem>();

    [Header("UI")]
    [SerializeField] private Button backButton;
    [SerializeField] private Button startBattleButton;
    [SerializeField] private GameObject m_NoRelicText;

    [Header("Transform Groups")]
    [SerializeField] private Transform m_EnemySquadGroup;
    [SerializeField] private Transform m_EnemyRelicGroup;
    [SerializeField] private Transform m_ObjectiveListGroup;


    [Header("Prefabs")]
    [SerializeField] private GameObject m_EnemySquadcardPrefab;
    [SerializeField] private GameObject m_EnemyRelicIconPrefab;
    [SerializeField] private GameObject m_ObjectiveListItemPrefab;

    private List<TG_SquadInventoryButton> m_EnemySquadCardList = new List<TG_SquadInventoryButton>();
    private List<TG_RelicIconScript> m_EnemyRelicIconList = new List<TG_RelicIconScript>();

    private System.Action _OnStartBattleButtonClicked;
    /// <summary>
    /// Rebuilt by each AssignEnemyRelic call and null until the first one, so AddToRelicGroupList
    /// depends on that call having run.
    /// </summary>
    private List<RelicGroup> m_EnemyRelicGroupList;

    private void Start()
    {
        backButton.onClick.AddListener(Hide);
        startBattleButton.onClick.AddListener(StartBattle);
    }

    public void Update()
    {
        InputControls();
    }

    /// <summary>
    /// When pressing Esc on Keyboard, go back
    /// </summary>
    public void InputControls()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Escape triggers back
        // once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            InvokeBack();
        }
    }

    /// <summary>
    /// Show the game object for this UI object
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.SCOUTING);

            // The start button is preselected only for joystick input, so mouse users get no
            // preselected button.
            if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
            {
                SelectStartBattle();
            }
        }
        
    }

    /// <summary>
    /// Hide the game object for this UI object
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();

        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance != null)
        {
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.ChangeStateController(TG_ControllerInputManager.State.DIALOGUE);

            MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.eventUI.ControllerCheck();
        }
    }

    public void StartBattle()
    {
        if (_OnStartBattleButtonClicked != null)
        {
            _OnStartBattleButtonClicked();
        }

        // Disabled after the callback so a second click cannot start the battle again; nothing in
        // this class turns it back on.
        startBattleButton.interactable = false;
    }

    public void AssignOnStartBattle(System.Action onStartBattleButtonClicked)
    {
        _OnStartBattleButtonClicked = onStartBattleButtonClicked;
    }

    public void AddToRelicGroupList( TG_SO_RelicData relicData)
    {
        // A linear search by RelicID; repeats raise the count, so [A, B, A] becomes A×2 and B×1 in
        // first-seen order.
        foreach (var relic in m_EnemyRelicGroupList)
        {
            if (relic.relicData.RelicID == relicData.RelicID)
            {
                relic.relicCount++;
                return;
            }
        }

        m_EnemyRelicGroupList.Add(new RelicGroup(relicData, 1));
    }

    /// <summary>
    /// Pairs a relic with how many times it appears in the enemy's relic list.
    /// </summary>
    public class RelicGroup
    {
        public TG_SO_RelicData relicData;
        public int relicCount;

        public RelicGroup(TG_SO_RelicData data, int count)
        {
            relicData = data;
            relicCount = count;
        }
    }

    /// <summary>
    /// Assign the enemies goup stats UI
    /// </summary>
    /// <param name="squadDataList"></param>
    public void AssignEnemySquad(List<TG_SO_SquadData> squadDataList)
    {
        var squadDataListCount = squadDataList.Count;

        int squadCardIndex = 0;
        
        // squadCardIndex always equals i. For example, with 5 pooled cards and 3 squads, cards 0–2
        // are reused and 3–4 are hidden.
        for (int i = 0; i < squadDataListCount; i++)
        {
            var squadData = squadDataList[i];

            var index = squadCardIndex;
            TG_SquadInventoryButton inventoryCardButton;
            if (m_EnemySquadCardList.Count <= index)
            {
                var gameObject = Instantiate(m_EnemySquadcardPrefab, m_EnemySquadGroup, false);

                inventoryCardButton = gameObject.GetComponent<TG_SquadInventoryButton>();
                m_EnemySquadCardList.Add(inventoryCardButton);
            }
            else
            {
                m_EnemySquadCardList[index].gameObject.SetActive(true);
                inventoryCardButton = m_EnemySquadCardList[index];
            }

            // Each call takes a free model viewer from the manager for every card it shows.
            var modelViewer = MyTools_GenericSingleton<TG_UnitModelViewerManager>.Instance.GetFreeModelViewer();

            inventoryCardButton.Init(squadData, null, modelViewer, true);
            inventoryCardButton.UpdateButtonWithAssignedData();
            inventoryCardButton.SetIndex(index);

            // squadData is local to this iteration, so each card's tooltip shows its own squad;
            // the two handler arguments are ignored.
            inventoryCardButton._mouseEnterAction = (a, b) => MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipSquad(squadData, true, false, true);
            inventoryCardButton._mouseExitAction = () => MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();

            squadCardIndex++;
        }

        // Deactivate the gap
        for (int i = squadCardIndex; i < m_EnemySquadCardList.Count; i++)
        {
            m_EnemySquadCardList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Assign the stats for relic groups UI
    /// </summary>
    /// <param name="relicDataList"></param>
    public void AssignEnemyRelic(List<TG_SO_RelicData> relicDataList)
    {
        int i = 0;

        m_EnemyRelicGroupList = new List<RelicGroup>();

        // Inialize group first
        for (i = 0; i < relicDataList.Count; i++)
        {
            AddToRelicGroupList(relicDataList[i]);
        }

        int count = m_EnemyRelicGroupList.Count;
        int relicCardIndex = 0;

        for (i = 0; i < count; i++)
        {
            var index = relicCardIndex;

            var data = m_EnemyRelicGroupList[index].relicData;

            TG_RelicIconScript relicIconUI;
            if (m_EnemyRelicIconList.Count <= index)
            {
                var prefab = Instantiate(m_EnemyRelicIconPrefab, m_EnemyRelicGroup, false);
                relicIconUI = prefab.GetComponent<TG_RelicIconScript>();
                m_EnemyRelicIconList.Add(relicIconUI);
            }
            else
            {
                m_EnemyRelicIconList[index].gameObject.SetActive(true);
                relicIconUI = m_EnemyRelicIconList[index];
            }

            // The lambda reads m_EnemyRelicGroupList when the pointer enters, not now, so after a
            // later AssignEnemyRelic the same icon shows the new list's entry at this index.
            relicIconUI._mouseEnterAction = () => MyTools_GenericSingleton<TG_TooltipManager>.Instance.ShowTooltipRelic(m_EnemyRelicGroupList[index].relicData, false);
            relicIconUI._mouseExitAction = () => MyTools_GenericSingleton<TG_TooltipManager>.Instance.HideTooltips();

            // The group count is passed so the icon can show how many of that relic the enemy
            // holds.
            relicIconUI.InitRelic(m_EnemyRelicGroupList[index].relicData.RelicIcon, m_EnemyRelicGroupList[index].relicData, m_EnemyRelicGroupList[index].relicCount);

            relicCardIndex++;
        }

        for (i = relicCardIndex; i < m_EnemyRelicIconList.Count; i++)
        {
            m_EnemyRelicIconList[i].gameObject.SetActive(false);
        }

        // relicCardIndex stays 0 only when no relic groups were built, which shows the placeholder
        // text.
        if (relicCardIndex == 0)
        {
            m_NoRelicText.gameObject.SetActive(true);
        }
        else
        {
            m_NoRelicText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Assign the game objective to the UI
    /// </summary>
    /// <param name="objectiveList"></param>
    public void AssignObjective(List<TG_SO_BattleObjective> objectiveList)
    {
        for (int i = 0; i < objectiveList.Count; i++)
        {
            TG_ObjectiveListItem objectiveItem;
            if (m_ObjectiveUIList.Count <= i)
            {
                var prefab = Instantiate(m_ObjectiveListItemPrefab, m_ObjectiveListGroup, false);
                objectiveItem = prefab.GetComponent<TG_ObjectiveListItem>();
                m_ObjectiveUIList.Add(objectiveItem);
            }
            else
            {
                m_ObjectiveUIList[i].gameObject.SetActive(true);
                objectiveItem = m_ObjectiveUIList[i];
            }
            
            var objectiveText = objectiveList[i].ObjectiveDesc;

            objectiveItem.UpdateText(objectiveText);
        }
        // Hides pooled rows beyond the current objective count, e.g. 4 rows and 2 objectives hide
        // rows 2 and 3.
        for (int i = objectiveList.Count; i < m_ObjectiveUIList.Count; i++)
        {
            m_ObjectiveUIList[i].gameObject.SetActive(false);
        }
    }

    public void SelectStartBattle()
    {
        startBattleButton.Select();
    }

    public void InvokeBack()
    {
        var confirmationIsActive = MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive();
        if (!confirmationIsActive)
        {
            // Invoking the button's event runs every listener on it, including Hide, instead of
            // calling Hide directly.
            backButton.onClick.Invoke();
        }
    }
}
