/*
 * Builds and wires the save-slot buttons of the main menu, and leaves what a click does to
 * delegates the owner registers. AssignGameDataList grows a pool of buttons from the prefab, hides
 * the extras and binds each shown button to its slot index. SetSaveSlotNavigation then links the
 * buttons for keyboard and gamepad, and RefreshSaveSlotAtIndex reloads one slot from disk and
 * rebuilds those links. The click handlers read m_GameDataList when clicked, so a slot refreshed
 * later hands its new data to the callbacks without rebinding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The save-slot panel of the main menu: one button per save slot, each loading, starting or deleting that slot.
/// </summary>
public class TG_SaveSlotUI : MonoBehaviour
{
    [Header("Slots")]
    public List<TG_SaveSlotButton> saveSlotButtonList = new List<TG_SaveSlotButton>();
    [SerializeField] private GameObject m_SaveSlotButtonPrefab;
    [SerializeField] private Transform m_SaveSlotButtonHolder;

    [Header("Navigation")]
    [SerializeField] private Button m_BackButton;

    [Header("Scriptable Object")]
    [SerializeField] private TG_SO_Settings m_Settings;

    /// <summary>
    /// A private copy of the caller's list, indexed by slot; the slot number on disk is this index
    /// plus one.
    /// </summary>
    private List<TG_GameData> m_GameDataList = new List<TG_GameData>();

    /// <summary>
    /// Each holds at most one delegate, and the Assign and Delegate methods replace it. When it is
    /// null, a click only plays the sound.
    /// </summary>
    private Action _OnBackAction;
    private Action<int, TG_GameData> _OnClickSaveSlotAction;
    private Action<int> _OnClickDeleteSaveAction;
    private Action<TG_GameData> _OnClickModAction;

    private void Awake()
    {
        m_BackButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
        // Listeners run in the order they were added, so the click sound plays before the back
        // action.
        m_BackButton.onClick.AddListener(() => { _OnBackAction?.Invoke(); });
    }

    private void Update()
    {
        // While a confirmation dialog is up, Escape is left to it instead of leaving this panel.
        // Invoking onClick runs the sound and the back action exactly as a mouse click would.
        if (Input.GetKeyDown(KeyCode.Escape) && !MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.CheckIfConfirmationIsActive())
        {
            m_BackButton.onClick.Invoke();
        }
    }

    public void AssignBackAction(Action backAction)
    {
        _OnBackAction = backAction;
    }

    public void DelegateOnClickSaveSlotAction(Action<int, TG_GameData> onClickSaveSlotAction)
    {
        _OnClickSaveSlotAction = onClickSaveSlotAction;
    }

    public void DelegateOnClickDeleteSaveAction(Action<int> onClickDeleteSaveAction)
    {
        _OnClickDeleteSaveAction = onClickDeleteSaveAction;
    }

    public void DelegateOnClickModAction(Action<TG_GameData> onClickModAction)
    {
        _OnClickModAction = onClickModAction;
    }

    public void AssignGameDataList(List<TG_GameData> gameDataList)
    {
        // Copying keeps later changes to the caller's list from changing which data a click
        // reports.
        m_GameDataList = new List<TG_GameData>(gameDataList);

        // Example: 2 pooled buttons and 3 saves instantiate one more button. With no prefab the
        // loop stops, and saves beyond the existing buttons get no button.
        while (saveSlotButtonList.Count < m_GameDataList.Count && m_SaveSlotButtonPrefab != null)
        {
            saveSlotButtonList.Add(Instantiate(m_SaveSlotButtonPrefab, m_SaveSlotButtonHolder, false).GetComponent<TG_SaveSlotButton>());
        }

        for (int i = 0; i < saveSlotButtonList.Count; i++)
        {
            TG_SaveSlotButton saveSlotButton = saveSlotButtonList[i];
            if (i >= m_GameDataList.Count)
            {
                saveSlotButton.gameObject.SetActive(false);
                continue;
            }

            saveSlotButton.gameObject.SetActive(true);
            // The for loop shares one i across all iterations, so each lambda captures its own
            // copy. Capturing i directly would report the final count on every click.
            int slotIndex = i;

            // Clearing first keeps repeated calls from stacking listeners. RemoveAllListeners only
            // removes listeners added from code, not ones set in the inspector.
            saveSlotButton.MainButton.onClick.RemoveAllListeners();
            saveSlotButton.MainButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
            saveSlotButton.MainButton.onClick.AddListener(() => { _OnClickSaveSlotAction?.Invoke(slotIndex, m_GameDataList[slotIndex]); });

            saveSlotButton.DeleteButton.onClick.RemoveAllListeners();
            saveSlotButton.DeleteButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
            saveSlotButton.DeleteButton.onClick.AddListener(() => { _OnClickDeleteSaveAction?.Invoke(slotIndex); });

            // The mod button is optional on the prefab.
            if (saveSlotButton.ModButton != null)
            {
                saveSlotButton.ModButton.onClick.RemoveAllListeners();
                saveSlotButton.ModButton.onClick.AddListener(MyTools_GenericSingleton<TG_AudioManager>.Instance.PlayGenericButton);
                saveSlotButton.ModButton.onClick.AddListener(() => { _OnClickModAction?.Invoke(m_GameDataList[slotIndex]); });
            }

            // Navigation is not set here; call SetSaveSlotNavigation afterwards.
            saveSlotButton.Init(slotIndex, m_GameDataList[slotIndex], GetLanguageCode());
        }
    }

    /// <summary>
    /// Reloads the slot from disk (e.g. after its save was deleted)
    /// </summary>
    public void RefreshSaveSlotAtIndex(int saveSlotIndex)
    {
        // Indices outside the assigned list are ignored.
        if (saveSlotIndex < 0 || saveSlotIndex >= m_GameDataList.Count) return;

        m_GameDataList[saveSlotIndex] = TG_SaveDataManager.LoadGameData(saveSlotIndex + 1, false, Application.version);
        saveSlotButtonList[saveSlotIndex].Init(saveSlotIndex, m_GameDataList[saveSlotIndex], GetLanguageCode());
        // Links are rebuilt because Init may have shown or hidden the slot's delete button, and
        // the navigation reads its active state.
        SetSaveSlotNavigation();
    }

    public void SetSaveSlotNavigation()
    {
        // Only slots that have both a button and data are linked; hidden buttons are left out.
        int slotCount = Mathf.Min(saveSlotButtonList.Count, m_GameDataList.Count);
        for (int i = 0; i < slotCount; i++)
        {
            TG_SaveSlotButton saveSlotButton = saveSlotButtonList[i];

            Navigation mainNav = new Navigation();
            mainNav.mode = Navigation.Mode.Explicit;
            if (i > 0) mainNav.selectOnUp = saveSlotButtonList[i - 1].MainButton;
            // Example with 3 slots: main 0 goes down to main 1, main 2 goes down to the back
            // button, and the back button goes up to main 2.
            if (i < slotCount - 1) mainNav.selectOnDown = saveSlotButtonList[i + 1].MainButton;
            else mainNav.selectOnDown = m_BackButton;
            // The delete button is reachable only by pressing right from its own main button, and
            // only while it is active.
            if (saveSlotButton.DeleteButton.gameObject.activeSelf) mainNav.selectOnRight = saveSlotButton.DeleteButton;
            saveSlotButton.MainButton.navigation = mainNav;

            Navigation deleteNav = new Navigation();
            deleteNav.mode = Navigation.Mode.Explicit;
            deleteNav.selectOnLeft = saveSlotButton.MainButton;
            if (i > 0) deleteNav.selectOnUp = saveSlotButtonList[i - 1].MainButton;
            // The last delete button gets no down link.
            if (i < slotCount - 1) deleteNav.selectOnDown = saveSlotButtonList[i + 1].MainButton;
            saveSlotButton.DeleteButton.navigation = deleteNav;
        }

        // With no slots the back button keeps its previous navigation.
        if (slotCount > 0)
        {
            Navigation backNav = new Navigation();
            backNav.mode = Navigation.Mode.Explicit;
            backNav.selectOnUp = saveSlotButtonList[slotCount - 1].MainButton;
            m_BackButton.navigation = backNav;
        }
    }

    private string GetLanguageCode()
    {
        // Falls back to an empty code when the settings asset or its current language is missing.
        return m_Settings != null && m_Settings.m_CurrentLanguage != null ? m_Settings.m_CurrentLanguage._LangCode : "";
    }
}
