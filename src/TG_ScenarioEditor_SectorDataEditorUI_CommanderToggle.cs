/*
 * Pairs a toggle with one commander's data and labels it with the commander's name;
 * CustomEventPerYDataUI reads the toggle state and the commander ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_ScenarioEditor_SectorDataEditorUI_CommanderToggle : MonoBehaviour
{
    [SerializeField]
    public Text toggleNameText = null;

    [SerializeField]
    public Toggle toggle= null;

    [HideInInspector]
    public TG_SO_CommanderData assignedCommanderData = null;

    public void Init(TG_SO_CommanderData commanderData)
    {
        assignedCommanderData = commanderData;
        toggleNameText.text = assignedCommanderData.commanderName;
    }
}
