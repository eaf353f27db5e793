/*
 * One sector row of the enemy relic editor: a sector number plus a pooled list of relic entries.
 * Init fills entries from data the same way the parent fills rows, reusing objects by index and
 * hiding the extras. Adding uses the first free slot, and deleting destroys the entry.
 * GetSectorEnemyRelicData reads back the active entries, and CheckIfInputValuesAreCorrect reports
 * every problem found in the row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static TG_Scenario;
using static TG_Scenario.TG_EnemyRelicData;

public class TG_ScenarioEditor_RelicDataEditorUI_RelicPerSectorDataUI : MonoBehaviour
{
    public InputField sectorNumInputField;

    public Button addRelicButton;
    public Button deleteSectorButton;
    public GameObject relicDataUIPrefab;
    public Transform relicDataUIHolder;

    /// <summary>
    /// Active entries come before hidden ones, because entries are filled by index, hidden from the
    /// end and removed from the list on delete.
    /// </summary>
    List<TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI> relicDataElementUIList = new List<TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI>();
    private System.Action _OnDeleteSectorButtonClickAction;

    void Start()
    {
        addRelicButton.onClick.AddListener(AddNewRelic);
        deleteSectorButton.onClick.AddListener(OnDeleteSectorButtonClick);
    }

    public void Init(TG_SectorEnemyRelic sectorEnemyRelic, System.Action _OnDeleteSectorButtonClick)
    {
        sectorNumInputField.text = sectorEnemyRelic.sectorNum.ToString();

        int index;

        for(index = 0; index < sectorEnemyRelic.enemyRelicDataList.Count; index++)
		{
            AssignRelicDataToElementUI(index, sectorEnemyRelic.enemyRelicDataList[index]);
		}

        // For example, 4 pooled entries and 2 relics leave entries 2 and 3 hidden.
        for (int j = index; j < relicDataElementUIList.Count; j++)
        {
            HideRelicDataElementUIByIndex(j);
        }

        // Replaced on every Init, so a reused row invokes the delete action passed with its latest
        // data.
        _OnDeleteSectorButtonClickAction = _OnDeleteSectorButtonClick;
    }

    public TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI AssignRelicDataToElementUI(int buttonIndex, TG_EnemyRelicData enemyRelicData)
    {
        TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI relicDataElementUI;

        if (relicDataElementUIList.Count <= buttonIndex)
        {
            GameObject newUI_Button = Instantiate(relicDataUIPrefab, relicDataUIHolder);
            TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI relicDataUI = newUI_Button.GetComponent<TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI>();

            relicDataElementUIList.Add(relicDataUI);
            relicDataElementUI = relicDataUI;
        }
        else
        {
            relicDataElementUIList[buttonIndex].gameObject.SetActive(true);
            relicDataElementUI = relicDataElementUIList[buttonIndex];
        }

        // The remove callback captures the entry object, so deleting still targets that entry
        // after the list shifts.
        relicDataElementUI.Init(enemyRelicData.enemyRelicID, enemyRelicData.amount, () =>
        {
            DeleteRelic(relicDataElementUI);
        });

        return relicDataElementUI;
    }

    public void HideRelicDataElementUIByIndex(int index)
    {
        if (relicDataElementUIList.Count > index)
            relicDataElementUIList[index].gameObject.SetActive(false);
    }

    public void AddNewRelic()
    {
        // A new entry starts with amount 0 and an empty relic ID, which leaves the search bar text
        // untouched.
        TG_EnemyRelicData enemyRelicData = new TG_EnemyRelicData(0, "");

        // The active count is the first hidden slot: with 2 of 4 entries active, entry 2 is
        // reused; with 4 of 4, a new one is instantiated.
        AssignRelicDataToElementUI(GetCurrentRelicDataCount(), enemyRelicData);
    }

    public int GetCurrentRelicDataCount()
    {
        int count = 0;

        for (int relic = 0; relic < relicDataElementUIList.Count; relic++)
        {
            if (relicDataElementUIList[relic].gameObject.activeSelf)
                count++;
        }

        return count;
    }
    public void DeleteRelic(TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI relicElementUI)
    {
        relicDataElementUIList.Remove(relicElementUI);
        Destroy(relicElementUI.gameObject);
    }

    public void OnDeleteSectorButtonClick()
    {
        _OnDeleteSectorButtonClickAction?.Invoke();
    }

    public TG_SectorEnemyRelic GetSectorEnemyRelicData()
    {
        List<TG_EnemyRelicData> enemyRelicData = new List<TG_EnemyRelicData>();

        foreach (var relicUIReference in relicDataElementUIList)
        {
            if (!relicUIReference.gameObject.activeSelf)
                continue;

            TG_EnemyRelicData relicData = relicUIReference.GetEnemyRelicData();

            enemyRelicData.Add(relicData);
        }

        // int.Parse throws on text that is not an integer, such as an empty field;
        // CheckIfInputValuesAreCorrect reports that case.
        return new TG_SectorEnemyRelic()
        {
            sectorNum = int.Parse(sectorNumInputField.text),
            enemyRelicDataList = enemyRelicData,
        };
    }

    /// <summary>
    /// Unlike the parent's check, this collects every error in the row. A sector field of "0" plus
    /// one unknown relic gives two lines.
    /// </summary>
    public string CheckIfInputValuesAreCorrect()
    {
        string errorMessages = "";
        string sectorNumString = sectorNumInputField.text;
        // Empty, non-numeric, zero and negative sector numbers all fail. Short-circuiting means
        // sectorNumValue is compared only after parsing succeeded.
        if (string.IsNullOrEmpty(sectorNumString) || !int.TryParse(sectorNumString, out int sectorNumValue) || sectorNumValue <= 0)
        {
            errorMessages += "Sector Num for enemy relic data must be at least 1!\n";
        }
        foreach (var relicUIReference in relicDataElementUIList)
        {
            if (!relicUIReference.gameObject.activeSelf)
                continue;

            // Each active entry whose search text the search bar does not accept adds one message
            // naming the typed text.
            bool isChoosableMod = relicUIReference.relicSearchBar.IsInputValid();
            if (!isChoosableMod)
            {
                relicUIReference.relicSearchBar.CheckIfValueIsAllowed();
                errorMessages += "Relic event for \"" + relicUIReference.relicSearchBar.searchInput.text +"\" not found!" +"\n";
            }
        }

        return errorMessages;
    }
}
