/*
 * A list entry for one sector. Init stores the sector and a callback and shows the sector ID, and
 * clicking edit passes the stored sector to that callback. The click listener is attached in
 * Start, once the object has started.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI_SectorDataElementButtonUI : MonoBehaviour
{
    [SerializeField]
    public Button editButton = null;

    [SerializeField]
    public Text sectorIDText = null;

    public System.Action<TG_Scenario.TG_SectorData> _OnEditButtonClickedAction;

    public TG_Scenario.TG_SectorData assignedSectorData;

    void Start()
    {
        editButton.onClick.AddListener(OnEditButtonClicked);
    }

    public void Init(TG_Scenario.TG_SectorData sectorData, System.Action<TG_Scenario.TG_SectorData> OnEditButtonClickedAction)
    {
        assignedSectorData = sectorData;

        sectorIDText.text = sectorData.sectorDataID;

        _OnEditButtonClickedAction = OnEditButtonClickedAction;
    }

    public void OnEditButtonClicked()
    {
        if (_OnEditButtonClickedAction != null) 
            _OnEditButtonClickedAction(assignedSectorData);
    }
}
