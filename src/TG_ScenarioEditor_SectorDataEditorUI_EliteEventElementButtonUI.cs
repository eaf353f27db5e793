/*
 * One elite event row. Awake wires the delete button and fills the search bar with boss event
 * passage IDs. Init sets the shown event and the callback that receives this row when delete is
 * clicked; the row does not remove itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI : MonoBehaviour
{
    [SerializeField] public TG_EventEditor_SearchBar searchBar = null;
    [SerializeField] public TG_SO_EventDatabase eventDatabase = null;

    [SerializeField] public Button deleteButton = null;
    public System.Action<TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI> _OnDeleteButtonAction;

    public void Awake()
    {
        deleteButton.onClick.AddListener(OnDeleteButtonClicked);
        searchBar.Init(eventDatabase.GetAllBossEventPassagesID());
    }

    public void Init(string inputValue, System.Action<TG_ScenarioEditor_SectorDataEditorUI_EliteEventElementButtonUI> onDeleteAction)
    { 
        searchBar.SetInputValue(inputValue);

        _OnDeleteButtonAction = onDeleteAction;
    }

    public void OnDeleteButtonClicked()
    {
        if (_OnDeleteButtonAction != null)
            _OnDeleteButtonAction(this);
    }
}
