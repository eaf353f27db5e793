/*
 * Drives the mulligan button with a cooldown timer and two prices: a cooldown price charged while
 * the timer runs and a normal price charged after it ends. Start loads the parameters from the
 * debugger or the chosen commander. Update counts the timer down and fills the overlay, and
 * FixedUpdate refreshes the shown cost and enables the button only when the player's mana covers
 * it. Each use calls the assigned action with the rounded price, counts the use, and raises the
 * cooldown and both prices by their increments. Player and enemy global stat mods shape the values
 * read through the properties, and their change events shift the running timer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class TG_MulliganButton : MonoBehaviour
{
    #region Global stats mod
    /// <summary>
    /// Player and enemy mods are summed into one flat and one percent modifier wherever a cooldown
    /// or price is read.
    /// </summary>
    [SerializeField] private TG_SO_GlobalStatsMod m_PlayerGlobalStatsMod;
    [SerializeField] private TG_SO_GlobalStatsMod m_EnemyGlobaStatsMod;
    #endregion
    /// <summary>
    /// Set in Start, so it is null before then; SetCooldownUIVisibility checks for that.
    /// </summary>
    private TG_SO_MulliganParameter m_MulliganParameter;
    #region Button Component
    //--------------------------------------------------------------------------
    [Header("Button Component")]
    [SerializeField] private Button m_MainButton;
    [SerializeField] private Image m_MulliganIcon;
    [SerializeField] private Image m_OverlayImage;
    [SerializeField] private Image m_OverlayTimerImage;
    [SerializeField] private GameObject m_CooldownCostPanel;
    [SerializeField] private Text m_CooldownCostText;
    [SerializeField] private GameObject m_NormalCostPanel;
    [SerializeField] private Text m_NormalCostText;
    #endregion

    #region Ref
    //--------------------------------------------------------------------------
    [Header("Ref")]
    [SerializeField] private TG_BattleSceneManager m_BattleSceneManager;
    [SerializeField] private TG_SO_BattleResources m_PlayerResource;
    [SerializeField] private TG_SO_Persistents m_Persistents;
    [SerializeField] private TG_SO_BattleSceneDebugger m_Debugger;
    #endregion

    #region Delegate
    //--------------------------------------------------------------------------
    [Header("Delegate")]
    private Action<int> m_MuliganAction;
    #endregion

    #region Counter
    //--------------------------------------------------------------------------
    [Header("Counter")]
    private float m_CurrentCooldown; // NOTE: current chooldown time. after time = 0 display free mulligan.
    /// <summary>
    /// Reads return the stored base run through both sides' summed cooldown mods and clamped at
    /// zero, while writes store the raw base, so a read after a write can differ from what was
    /// written.
    /// </summary>
    public float CurrentCooldown
    {
        get
        {
            float statFlatMod = m_PlayerGlobalStatsMod.MulliganCooldownIncreaseMod + m_EnemyGlobaStatsMod.MulliganCooldownIncreaseMod;
            float statPercentMod = m_PlayerGlobalStatsMod.MulliganCooldownMultiplyMod + m_EnemyGlobaStatsMod.MulliganCooldownMultiplyMod;
            float value = TG_Stat.GetModifiedStats(statFlatMod, statPercentMod, m_CurrentCooldown);

            value = Mathf.Max(0, value);
            return value;
        }
        set
        {
            m_CurrentCooldown = value;
        }
    }

    private float m_CooldownCounter;
    /// <summary>
    /// Remaining cooldown time; any value above zero means the button is on cooldown and charges
    /// the cooldown price.
    /// </summary>
    public float CooldownCounter
    {
        get => m_CooldownCounter;
        set { m_CooldownCounter = value; }
    }

    private float m_CurrentCooldownPrice; // NOTE: used by fixed update. needs float to be decremented, int doesnt work.
    /// <summary>
    /// FixedUpdate decrements the backing field directly, so the decay acts on the base before the
    /// cost mods apply.
    /// </summary>
    public float CurrentCooldownPrice
    {
        get
        {
            float statFlatMod = m_PlayerGlobalStatsMod.MulliganCostIncreaseMod + m_EnemyGlobaStatsMod.MulliganCostIncreaseMod;
            float statPercentMod = m_PlayerGlobalStatsMod.MulliganCostMultiplyMod + m_EnemyGlobaStatsMod.MulliganCostMultiplyMod;
            float value = TG_Stat.GetModifiedStats(statFlatMod, statPercentMod, m_CurrentCooldownPrice);

            value = Mathf.Max(0, value);
            return value;
        }
        set
        {
            m_CurrentCooldownPrice = value;
        }
    }

    private int m_CurrentNormalPrice;
    /// <summary>
    /// Uses the same cost mods as the cooldown price and truncates, e.g. a modified 7.9 reads as 7.
    /// </summary>
    public int CurrentNormalPrice
    {
        get
        {
            float statFlatMod = m_PlayerGlobalStatsMod.MulliganCostIncreaseMod + m_EnemyGlobaStatsMod.MulliganCostIncreaseMod;
            float statPercentMod = m_PlayerGlobalStatsMod.MulliganCostMultiplyMod + m_EnemyGlobaStatsMod.MulliganCostMultiplyMod;
            float value = TG_Stat.GetModifiedStats(statFlatMod, statPercentMod, m_CurrentNormalPrice);

            value = Mathf.Max(0, value);
            return (int)value;
        }
        set
        {
            m_CurrentNormalPrice = value;
        }
    }

    private int m_MulliganUsageCounter; // NOTE : how many times player has clicked mulligan button in this stage.
    public int MulliganUsageCounter
    {
        get => m_MulliganUsageCounter;
        set { m_MulliganUsageCounter = value; }
    }

    private float m_DecrementalValue = 0; // NOTE: decremental value of price per frame.
    /// <summary>
    /// Example: price 10, cooldown 5s and fixedDeltaTime 0.02 give 10 / 5 * 0.02 = 0.04 per step,
    /// and 250 steps over 5s bring the base down by 10 across a full cooldown.
    /// </summary>
    public float DecrementalValue
    {
        get => m_DecrementalValue;
        set { m_DecrementalValue = value; }
    }

    private bool m_PauseUpdate = false;
    /// <summary>
    /// Holds the button's interactable state from OnMulliganStart until OnMulliganCompleted
    /// restores it.
    /// </summary>
    private bool m_ButtonBeforePauseInteractableState;

    #endregion
    //--------------------------------------------------------------------------
    private void Awake()
    {
        // Clicks and InvokeMulligan both reach InvokeButton through this listener.
        m_MainButton.onClick.AddListener(InvokeButton);
    }
    private void Start()
    {
        if (m_Debugger.m_Mulligan_DebugMode)
        {
            m_MulliganParameter = m_Debugger.m_MulliganParameter;
        }
        else
        {
            m_MulliganParameter = m_Persistents.m_ChoosenCommanderData.MulliganParameter;
        }

        CurrentCooldown = m_MulliganParameter.Cooldown;
        // The counter starts at the full cooldown, so the button begins on cooldown whenever that
        // cooldown is above zero.
        CooldownCounter = CurrentCooldown;

        CurrentCooldownPrice = m_MulliganParameter.CooldownPrice;
        CurrentNormalPrice = m_MulliganParameter.NormalPrice;

        // A panel hidden here for a price of zero or less is never shown again, because
        // SetCooldownUIVisibility only toggles panels whose price is above zero.
        if (m_MulliganParameter.CooldownPrice <= 0)
        {
            m_CooldownCostPanel.SetActive(false);
        }
        if (m_MulliganParameter.NormalPrice <= 0)
        {
            m_NormalCostPanel.SetActive(false);
        }

        if (m_MulliganParameter.ReduceCooldownPrice)
        {
            // Computed from the modified values read through the properties.
            DecrementalValue = CurrentCooldownPrice / CurrentCooldown * Time.fixedDeltaTime;
        }
    }
    private void Update()
    {
        // Skipped while a mulligan is in progress or the battle scene is paused.
        if(!m_PauseUpdate && !m_BattleSceneManager.IsPaused)
        {
            if (CooldownCounter > 0)
            {
                CooldownCounter -= Time.deltaTime;

                // Fill is the remaining fraction of the current cooldown.
                UpdateOverlay(CooldownCounter, CurrentCooldown);
            }
            else if (CooldownCounter <= 0)
            {
                // Once the timer ends, it is clamped to zero and the cooldown UI is hidden every
                // frame.
                CooldownCounter = 0;
                SetCooldownUIVisibility(false);
            }

            // Releasing Space acts like a click, but not while a card is being dragged or while
            // the button is not interactable.
            if (Input.GetKeyUp(KeyCode.Space))
            {
                if (!TG_PlayerBaseManager.Instance.IsDraggingCard)
                {
                    if (m_MainButton.interactable)
                    {
                        InvokeButton();
                    }
                }
            }
        }       
    }
    private void FixedUpdate()
    {
        // Checks only m_PauseUpdate, not the battle scene pause, and sets interactable every step;
        // OnMulliganStart therefore needs the pause flag for its disable to last.
        if (!m_PauseUpdate)
        {
            if (IsOnCooldown())
            {
                if (m_MulliganParameter.ReduceCooldownPrice)
                {
                    m_CurrentCooldownPrice -= DecrementalValue;
                }

                // The text shows the rounded price, while the mana check compares the unrounded
                // one.
                m_CooldownCostText.text = Mathf.RoundToInt(CurrentCooldownPrice).ToString();

                if (CurrentCooldownPrice > m_PlayerResource.GetCurrentMana())
                {
                    m_CooldownCostText.color = Color.red;
                    m_MainButton.interactable = false;
                }
                else
                {
                    m_CooldownCostText.color = Color.white;
                    m_MainButton.interactable = true;
                }
            }
            else
            {
                // After the cooldown, the normal price is shown and checked against mana the same
                // way.
                m_NormalCostText.text = CurrentNormalPrice.ToString();

                if (CurrentNormalPrice > m_PlayerResource.GetCurrentMana())
                {
                    m_NormalCostText.color = Color.red;
                    m_MainButton.interactable = false;
                }
                else
                {
                    m_NormalCostText.color = Color.white;
                    m_MainButton.interactable = true;
                }
            }
        }        
    }
    //--------------------------------------------------------------------------
    private void OnEnable()
    {
        // Handlers are subscribed only while enabled. Only the cooldown events are handled; prices
        // need no handler because they are read through the properties each step.
        m_PlayerGlobalStatsMod.OnMulliganCooldownIncreaseChanged += M_PlayerGlobalStatsMod_OnMulliganCooldownIncreaseChanged;
        m_PlayerGlobalStatsMod.OnMulliganCooldownMultiplyChanged += M_PlayerGlobalStatsMod_OnMulliganCooldownMultiplyChanged;
        m_EnemyGlobaStatsMod.OnMulliganCooldownIncreaseChanged += M_EnemyGlobaStatsMod_OnMulliganCooldownIncreaseChanged;
        m_EnemyGlobaStatsMod.OnMulliganCooldownMultiplyChanged += M_EnemyGlobaStatsMod_OnMulliganCooldownMultiplyChanged;
    }
    private void OnDisable()
    {
        m_PlayerGlobalStatsMod.OnMulliganCooldownIncreaseChanged -= M_PlayerGlobalStatsMod_OnMulliganCooldownIncreaseChanged;
        m_PlayerGlobalStatsMod.OnMulliganCooldownMultiplyChanged -= M_PlayerGlobalStatsMod_OnMulliganCooldownMultiplyChanged;
        m_EnemyGlobaStatsMod.OnMulliganCooldownIncreaseChanged -= M_EnemyGlobaStatsMod_OnMulliganCooldownIncreaseChanged;
        m_EnemyGlobaStatsMod.OnMulliganCooldownMultiplyChanged -= M_EnemyGlobaStatsMod_OnMulliganCooldownMultiplyChanged;
    }

    private void M_PlayerGlobalStatsMod_OnMulliganCooldownIncreaseChanged(object sender, MulliganCooldownArgs e)
    {
        Debug.Log("CooldownCounter Before : " + CooldownCounter);
        // A flat change moves the running timer by the same amount, e.g. +2 turns 3s left into 5s.
        CooldownCounter += e.m_ValueDiff;
        Debug.Log("CooldownCounter after : " + CooldownCounter);
    }
    private void M_PlayerGlobalStatsMod_OnMulliganCooldownMultiplyChanged(object sender, MulliganCooldownArgs e)
    {
        Debug.Log("CooldownCounter Before : " + CooldownCounter);
        // A percent change scales the remaining time, e.g. 4s left with a diff of 0.25 becomes 5s.
        CooldownCounter += CooldownCounter * e.m_ValueDiff;
        Debug.Log("CooldownCounter after : " + CooldownCounter);
    }
    private void M_EnemyGlobaStatsMod_OnMulliganCooldownIncreaseChanged(object sender, MulliganCooldownArgs e)
    {
        Debug.Log("CooldownCounter Before : " + CooldownCounter);
        CooldownCounter += e.m_ValueDiff;
        Debug.Log("CooldownCounter after : " + CooldownCounter);
    }
    private void M_EnemyGlobaStatsMod_OnMulliganCooldownMultiplyChanged(object sender, MulliganCooldownArgs e)
    {
        // The enemy handlers mirror the player ones; this one also logs the modified cooldown
        // before and after.
        Debug.Log("CooldownCounter Before : " + CooldownCounter);
        Debug.Log("CooldownTime Before : " + CurrentCooldown);
        CooldownCounter += CooldownCounter * e.m_ValueDiff;
        Debug.Log("CooldownCounter after : " + CooldownCounter);
        Debug.Log("CooldownTime after : " + CurrentCooldown);
    }
    //--------------------------------------------------------------------------
    public void AssignAction(Action<int> mulliganAction)
    {
        // Must be set before the first click, since InvokeButton calls the action without a null
        // check.
        m_MuliganAction = mulliganAction;
    }

    public void OnMulliganStart()
    {
        // Pausing stops FixedUpdate from resetting interactable and Update from running the timer
        // while the mulligan is in progress.
        m_PauseUpdate = true;
        m_ButtonBeforePauseInteractableState = m_MainButton.interactable;
        m_MainButton.interactable = false;

        
    }

    public void OnMulliganCompleted()
    {
        m_PauseUpdate = false;
        m_MainButton.interactable = m_ButtonBeforePauseInteractableState;
    }

    public void InvokeMulligan()
    {
        if (m_MainButton.interactable)
        {
            // Goes through onClick so every listener runs, not only InvokeButton.
            m_MainButton.onClick.Invoke();
        }
    }

    private void InvokeButton()
    {
        TG_AudioManager.Instance.PlayGenericButton();

        // The price tier is chosen before the counter is reset below, so a click during cooldown
        // pays the cooldown price.
        if (IsOnCooldown())
        {
            m_MuliganAction(Mathf.RoundToInt(CurrentCooldownPrice));
        }
        else
        {
            m_MuliganAction(Mathf.RoundToInt(CurrentNormalPrice));
        }

        MulliganUsageCounter++;

        // Order matters: UpdateMulliganPrice derives the per-step decay from CurrentCooldown, so
        // the cooldown must be raised first.
        UpdateCooldown();
        UpdateMulliganPrice();

        // Restarts the timer from the new modified cooldown; with a cooldown of zero the cooldown
        // UI stays hidden.
        CooldownCounter = CurrentCooldown;

        if(CooldownCounter > 0)
        {
            SetCooldownUIVisibility(true);
        }
        
    }
    private bool IsOnCooldown()
    {
        return CooldownCounter > 0;
    }
    //--------------------------------------------------------------------------

    private void UpdateMulliganPrice()
    {
        // Recomputed from the base on each use, which also restores a price that had decayed.
        // Example: base 4 and increment 2 give 4 + 2 * 3 = 10 after the third use.
        CurrentCooldownPrice = m_MulliganParameter.CooldownPrice + (m_MulliganParameter.CooldownPriceIncrementalValue * MulliganUsageCounter);
        CurrentNormalPrice = m_MulliganParameter.NormalPrice + (m_MulliganParameter.NormalPriceIncrementalValue * MulliganUsageCounter);
        if (m_MulliganParameter.ReduceCooldownPrice)
        {
            DecrementalValue = CurrentCooldownPrice / CurrentCooldown * Time.fixedDeltaTime;
        }
    }
    private void UpdateCooldown()
    {
        // Example: a base of 10s and an increment of 2s make the base 16s after the third use,
        // before mods.
        CurrentCooldown = m_MulliganParameter.Cooldown + (m_MulliganParameter.CooldownIncrementalValue * MulliganUsageCounter);
    }
    //--------------------------------------------------------------------------
    private void UpdateOverlay(float timeCounter, float initialTime)
    {
        // E.g. 3s left of a 12s cooldown gives a fill of 0.25.
        float value = timeCounter / initialTime;
        m_OverlayTimerImage.fillAmount = value;
    }

    private void SetCooldownUIVisibility(bool onCooldown)
    {
        // The overlay shows only during cooldown, and the two cost panels swap: the cooldown panel
        // shows while on cooldown, the normal panel otherwise.
        m_OverlayImage.gameObject.SetActive(onCooldown);
        m_OverlayTimerImage.gameObject.SetActive(onCooldown);

        if(m_MulliganParameter != null)
        {
            if (m_MulliganParameter.CooldownPrice > 0)
            {
                m_CooldownCostPanel.SetActive(onCooldown);
            }

            if (m_MulliganParameter.NormalPrice > 0)
            {
                m_NormalCostPanel.SetActive(!onCooldown);
            }
        }      
    }
}
