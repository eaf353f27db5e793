/*
 * Edits a scenario's per-sector enemy relic data as a pooled list of sector rows.
 * InitRelicDataList fills rows from data, reusing existing row objects and hiding the extras. The
 * add button fills the first free slot, and deleting a row destroys it. Only active rows count:
 * GetSectorEnemyRelicList collects their data in list order, and CheckIfInputValuesAreCorrect
 * validates them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static TG_Scenario;
using static TG_Scenario.TG_EnemyRelicData;

public class TG_ScenarioEditor_RelicDataEditorUI : MonoBehaviour
{
    [Header("UI")]
    public Button addRelicPerSector_Button;
    public GameObject relicPerSectorPrefab;
    public Transform relicPerSectorHolder;
    /// <summary>
    /// Active rows always come before hidden ones, because rows are filled by index, hidden only
    /// from the end, and removed from the list on delete.
    /// </summary>
    List<TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI> relicPerSectorDataUIList = new List<TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI>();
    
    void Start()
    {
        addRelicPerSector_Button.onClick.AddListener(AddRelicSectorData);
    }

    /// <summary>
    /// With 5 pooled rows and 3 sectors, rows 0 to 2 receive data and rows 3 and 4 are hidden but
    /// kept for reuse.
    /// </summary>
    public void InitRelicDataList(List<TG_SectorEnemyRelic> sectorEnemyRelicDataList)
    {
        int index;

        for (index = 0; index < sectorEnemyRelicDataList.Count; index++)
        {
            AssignRelicSectorDataToButton(index, sectorEnemyRelicDataList[index]);
        }

        for(; index < relicPerSectorDataUIList.Count; index++)
        {
            HideRelicSectorDataByIndex(index);
        }
    }
    /// <summary>
    /// The active count is the index of the first hidden row. With 3 of 5 rows active, row 3 is
    /// reactivated; with every row active, a new row is instantiated.
    /// </summary>
    public void AddRelicSectorData()
    {
        TG_SectorEnemyRelic sectorEnemyRelic = new TG_SectorEnemyRelic();
        AssignRelicSectorDataToButton(GetCurrentRelicSectorDataCount(), sectorEnemyRelic);
    }

    public void DeleteRelicSectorData(TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI relicSectorDataUI)
    {
        // Removing the row from the list before destroying it shifts later rows down, which keeps
        // the active rows contiguous.
        relicPerSectorDataUIList.Remove(relicSectorDataUI);
        Destroy(relicSectorDataUI.gameObject);
    }

    public TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI AssignRelicSectorDataToButton(int buttonIndex, TG_SectorEnemyRelic sectorEnemyRelic)
    {
        TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI relicPerSectorDataUI;

        if (relicPerSectorDataUIList.Count <= buttonIndex)
        {
            GameObject newUI_Button = Instantiate(relicPerSectorPrefab, relicPerSectorHolder);
            TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI relicDataUI = newUI_Button.GetComponent<TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI>();

            relicPerSectorDataUIList.Add(relicDataUI);
            relicPerSectorDataUI = relicDataUI;
        }
        else
        {
            relicPerSectorDataUIList[buttonIndex].gameObject.SetActive(true);
            relicPerSectorDataUI = relicPerSectorDataUIList[buttonIndex];
        }

        // The delete callback captures the row object rather than its index, so it still removes
        // the right row after earlier rows are deleted. A reused row has its callback replaced.
        relicPerSectorDataUI.Init(sectorEnemyRelic, () =>
        {
            DeleteRelicSectorData(relicPerSectorDataUI);
        });

        return relicPerSectorDataUI;
    }

    public void HideRelicSectorDataByIndex(int index)
    {
        if (relicPerSectorDataUIList.Count > index)
            relicPerSectorDataUIList[index].gameObject.SetActive(false);
    }

    public int GetCurrentRelicSectorDataCount()
    {
        int count = 0;

        for (int relicSectorDataIndex = 0; relicSectorDataIndex < relicPerSectorDataUIList.Count; relicSectorDataIndex++)
        {
            if (relicPerSectorDataUIList[relicSectorDataIndex].gameObject.activeSelf)
                count++;
        }

        return count;
    }

    public List<TG_SectorEnemyRelic> GetSectorEnemyRelicList()
    {
        List<TG_SectorEnemyRelic> sectorEnemyRelicList = new List<TG_SectorEnemyRelic>();

        foreach (var sectorEnemyRelic in relicPerSectorDataUIList)
        {
            // Hidden rows are pooled leftovers and are skipped.
            if (sectorEnemyRelic.gameObject.activeSelf)
                sectorEnemyRelicList.Add(sectorEnemyRelic.GetSectorEnemyRelicData());
        }

        return sectorEnemyRelicList;
    }

    /// <summary>
    /// Returns an empty string when every active row is valid. Otherwise it returns only the
    /// messages of the first invalid row, since the loop stops there.
    /// </summary>
    public string CheckIfInputValuesAreCorrect()
    {
        string errorMessages = "";

        foreach (var relicSectorData in relicPerSectorDataUIList)
        {
            if (!relicSectorData.gameObject.activeSelf)
                continue;

            string errorInSectorData = relicSectorData.CheckIfInputValuesAreCorrect();

            if (!string.IsNullOrEmpty(errorInSectorData))
            {
                errorMessages += errorInSectorData;
                break;
            }
        }

        return errorMessages;
    }
}
