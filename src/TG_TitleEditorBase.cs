/*
 * Holds the shared title and biome editing controls and switches each of them between a view state
 * and an edit state. When visible is true, a toggle shows the editing widgets and the save/cancel
 * pair and hides the matching change button. When it is false, it does the reverse, so only one of
 * the two sets is active at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_TitleEditorBase : MonoBehaviour
{
    public Text currentTitleText;

    // Title
    [Space(5)]
    public Text editTitleText;
    public InputField titleInputField;
    public Text titleWarningText;

    [Space(5)]
    public Button changeTitleButton;
    public Button saveTitleChangesButton;
    public Button cancelTitleChangeButton;

    // Biome
    [Space(5)]
    public Button changeBiomeButton;
    public Button saveBiomeChangeButton;
    public Button cancelBiomeChangeButton;

    [Space(5)]
    public Button confirmButton;
    public Button editButton;
    public Button deleteButton;
    public Button createButton;
    public Button cloneButton;

    [Space(5)]
    public TG_EditorTools_BiomeHolder biomeHolder;

    private void Start()
    {

    }

    public void ToggleTitleEditor(bool visible)
    {
        editTitleText.gameObject.SetActive(visible);
        titleInputField.gameObject.SetActive(visible);
        titleWarningText.gameObject.SetActive(visible);

        saveTitleChangesButton.gameObject.SetActive(visible);
        cancelTitleChangeButton.gameObject.SetActive(visible);

        changeTitleButton.gameObject.SetActive(!visible);

        // The warning is cleared only when the editor opens, so a new edit starts without an old
        // message.
        if (visible == true)
        {
            titleWarningText.text = "";
        }
    }

    public void ToggleBiomeEditor(bool visible)
    {
        saveBiomeChangeButton.gameObject.SetActive(visible);
        cancelBiomeChangeButton.gameObject.SetActive(visible);

        // The biome toggles are visible only while the biome editor is open.
        biomeHolder.gameObject.SetActive(visible);

        changeBiomeButton.gameObject.SetActive(!visible);
    }
}
