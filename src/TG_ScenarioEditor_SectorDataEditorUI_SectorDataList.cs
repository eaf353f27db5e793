/*
 * Lists sectors as pooled edit buttons. InitSectorDataList fills buttons by index and hides the
 * leftovers, and AddNewSector appends a sector built from default values. GetSectorData returns
 * the sectors of active buttons in on-screen order. Each button carries its sector object and
 * hands it to the edit callback given to Init, which must be set before any button is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI_SectorDataList : MonoBehaviour
{
    [SerializeField]
    public GameObject sectorDataButtonPrefab = null;

    [SerializeField]
    public Transform sectorDataButtonHolder = null;

    [SerializeField]
    List<TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI> sectorDataButtonList = new List<TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI>();

    [SerializeField]
    public Button addNewSectorButton = null;

    public System.Action<TG_Scenario.TG_SectorData> _OnEditButtonClickedAction;

    /// <summary>
    /// Defaults used only by AddNewSector for a new sector's boss, end event, biome, boss event and
    /// elite event.
    /// </summary>
    string defaultBossName = "boss_balderdash";
    string defaultSectorEndEventID = "event_scenario_ch1_3";
    TG_Biome.Biome defaultBiome = TG_Biome.Biome.SNOW;
    string defaultBossEvent = "boss_snow_start_3";
    string defaultEliteEvent = "boss_snow_start_1";

    void Awake()
    {
        addNewSectorButton.onClick.AddListener(AddNewSector);
    }

    public void Init(Action<TG_Scenario.TG_SectorData> OnEditButtonClickedAction)
    {
        _OnEditButtonClickedAction = OnEditButtonClickedAction;
    }

    /// <summary>
    /// Fills one button per sector in order and hides the pooled buttons after the last one. For
    /// example, 2 sectors with 3 buttons fill buttons 0 and 1 and hide button 2.
    /// </summary>
    public void InitSectorDataList(List<TG_Scenario.TG_SectorData> sectorDataList)
    {
        int index = 0;

        for (int i = 0; i < sectorDataList.Count; i++)
        {
            AssignSectorDataToElementUI(i, sectorDataList[i]);
            index++;
        }

        for (int i = index; i < sectorDataButtonList.Count; i++)
        {
            HideSectorDataElementUIByIndex(i);
        }
    }

    public TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI AssignSectorDataToElementUI(int buttonIndex, TG_Scenario.TG_SectorData sectorData)
    {
        TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI buttonUI = null;

        if (sectorDataButtonList.Count <= buttonIndex)
        {
            TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI ui = GameObject.Instantiate(sectorDataButtonPrefab, sectorDataButtonHolder).GetComponent<TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI>();
            sectorDataButtonList.Add(ui);
            buttonUI = ui;
        }
        else
        {
            sectorDataButtonList[buttonIndex].gameObject.SetActive(true);
            buttonUI = sectorDataButtonList[buttonIndex];
        }

        // The callback passes the captured sectorData rather than its argument; both are the same
        // object, because the button stores it as well. The callback is invoked without a null
        // check.
        buttonUI.Init(sectorData, new System.Action<TG_Scenario.TG_SectorData>((TG_Scenario.TG_SectorData data) => { _OnEditButtonClickedAction(sectorData); }));
        return buttonUI;
    }

    public void AddNewSector()
    {
        TG_Scenario.TG_SectorData sectorData = new TG_Scenario.TG_SectorData();

        // The ID counts active buttons. With 3 active buttons, the new sector is "sector_data_4"
        // and goes into slot 3, reusing a hidden button there if one exists. Both calls return the
        // same count, since nothing changes between them.
        string sectorID = "sector_data_" + (GetCurrentSectorDataCount() + 1);

        sectorData.sectorDataID = sectorID;
        sectorData.bossID = defaultBossName;
        sectorData.sectorEndEventId = defaultSectorEndEventID;
        sectorData.biomeList = new List<TG_Biome.Biome> { defaultBiome };
        sectorData.eliteEventIds = new List<string> { defaultEliteEvent };
        sectorData.bossEventIds = new List<string> { defaultBossEvent };

        AssignSectorDataToElementUI(GetCurrentSectorDataCount(), sectorData);
    }

    public void HideSectorDataElementUIByIndex(int index)
    {
        if (sectorDataButtonList.Count > index)
            sectorDataButtonList[index].gameObject.SetActive(false);
    }

    public int GetCurrentSectorDataCount()
    {
        int value = 0;
        for (int i = 0; i < sectorDataButtonList.Count; i++)
        {
            if (sectorDataButtonList[i].gameObject.activeSelf == true)
                value++;
        }

        return value;
    }

    public void SortSectorDataOrder()
    {
        // Orders buttons by sibling index under their parent, so the returned list matches display
        // order.
        sectorDataButtonList = sectorDataButtonList.OrderBy(x => x.transform.GetSiblingIndex()).ToList();
    }

    /// <summary>
    /// Sorts first, then returns the assigned sector of each active button and leaves hidden
    /// buttons out.
    /// </summary>
    public List<TG_Scenario.TG_SectorData> GetSectorData()
    {
        SortSectorDataOrder();

        List<TG_Scenario.TG_SectorData> sectorDataList = new List<TG_Scenario.TG_SectorData>();

        for (int i = 0; i < sectorDataButtonList.Count; i++)
        {
            if (sectorDataButtonList[i].gameObject.activeSelf == true)
                sectorDataList.Add(sectorDataButtonList[i].assignedSectorData);
        }

        return sectorDataList;
    }

}
