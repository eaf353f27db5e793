/*
 * A debug menu whose buttons add 1000 souls or 1000 health to the shared game data and then
 * refresh the world map's labels to match. The menu object is shown by ShowDebugMenu and hidden by
 * the close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatManager : MonoBehaviour
{
    public GameObject DebugMenu;
    public Button Add1000SoulsButton;
    public Button Add1000HealthButton;
    public Button CloseButton;

    /// <summary>
    /// Wires the three buttons once. All serialized button references must be assigned, or this
    /// throws.
    /// </summary>
    public void Awake()
    {
        Add1000SoulsButton.onClick.AddListener(Add1000Souls);
        Add1000HealthButton.onClick.AddListener(Add1000Health);
        CloseButton.onClick.AddListener(HideDebugMenu);
    }

    public void ShowDebugMenu()
    {
        DebugMenu.gameObject.SetActive(true);
    }

    public void Add1000Souls()
    {
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddSouls(1000);
        MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifySoulsText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Souls);
    }

    public void Add1000Health()
    {
        MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.AddHealth(1000);
        // The label is refreshed after the add, so it reads Health and MaxHealth back from the
        // game data rather than adding 1000 itself.
        MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.ModifyHealthText(MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.Health, MyTools_GenericSingleton<TG_SaveDataContainer>.Instance.gameData.MaxHealth);
    }

    public void HideDebugMenu()
    {
        DebugMenu.gameObject.SetActive(false);
    }
}
