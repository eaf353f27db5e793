/*
 * Holds the world map's always-visible HUD (health, souls, sector number, commander icon) and the
 * references to its sub-panels. Init initialises those panels and routes their quit, settings and
 * surrender actions to TG_WorldMap. The sector label is re-translated on language change through a
 * delegate that is subscribed in OnEnable and removed in OnDisable.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class TG_WorldMapUI : MonoBehaviour
{
    [SerializeField]private TG_SO_Settings m_Settings;
    
    public Image m_HealthBar;
    public Text healthText;
    public Text soulsText;

    public Text currentSectorNumText;

    [Header("Command Buttons")]
    public Button inventoryButton;
    public Button settingButton;
    
    [Header("User Interfaces")]
    public TG_DraftingUI draftingUI;
    public TG_ShopUI shopUI;
    public TG_PlayerInventoryUI playerInventoryUI;
    public TG_EventUI eventUI;
    public TG_UpgradePanel upgradePanel;
    public TG_SettingsUI settingUI;
    public TG_RestUI restUI;
    public TG_WorldMapRewardUI rewardUI;
    public TG_WorldMapEnemyInfoUI enemyInfoUI;
    public Image worldMapCommanderIcon;

    [Header("Vfx")] 
    public TG_WorldMapVfx worldMapVfx;

    [Header("Debug")]
    public TG_WorldMapDebugPanel debugUI;

    private Action ChangeSectorName;
    
    
    private void Start()
    {
        // These play the generic click sound. Init and InitButtons add further listeners to the
        // same buttons.
        inventoryButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
        settingButton.onClick.AddListener(TG_AudioManager.Instance.PlayGenericButton);
    }

    protected virtual void OnEnable()
    {
        // The sector number is captured once at enable time. A language change rebuilds the label
        // with that value until the component is enabled again.
        int currentSectorNum = TG_SaveDataContainer.Instance.gameData.CurrentSectorNum;
        ChangeSectorName = () => ModifySectorNumText(currentSectorNum);
        
        m_Settings.m_ChangeLanguageCallback += ChangeSectorName;
    }

    protected virtual void OnDisable()
    {
        // Removes the exact delegate instance stored in OnEnable. A fresh lambda would not match,
        // and the old one would stay subscribed.
        m_Settings.m_ChangeLanguageCallback -= ChangeSectorName;
    }

    /// <summary>
    /// Each call adds another settings and inventory listener, so listeners accumulate if it runs
    /// more than once.
    /// </summary>
    public void Init()
    {
        shopUI.Init();
        shopUI.DelegateOnQuitAction(TG_WorldMap.Instance.FinishShopping);
        
        playerInventoryUI.Init();
        playerInventoryUI.DelegateOnQuitAction(TG_WorldMap.Instance.CloseInventory);
        eventUI.Init(false);

        settingButton.onClick.AddListener(() =>
        {
            TG_WorldMap.Instance.ShowSettingMenu();
        });
        
        settingUI.AssignOnSettingClose(TG_WorldMap.Instance.CloseSettingMenu);
        settingUI.AssignOnSurrenderAction(() =>
        {
            TG_WorldMap.Instance.PrepareSurrender();
        });

        restUI.Init();
        rewardUI.Init();
        
        InitButtons();
    }

    public void InitButtons()
    {
        inventoryButton.onClick.AddListener(TG_WorldMap.Instance.OpenInventory);
    }


    ////// Modify UI
    
    public void ModifyHealthText(int health, int maxHealth)
    {
        healthText.text = health.ToString() + "/" + maxHealth.ToString();
        // Tweens the bar over 0.6 seconds with a slight overshoot. For example, 30 of 40 health
        // fills to 0.75.
        m_HealthBar.DOFillAmount((float)health / (float)maxHealth, 0.6f).SetEase(Ease.OutBack);
    }
    
    public void ModifySoulsText(int souls)
    {
        soulsText.text = souls.ToString();
    }

    public void ModifySectorNumText(int sectorNum)
    {
        // Sector 3 gives the localized sector label followed by " #3".
        currentSectorNumText.text = TG_Localizer.GetTranslation("GeneralUI/sector") + " #" + sectorNum;
    }

    public void ModifyCommanderIcon(Sprite commanderIconSprite)
    {
        worldMapCommanderIcon.sprite = commanderIconSprite;
    }
}
