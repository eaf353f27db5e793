using TMPro;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// One objective row. Only its text is set from code.
/// </summary>
public class TG_ObjectiveListItem : MonoBehaviour
{
    [SerializeField] private Image objectiveIcon;
    [SerializeField] private Text objectiveText;

    /// <summary>
    /// Update the text content of the list item
    /// </summary>
    /// <param name="text"></param>
    public void UpdateText(string text)
    {
        objectiveText.text = text;
    }
}
