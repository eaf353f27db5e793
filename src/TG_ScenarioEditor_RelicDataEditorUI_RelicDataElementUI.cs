/*
 * One relic entry in a sector row: a search bar that picks an enemy relic by name and a field for
 * its amount. It converts between the relic ID stored in the data and the relic name shown in the
 * search bar, using the enemy relic database.
 */
using UnityEngine;
using UnityEngine.UI;
using static TG_Scenario;
using static TG_Scenario.TG_EnemyRelicData;

public class TG_ScenarioEditor_RelicDataEditorUI_RelicDataElementUI : MonoBehaviour
{
    public TG_EventEditor_SearchBar relicSearchBar;
    public InputField relicAmountInputField;
    public Button removeRelicButton;

    public TG_SO_RelicDatabase relicDatabase;

    public System.Action _OnRemoveRelicButtonClickedAction;

    private void Awake()
    {
        removeRelicButton.onClick.AddListener(OnRemoveRelicButtonClicked);

        relicSearchBar.Init(relicDatabase.GetRelicNameStringList_Enemy());
    }

    public void Init(string relicID, int relicAmount, System.Action removeRelicButtonClickAction)
    {
        // An empty ID, as from a newly added entry, leaves the search bar text as it was.
        if(!string.IsNullOrEmpty(relicID))
        {
            string relicName = relicDatabase.GetRelicDataByID_Enemy(relicID).RelicName;
            relicSearchBar.SetInputValue(relicName);
        }
        
        relicAmountInputField.text = relicAmount.ToString();
        _OnRemoveRelicButtonClickedAction = removeRelicButtonClickAction;
    }

    public void OnRemoveRelicButtonClicked()
    {
        _OnRemoveRelicButtonClickedAction?.Invoke();
    }

    public TG_EnemyRelicData GetEnemyRelicData()
    {
        // TryParse leaves the amount at 0 for empty or non-numeric text.
        int.TryParse(relicAmountInputField.text, out int relicAmount);

        string relicID = relicDatabase.GetRelicDataByName_Enemy(relicSearchBar.searchInput.text).RelicID;

        return new TG_EnemyRelicData(relicAmount, relicID);
    }
}
