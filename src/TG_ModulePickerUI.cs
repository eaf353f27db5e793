/*
 * Builds toggle lists for DLC and mod modules and returns the ticked ones. ShowModulePicker stores
 * a confirm callback and shows the panel, and ShowModuleList then rebuilds both lists from module
 * data, destroying the previous entries. A non-null callback means picking for a new run: Confirm
 * passes the picked modules to it, and Back returns to the save slots. A null callback means only
 * viewing: both Confirm and Back just close the panel. Modules marked as missing are shown
 * unticked, locked and in a warning color, and are never returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the DLC and mod modules: picks the ones a new run loads, or shows the ones a saved run uses.
/// </summary>
public class TG_ModulePickerUI : MonoBehaviour
{
    [Serializable]
    public class ModuleData
    {
        public TG_SO_Module module;
        public string moduleName;
        /// <summary>
        /// False marks a module that the data names but that is not present.
        /// </summary>
        public bool moduleExist;
    }

    /// <summary>
    /// Ties a data row to its spawned object and toggle, so a list can be destroyed on refill and
    /// read back on confirm.
    /// </summary>
    private class ModuleEntry
    {
        public ModuleData moduleData;
        public Toggle toggle;
        public GameObject entryObject;
    }

    [Header("Module List")]
    [SerializeField] private GameObject m_ModuleEntryPrefab;
    [SerializeField] private Transform m_DLCModuleHolder;
    [SerializeField] private Transform m_ModModuleHolder;
    [SerializeField] private Color m_MissingModuleColor = Color.red;

    [Header("Navigation")]
    [SerializeField] private Button m_ConfirmButton;
    [SerializeField] private Button m_BackButton;

    /// <summary>
    /// Null while viewing; OnConfirm and OnBack branch on it, and HideModulePicker clears it.
    /// </summary>
    private Action<List<TG_SO_Module>, List<TG_SO_Module>> _OnConfirmAction;

    private List<ModuleEntry> m_DLCModuleEntries = new List<ModuleEntry>();
    private List<ModuleEntry> m_ModModuleEntries = new List<ModuleEntry>();

    private void Awake()
    {
        m_ConfirmButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_ConfirmButton.onClick.AddListener(OnConfirm);
        m_BackButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        m_BackButton.onClick.AddListener(OnBack);
    }

    /// <summary>
    /// Opens the picker; the action (null when only viewing) gets the picked DLC and mod modules in list order
    /// </summary>
    public void ShowModulePicker(Action<List<TG_SO_Module>, List<TG_SO_Module>> onConfirmAction)
    {
        // Only stores the callback and shows the panel; the entries come from a separate
        // ShowModuleList call.
        _OnConfirmAction = onConfirmAction;
        gameObject.SetActive(true);
    }

    public void ShowModuleList(List<ModuleData> dlcModuleList, List<ModuleData> modModuleList, bool isInteractable, bool showConfirmButton)
    {
        FillModuleList(m_DLCModuleEntries, m_DLCModuleHolder, dlcModuleList, isInteractable);
        FillModuleList(m_ModModuleEntries, m_ModModuleHolder, modModuleList, isInteractable);

        // An empty list hides its section's holder entirely.
        m_DLCModuleHolder.gameObject.SetActive(dlcModuleList.Count > 0);
        m_ModModuleHolder.gameObject.SetActive(modModuleList.Count > 0);
        m_ConfirmButton.gameObject.SetActive(showConfirmButton);

        // With a joystick, focus goes to Confirm when it is shown and to Back otherwise, so there
        // is always a selected button.
        if (MyTools_GenericSingleton<TG_ControllerInputManager>.Instance &&
            MyTools_GenericSingleton<TG_ControllerInputManager>.Instance.CurrentTypeControllerState == TG_ControllerInputManager.ControllerType.JOYSTICK)
        {
            if (showConfirmButton) m_ConfirmButton.Select();
            else m_BackButton.Select();
        }
    }

    public void HideModulePicker()
    {
        gameObject.SetActive(false);
        _OnConfirmAction = null;
    }

    private void FillModuleList(List<ModuleEntry> entries, Transform holder, List<ModuleData> moduleDataList, bool isInteractable)
    {
        foreach (ModuleEntry entry in entries)
        {
            // Destroy is deferred to the end of the frame, but the list is cleared at once, so old
            // entries never mix with new ones.
            Destroy(entry.entryObject);
        }
        entries.Clear();

        foreach (ModuleData moduleData in moduleDataList)
        {
            GameObject entryObject = Instantiate(m_ModuleEntryPrefab, holder, false);
            entryObject.name = moduleData.moduleName;
            entryObject.SetActive(true);

            ModuleEntry entry = new ModuleEntry();
            entry.moduleData = moduleData;
            entry.entryObject = entryObject;
            // Takes the first Toggle and, below, the first Text found in the spawned entry's
            // hierarchy.
            entry.toggle = entryObject.GetComponentInChildren<Toggle>();
            entry.toggle.isOn = moduleData.moduleExist;
            // A missing module is forced off and locked even when isInteractable is true; for
            // example, moduleExist false gives isOn false and interactable false.
            entry.toggle.interactable = isInteractable && moduleData.moduleExist;

            Text nameText = entryObject.GetComponentInChildren<Text>();
            if (nameText != null)
            {
                nameText.text = moduleData.moduleName;
                if (!moduleData.moduleExist) nameText.color = m_MissingModuleColor;
            }

            entries.Add(entry);
        }
    }

    private List<TG_SO_Module> GetPickedModules(List<ModuleEntry> entries)
    {
        List<TG_SO_Module> pickedModules = new List<TG_SO_Module>();
        foreach (ModuleEntry entry in entries)
        {
            // A ticked toggle is skipped if its module is missing or has no asset, so the returned
            // lists only hold present, non-null modules.
            if (entry.toggle.isOn && entry.moduleData.moduleExist && entry.moduleData.module != null)
            {
                pickedModules.Add(entry.moduleData.module);
            }
        }
        return pickedModules;
    }

    private void OnConfirm()
    {
        Action<List<TG_SO_Module>, List<TG_SO_Module>> onConfirmAction = _OnConfirmAction;
        if (onConfirmAction == null)
        {
            // In view mode, Confirm just closes the panel.
            HideModulePicker();
            return;
        }
        // The picker stays open after the callback runs; closing it is left to the callback.
        onConfirmAction(GetPickedModules(m_DLCModuleEntries), GetPickedModules(m_ModModuleEntries));
    }

    /// <summary>
    /// Leaving the picker of a new run goes back to the save slots; leaving the view of a saved run just closes it
    /// </summary>
    private void OnBack()
    {
        // Read before HideModulePicker clears the callback, since the mode is needed after hiding.
        bool isPickingForNewGame = _OnConfirmAction != null;
        HideModulePicker();
        if (isPickingForNewGame && MyTools_GenericSingleton<TG_MainMenu>.Instance)
        {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.ShowSaveSlots();
        }
    }
}
