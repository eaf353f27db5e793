/*
 * Asset holding the list of battle tutorial entries and the name of the event passage after which
 * they are shown.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BattleTutorialData", menuName = "Data/Tutorial/BattleTutorialData")]
public class TG_SO_BattleTutorialData : ScriptableObject
{
    [Tooltip("The event passage after which the battle tutorial is shown.")]
    public string m_TutorialEventName;

    [SerializeField] private List<TG_BattleTutorialData> m_TutorialDataList = new List<TG_BattleTutorialData>();

    public List<TG_BattleTutorialData> TutorialDataList { get => m_TutorialDataList; set => m_TutorialDataList = value; }
}
