/*
 * Tracks whether the player is on keyboard/mouse or a gamepad, switches cursor visibility and UI
 * focus when that changes, and routes gamepad presses to other singletons according to the current
 * screen state. Each OnGUI pass (once initialized is set) checks for input from the other kind of
 * device and, through the CurrentTypeControllerState setter, runs the matching mode switch and
 * notifies InputChangedFunction. ControllerUpdateFunction drives HandlerControllerPress, which
 * edge-detects directions with latch flags and buttons with WasPressed/WasReleased, then
 * dispatches on currentState. Other code must keep currentState current through
 * ChangeStateController and supply the selected settings row, save slot and battle scene manager
 * through the setters. Awake builds the action set before OnEnable forces keyboard mode, and
 * OnDisable destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using InControl;
using _Scripts.Utility;
using Rensarex.FFT.IsometricCamera;
using _Scripts.Utility.Object_Pooling;

[DisallowMultipleComponent]
public class TG_ControllerInputManager : MyTools_GenericSingleton<TG_ControllerInputManager>
{
    /// <summary>
    /// A zero hotspot makes the top-left pixel of both cursor textures the click point.
    /// </summary>
    private Vector2 cursorHotspotPos = Vector2.zero;
    /// <summary>
    /// The two textures are swapped by CheckActiveController on left mouse down and up, but only
    /// while in keyboard mode.
    /// </summary>
    [Header("Cursor")]
    [SerializeField]
    private Texture2D cursorDefault;
    [SerializeField]
    private Texture2D cursorClick;

    /// <summary>
    /// Gates OnGUI: Awake clears it, so device detection stays off until something else sets it to
    /// true.
    /// </summary>
    public bool initialized;

    /// <summary>
    /// Latches for the left-stick/d-pad axes: the first frame past the threshold fires the Pressed
    /// callback once, later frames fire the Hold callback only on InControl repeats, and the latch
    /// clears only when both directions of that axis drop below threshold.
    /// </summary>
    private bool horiButtonPressed;
    private bool vertButtonPressed;
    /// <summary>
    /// Same latching for the right stick, kept apart so left and right sticks can be held at once
    /// without blocking each other.
    /// </summary>
    private bool rightStickHoriButtonPressed;
    private bool rightStickVertButtonPressed;
    /// <summary>
    /// Release flags make the release callback run once when the stick returns to centre; the
    /// vertical flag is set by up or down presses, the horizontal flag only by a rightward press.
    /// </summary>
    private bool rightStickVertReleaseFlag;
    private bool rightStickHoriReleaseFlag;
    /// <summary>
    /// Cleared while RB is held in battle and restored when RB is released.
    /// </summary>
    public bool enableCameraControl = true;
    public bool isLoadingGame;
    /// <summary>
    /// Called with the active device's style after every switch made through the property setter;
    /// DisableInput clears it.
    /// </summary>
    public InputChanged InputChangedFunction;
    public InControl.InControlManager inControlManager;
    public InControl.InControlInputModule inControlInputModule;
    /// <summary>
    /// Created in Awake by InitController and destroyed in OnDisable.
    /// </summary>
    public JoystickPlayerAction playerActions;
    public enum ControllerType
    {
        KEYBOARD,
        JOYSTICK
    }
    public delegate void InputChanged(InputDeviceStyle controllers);
    /// <summary>
    /// The screen or mode the game is in; every dispatch method branches on it, and a state with no
    /// branch in a given handler makes that input do nothing.
    /// </summary>
    public enum State
    {
        MAIN_MENU,
        SETTINGS_MAIN_MENU,
        DISCLAIMER_SHOW,
        ALMANAC,
        CREDITS,
        PATCH_NOTES,
        PRESS_ANY_KEY,
        SELECT_SAVE_DATA,
        CONFIRM_DELETE_DATA,
        CONFIRM_LOAD_OLDER_DATA,
        SELECT_COMMANDER,
        SELECT_SCENARIO,
        INVENTORY_MAIN_MENU,
        CARD_DETAIL_MAIN_MENU,
        NODE_SELECT,
        DIALOGUE,
        SELECTING_CHOICE,
        RESTING,
        INVENTORY_WORLD_MAP,
        SHOP_WORLD_MAP,
        SETTING_WORLD_MAP,
        SCOUTING,
        LOADING,
        CAMERA_PANNING,
        SHOW_OBJECTIVE,
        INVENTORY_IN_GAME,
        PAUSE_IN_GAME,
        SETTINGS_IN_GAME,

        NORMAL_IN_GAME,
        CONFIRM_SURRENDER,
        CONFIRM_MAIN_MENU,
        CASTING_SPELL,
        CONFIRM_PLAY_CARD,
        POP_UP_CONFIRMATION,
        POP_UP_LOAD,
        TWEENING,
        INIT_SCREEN,
        NEGATIVE,
    }
    /// <summary>
    /// No handler or focus rule branches on TWEENING, so input is ignored until
    /// ChangeStateController sets another state.
    /// </summary>
    public State currentState = State.TWEENING;
    /// <summary>
    /// The settings row whose previous/next buttons left and right drive in SETTINGS_MAIN_MENU; set
    /// through SetSelectedSettingHandler.
    /// </summary>
    [SerializeField] private TG_SettingsUIItem selectedSettingHandler;
    /// <summary>
    /// The save slot whose delete button X triggers in SELECT_SAVE_DATA; null means X does nothing.
    /// </summary>
    [SerializeField] private TG_SaveSlotButton selectedSaveSlotButton;

    /// <summary>
    /// Receives default focus when a gamepad takes over in SETTINGS_IN_GAME.
    /// </summary>
    [SerializeField] private TG_SettingsUI settingsUIInGame;

    /// <summary>
    /// Supplied by SetBattleSceneManager; YButtonPressed and PauseButtonPressed check it for null
    /// before use.
    /// </summary>
    private TG_BattleSceneManager battleSceneManager;
    /// <summary>
    /// Filled in OnEnable, e.g. a 1920x1080 screen gives (960, 540, 0).
    /// </summary>
    public Vector3 SCREEN_CENTER_POINT = Vector3.zero;
    /// <summary>
    /// The serialized default is overwritten to KEYBOARD by OnEnable, so the game always starts in
    /// keyboard mode.
    /// </summary>
    [SerializeField] private ControllerType currentTypeController = ControllerType.JOYSTICK;

    /// <summary>
    /// Assigning runs the full mode switch every time, even when the value is unchanged.
    /// </summary>
    public ControllerType CurrentTypeControllerState
    {
        get => currentTypeController;
        set
        {
            currentTypeController = value;
            OnControllerChanged(currentTypeController, InputManager.ActiveDevice);
        }
    }
    /// <summary>
    /// Applies cursor and focus changes for the new mode, then notifies the listener with the
    /// device style InControl reports for the active device.
    /// </summary>
    void OnControllerChanged ( ControllerType controllerType, InputDevice inputDevice ) {
        if ( controllerType == ControllerType.JOYSTICK ) {
            SetToJoyStickJoystickMode();
        } else {
            SetControllerToKeyboardMode();
        }
        if ( InputChangedFunction != null ) {
            InputChangedFunction( inputDevice.DeviceStyle );
        }
    }
    /// <summary>
    /// Hides the cursor and then gives UI focus so gamepad navigation has a starting element.
    /// </summary>
    void SetToJoyStickJoystickMode () {
        currentTypeController = ControllerType.JOYSTICK;
        HandleActiveController();
        SetJoyStickInputModule();
        Debug.Log( "switched to Joystick!" );
    }
    void SetJoyStickInputModule ( ) {
        CheckPluggedInState();
    }
    /// <summary>
    /// Shows the cursor and clears UI focus so no button stays highlighted under mouse control.
    /// </summary>
    void SetControllerToKeyboardMode () {
        currentTypeController = ControllerType.KEYBOARD;
        Debug.Log( "switched to KB/mouse!" );
        HandleActiveMouseKeyboard();
    }
    /// <summary>
    /// Picks the default focused element for the current state; states not listed leave the
    /// EventSystem selection as it is.
    /// </summary>
    public void CheckPluggedInState () {
        if ( currentState == State.DISCLAIMER_SHOW ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.bannerTextInfoUI.okButton.Select();

        } else if ( currentState == State.MAIN_MENU ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.newGameButton.Select();

        } else if ( currentState == State.SETTINGS_MAIN_MENU ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.settingsUI.SelectGraphicQuality();

        } else if ( currentState == State.SELECT_SAVE_DATA ) {
            // Focuses the first slot, so the slot list must hold at least one entry here or the
            // index throws.
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.saveSlotUI.saveSlotButtonList[0].MainButton.Select();

        } else if ( currentState == State.CONFIRM_DELETE_DATA ) {
            // Confirmation dialogs default to No, so a stray A press after switching devices does
            // not confirm.
            MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.NoButton.Select();

        } else if ( currentState == State.CONFIRM_LOAD_OLDER_DATA ) {
            MyTools_GenericSingleton<TG_ConfirmationUI>.Instance.NoButton.Select();

        } else if ( currentState == State.SELECT_COMMANDER ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.commanderSelectionUI.SelectCommanderDefault();

        } else if ( currentState == State.SELECT_SCENARIO ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.commanderSelectionUI.StarterDeckButton.Select();

        } else if ( currentState == State.INVENTORY_MAIN_MENU || currentState == State.ALMANAC ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.playerInventoryUI.CheckControllerState();

        } else if ( currentState == State.SETTINGS_IN_GAME ) {
            settingsUIInGame.SelectGraphicQuality();

        } else if ( currentState == State.NODE_SELECT ) {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.currentNode.SelectNextNode();

        } else if ( currentState == State.DIALOGUE ) {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.eventUI.ControllerCheck();

        } else if ( currentState == State.SCOUTING ) {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.enemyInfoUI.SelectStartBattle();
        }
    }

    /// <summary>
    /// A locked cursor is also centred and confined by Unity, so the hidden pointer cannot hover or
    /// click UI.
    /// </summary>
    public void HandleActiveController () {
        // hide cursor
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        CheckPluggedInState();
    }

    public void HandleActiveMouseKeyboard () {
        // show cursor
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

        // Clearing the selection removes gamepad highlight so mouse hover alone decides what is
        // highlighted.
        EventSystem.current.SetSelectedGameObject( null );

        CheckRemovedState();
    }

    void CheckRemovedState () {
    }

    /// <summary>
    /// Watches only for input from the device type not currently in use, so staying on one device
    /// never re-triggers a switch.
    /// </summary>
    void CheckActiveController () {
        if ( currentTypeController == ControllerType.JOYSTICK ) {
            if ( ListenKeyboard() ) {
                CurrentTypeControllerState = ControllerType.KEYBOARD;
            }
        } else if ( currentTypeController == ControllerType.KEYBOARD ) {
            // Swaps to the click texture while the left button is held and back on release.
            if ( Input.GetMouseButtonDown( 0 ) ) {
                Cursor.SetCursor( cursorClick, cursorHotspotPos, CursorMode.Auto );
            }
            if ( Input.GetMouseButtonUp( 0 ) ) {
                Cursor.SetCursor( cursorDefault, cursorHotspotPos, CursorMode.Auto );
            }

            if ( ListenControllers() ) {
                CurrentTypeControllerState = ControllerType.JOYSTICK;
            }
        }
    }


    /// <summary>
    /// Any non-zero reading counts as gamepad use; only InputManager.ActiveDevice, the device
    /// InControl currently treats as active, is examined.
    /// </summary>
    public bool ListenControllers () {
        if ( InputManager.ActiveDevice.LeftStick.X != 0f ||
            InputManager.ActiveDevice.LeftStick.Y != 0f ||
            InputManager.ActiveDevice.RightStick.Value.x != 0f ||
            InputManager.ActiveDevice.RightStick.Value.y != 0f ||
            InputManager.ActiveDevice.DPadX.Value != 0f ||
            InputManager.ActiveDevice.DPadY.Value != 0f ||
            InputManager.ActiveDevice.AnyButton.Value != 0f ||
            InputManager.ActiveDevice.RightBumper.Value != 0f ||
            InputManager.ActiveDevice.LeftBumper.Value != 0f ||
            InputManager.ActiveDevice.LeftTrigger.Value != 0f ||
            InputManager.ActiveDevice.RightTrigger.Value != 0f ||
            InputManager.ActiveDevice.Command.Value != 0f ||
            InputManager.ActiveDevice.LeftStickButton.Value != 0f ||
            InputManager.ActiveDevice.RightStickButton.Value != 0f ) {
            Debug.Log( "joystick axis pressed" );
            return true;
        }
        return false;
    }

    /// <summary>
    /// Event.current is only set by Unity during OnGUI, which is where CheckActiveController calls
    /// this; elsewhere it returns false.
    /// </summary>
    public bool ListenKeyboard () {
        if ( Event.current != null ) {
            if ( Event.current.isKey || Event.current.isMouse ) {
                return true;

            }

            // Any mouse movement counts; the axis names must exist in the project's Input Manager,
            // since Input.GetAxis throws for undefined names.
            if ( Input.GetAxis( "mouse x" ) != 0 || Input.GetAxis( "mouse y" ) != 0 ) {
                return true;
            }
        }
        return false;
    }

    void Start () {
    }

    /// <summary>
    /// Unity can call OnGUI several times per frame (layout and repaint events), so detection may
    /// run more than once per frame.
    /// </summary>
    void OnGUI () {
        if ( !initialized ) {
            return;
        }
        CheckActiveController();
    }

    void Update () {
    }
    /// <summary>
    /// Gamepad dispatch runs only in JOYSTICK mode; elapsedTime is not read here.
    /// </summary>
    void ControllerUpdateFunction ( float elapsedTime ) {
        if ( currentTypeController == ControllerType.JOYSTICK ) {
            HandlerControllerPress();
        }
    }
    /// <summary>
    /// Checks every control of playerActions each call and turns raw values into press, hold and
    /// release callbacks, which then act by currentState.
    /// </summary>
    void HandlerControllerPress () {
        #region Up and Down Handler
        // Up is tested before Down, so if both read over 0.5 only Up fires. Example: Up at 0.6
        // sets the latch and calls UpButtonPressed; while held only WasRepeated frames call
        // UpHoldButtonPressed; at 0.3 the latch clears.
        if ( playerActions.Up.RawValue >= 0.5f ) {
            if ( !vertButtonPressed ) {
                vertButtonPressed = true;
                UpButtonPressed();
            } else {
                if ( playerActions.Up.WasRepeated ) {
                    UpHoldButtonPressed();
                }
            }
        } else if ( playerActions.Down.RawValue >= 0.5f ) {
            if ( !vertButtonPressed ) {
                vertButtonPressed = true;
                DownButtonPressed();
            } else {
                if ( playerActions.Down.WasRepeated ) {
                    DownHoldButtonPressed();
                }
            }
        } else {
            vertButtonPressed = false;
        }

        #endregion Up and Down Handler

        #region Left and Right Handler

        // Horizontal needs 0.9, near full tilt, where vertical needs 0.5, so a diagonal push tends
        // to register as vertical only.
        if ( playerActions.Left.RawValue >= 0.9f ) {
            if ( !horiButtonPressed ) {
                horiButtonPressed = true;
                LeftButtonPressed();
            } else {
                if ( playerActions.Left.WasRepeated ) {
                    LeftHoldButtonPressed();
                }
            }
        } else if ( playerActions.Right.RawValue >= 0.9f ) {
            if ( !horiButtonPressed ) {
                horiButtonPressed = true;
                RightButtonPressed();
            } else {
                if ( playerActions.Right.WasRepeated ) {
                    RightHoldButtonPressed();
                }
            }
        } else {
            horiButtonPressed = false;
        }

        #endregion

        #region Right Stick

        // Right-stick thresholds are strict (> 0.9), so exactly 0.9 does not count.
        if ( playerActions.RSStick.Right.RawValue > 0.9f ) {
            if ( !rightStickHoriButtonPressed ) {
                rightStickHoriButtonPressed = true;
                rightStickHoriReleaseFlag = true;
                RightStickRightPressed();
            } else {
                if ( playerActions.RSStick.Right.WasRepeated ) {
                    RightStickRightHold();
                }
            }
        } else if ( playerActions.RSStick.Left.RawValue > 0.9f ) {
            if ( !rightStickHoriButtonPressed ) {
                rightStickHoriButtonPressed = true;
                RightStickLeftPressed();
            } else {
                if ( playerActions.RSStick.Left.WasRepeated ) {
                    RightStickLeftHold();
                }
            }
        } else {
            // Stick back near centre horizontally: unlatch and fire the release callback once if
            // one is pending.
            rightStickHoriButtonPressed = false;

            if ( rightStickHoriReleaseFlag ) {
                rightStickHoriReleaseFlag = false;
                RightStickHoriRelease();
            }
        }

        if ( playerActions.RSStick.Up.RawValue > 0.9f ) {
            if ( !rightStickVertButtonPressed ) {
                rightStickVertButtonPressed = true;
                rightStickVertReleaseFlag = true;
                RightStickUpPressed();
            } else {
                if ( playerActions.RSStick.Up.WasRepeated ) {
                    RightStickUpHold();
                }
            }
        } else if ( playerActions.RSStick.Down.RawValue > 0.9f ) {
            if ( !rightStickVertButtonPressed ) {
                rightStickVertButtonPressed = true;
                rightStickVertReleaseFlag = true;
                RightStickDownPressed();
            } else {
                if ( playerActions.RSStick.Down.WasRepeated ) {
                    RightStickDownHold();
                }
            }
        } else {
            // The vertical release is what clears the world-map scroll flags set by up/down
            // presses.
            rightStickVertButtonPressed = false;

            if ( rightStickVertReleaseFlag ) {
                rightStickVertReleaseFlag = false;
                RightStickVertRelease();
            }
        }

        #endregion Right Stick

        RightStickMultiValueHandler();

        #region A Button
        // WasPressed and WasReleased are single-frame edges, so each press or release fires once;
        // a press and release on the same frame fire only the press.
        if ( playerActions.AButton.WasPressed ) {
            AButtonPressed();

        } else if ( playerActions.AButton.WasReleased ) {
            AButtonReleased();

        }
        #endregion

        #region B Button
        if ( playerActions.BButton.WasPressed ) {
            BButtonPressed();

        } else if ( playerActions.BButton.WasReleased ) {
            BButtonReleased();
        }
        #endregion

        #region Y Button
        if ( playerActions.YButton.WasPressed ) {
            YButtonPressed();

        } else if ( playerActions.YButton.WasReleased ) {
            YButtonReleased();
        }
        #endregion

        #region X Button
        if ( playerActions.XButton.WasPressed ) {
            XButtonPressed();

        } else if ( playerActions.XButton.WasReleased ) {
            XButtonReleased();
        }
        #endregion

        #region LT 
        if ( playerActions.LTButton.WasPressed ) {
            LeftTriggerPressed();

        } else if ( playerActions.LTButton.WasReleased ) {
            LeftTriggerReleased();

        }
        #endregion

        #region RT
        if ( playerActions.RTButton.WasPressed ) {
            RightTriggerPressed();

        } else if ( playerActions.RTButton.WasReleased ) {
            RightTriggerReleased();
        }
        #endregion

        #region LB
        if ( playerActions.LBButton.WasPressed ) {
            LeftBumperPressed();

        } else if ( playerActions.LBButton.WasReleased ) {
            LeftBumperReleased();

        }
        #endregion

        #region RB
        if ( playerActions.RBButton.WasPressed ) {
            RightBumperPressed();

        } else if ( playerActions.RBButton.WasReleased ) {
            RightBumperReleased();
        }
        #endregion


        #region Pause Button
        if ( playerActions.Pause.WasPressed ) {
            PauseButtonPressed();

        } else if ( playerActions.Pause.WasReleased ) {
            PauseButtonReleased();

        }
        #endregion

        #region Select Button

        if ( playerActions.Select.WasPressed ) {
            SelectButtonPressed();

        } else if ( playerActions.Select.WasReleased ) {
            SelectButtonReleased();
        }
        #endregion

    }

    void RightStickMultiValueHandler () {
    }

    #region RIGHT STICK

    /// <summary>
    /// One camera rotation per push in battle, as the matching Hold handler does nothing.
    /// </summary>
    void RightStickLeftPressed () {
        if ( currentState == State.NORMAL_IN_GAME ) {
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._RotateLeft();
        }
    }

    void RightStickLeftHold () {

    }

    void RightStickRightPressed () {
        if ( currentState == State.NORMAL_IN_GAME ) {
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._RotateRight();
        }
    }

    void RightStickRightHold () {

    }

    void RightStickHoriRelease () {

    }

    /// <summary>
    /// In battle this zooms in; on the world map it sets the scroll-up flag and clears scroll-down
    /// first, so only one direction is set at a time.
    /// </summary>
    void RightStickUpPressed () {
        switch ( currentState ) {
            case State.NORMAL_IN_GAME:
                MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._ZoomIn();
                break;
            case State.NODE_SELECT:
                MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerDownPressed = false;
                MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerUpPressed = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Holding repeats the zoom or keeps the scroll flag set at InControl's repeat rate.
    /// </summary>
    void RightStickUpHold () {
        switch ( currentState ) {
            case State.NORMAL_IN_GAME:
                MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._ZoomIn();
                break;
            case State.NODE_SELECT:
                MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerUpPressed = true;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Mirror of RightStickUpPressed: zoom out in battle, scroll-down flag on the world map.
    /// </summary>
    void RightStickDownPressed () {
        switch ( currentState ) {
            case State.NORMAL_IN_GAME:
                MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._ZoomOut();
                break;
            case State.NODE_SELECT:
                MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerUpPressed = false;
                MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerDownPressed = true;
                break;
            default:
                break;
        }
    }

    void RightStickDownHold () {
        switch ( currentState ) {
            case State.NORMAL_IN_GAME:
                MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._ZoomOut();
                break;
            case State.NODE_SELECT:
                MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerDownPressed = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs whatever the state, so the TG_WorldMap singleton is reached even outside the world map.
    /// </summary>
    void RightStickVertRelease () {
        MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerDownPressed = false;
        MyTools_GenericSingleton<TG_WorldMap>.Instance.controllerUpPressed = false;
    }

    #endregion RIGHT STICK


    #region UP DOWN RELEASE

    void UpButtonPressed () {

    }

    void UpHoldButtonPressed () {

    }

    void DownButtonPressed () {

    }

    void DownHoldButtonPressed () {

    }

    #endregion

    #region LEFT RIGHT

    /// <summary>
    /// Right steps the selected settings row forward in the main-menu settings; holding keeps
    /// stepping on each repeat.
    /// </summary>
    void RightButtonPressed () {
        switch ( currentState ) {
            case State.SETTINGS_MAIN_MENU:
                OptionPlusMinusButtonHandler( true );
                break;
            default:
                break;
        }
    }

    void RightHoldButtonPressed () {
        switch ( currentState ) {
            case State.SETTINGS_MAIN_MENU:
                OptionPlusMinusButtonHandler( true );
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Left steps the selected settings row back, with the same repeat behaviour as Right.
    /// </summary>
    void LeftButtonPressed () {
        switch ( currentState ) {
            case State.SETTINGS_MAIN_MENU:
                OptionPlusMinusButtonHandler( false );
                break;
            default:
                break;
        }
    }

    void LeftHoldButtonPressed () {
        switch ( currentState ) {
            case State.SETTINGS_MAIN_MENU:
                OptionPlusMinusButtonHandler( false );
                break;
            default:
                break;
        }
    }

    #endregion

    #region A BUTTON 

    /// <summary>
    /// In CONFIRM_PLAY_CARD, A passes false where B passes true to the same
    /// FinishDragCurrentPlayingCard call.
    /// </summary>
    void AButtonPressed () {
        switch ( currentState ) {
            case State.NORMAL_IN_GAME:
                MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DragSelectedCardController();
                break;
            case State.CONFIRM_PLAY_CARD:
                MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.FinishDragCurrentPlayingCard( false );
                break;
        }
    }

    void AButtonReleased () {

    }

    #endregion

    #region B BUTTON 

    /// <summary>
    /// B acts as back or cancel for each screen; invoking a button's onClick runs the same
    /// listeners a mouse click would.
    /// </summary>
    void BButtonPressed () {
        if ( currentState == State.SETTINGS_MAIN_MENU ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.settingsUI.Back();

        } else if ( currentState == State.CREDITS ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.creditUI._CloseCredit();

        } else if ( currentState == State.PATCH_NOTES ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.mainMenuUI.bannerTextInfoUI.okButton.onClick.Invoke();

        } else if ( currentState == State.SELECT_SAVE_DATA ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.BackSaveSlot();

        } else if ( currentState == State.SELECT_COMMANDER ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.CancelPickCommander();

        } else if ( currentState == State.SELECT_SCENARIO ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.SelectCommanderToggle();

        } else if ( currentState == State.ALMANAC || currentState == State.INVENTORY_MAIN_MENU ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.HideInventory();

        } else if ( currentState == State.CONFIRM_PLAY_CARD ) {
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.FinishDragCurrentPlayingCard( true );

        } else if ( currentState == State.INVENTORY_IN_GAME ) {
            battleSceneManager.BattlePauseUI.PlayerInventoryUI.backButton.onClick.Invoke();

        } else if ( currentState == State.SETTINGS_IN_GAME ) {
            battleSceneManager.BattlePauseUI.SettingsUI.Back();

        } else if ( currentState == State.SCOUTING ) {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.enemyInfoUI.InvokeBack();

        }

    }

    void BButtonReleased () {

    }

    #endregion

    #region X BUTTON 

    /// <summary>
    /// Each branch checks that the target button is active first, so listeners of a hidden button
    /// are never invoked.
    /// </summary>
    void XButtonPressed () {
        if ( currentState == State.SELECT_SAVE_DATA ) {
            if ( selectedSaveSlotButton != null && selectedSaveSlotButton.DeleteButton.gameObject.activeSelf ) {
                selectedSaveSlotButton.DeleteButton.onClick.Invoke();

            }
        } else if ( currentState == State.SELECT_COMMANDER ) {
            if ( MyTools_GenericSingleton<TG_MainMenu>.Instance.commanderSelectionUI.ContinueButton.gameObject.activeSelf ) {
                MyTools_GenericSingleton<TG_MainMenu>.Instance.commanderSelectionUI.ContinueButton.onClick.Invoke();

            }
        } else if ( currentState == State.NORMAL_IN_GAME ) {
            // In battle X goes through the mulligan button's own invoke method.
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.MulliganButton.InvokeMulligan();

        }
    }

    void XButtonReleased () {

    }

    #endregion

    #region Y BUTTON 

    /// <summary>
    /// Y opens the inventory in battle or on the world map through the same buttons the mouse uses.
    /// </summary>
    void YButtonPressed () {
        if ( currentState == State.NORMAL_IN_GAME ) {
            if ( battleSceneManager != null ) {
                battleSceneManager.InventoryButton.onClick.Invoke();
            }
        } else if ( currentState == State.NODE_SELECT ) {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.inventoryButton.onClick.Invoke();

        }
    }

    void YButtonReleased () {

    }

    #endregion

    #region LB & RB BUTTON

    /// <summary>
    /// In SELECT_COMMANDER every bumper and trigger cancels the commander pick.
    /// </summary>
    void LeftBumperPressed () {
        if ( currentState == State.SELECT_COMMANDER ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.CancelPickCommander();
        } else if ( currentState == State.NORMAL_IN_GAME ) {

        }
    }

    void LeftBumperReleased () {

    }

    /// <summary>
    /// In battle the triggers tilt the camera: LT down, RT up.
    /// </summary>
    void LeftTriggerPressed () {
        if ( currentState == State.SELECT_COMMANDER ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.CancelPickCommander();
        } else if ( currentState == State.NORMAL_IN_GAME ) {
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._TiltDown();

        }
    }

    void LeftTriggerReleased () {

    }

    /// <summary>
    /// In battle RB selects the card hand and turns camera control off until RB is released.
    /// </summary>
    void RightBumperPressed () {
        if ( currentState == State.SELECT_COMMANDER ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.CancelPickCommander();
        } else if ( currentState == State.NORMAL_IN_GAME ) {
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.SelectCardHand();
            enableCameraControl = false;
        }
    }

    /// <summary>
    /// Undoes the RB press: deselects the hand and turns camera control back on; if the state
    /// changed while RB was held, neither happens.
    /// </summary>
    void RightBumperReleased () {
        if ( currentState == State.NORMAL_IN_GAME ) {
            MyTools_GenericSingleton<TG_PlayerBaseManager>.Instance.DeselectCardHand();
            enableCameraControl = true;
        }
    }

    void RightTriggerPressed () {
        if ( currentState == State.SELECT_COMMANDER ) {
            MyTools_GenericSingleton<TG_MainMenu>.Instance.CancelPickCommander();
        } else if ( currentState == State.NORMAL_IN_GAME ) {
            MyTools_GenericSingleton<TG_IsometricCameraController>.Instance._TiltUp();

        }
    }

    void RightTriggerReleased () {

    }

    #endregion

    #region PAUSE BUTTON 

    /// <summary>
    /// Pause opens the settings screen in battle, and on the world map both during node selection
    /// and dialogue.
    /// </summary>
    void PauseButtonPressed () {
        if ( currentState == State.NORMAL_IN_GAME ) {
            if ( battleSceneManager != null ) {
                battleSceneManager.SettingButton.onClick.Invoke();
            }
        } else if ( currentState == State.NODE_SELECT || currentState == State.DIALOGUE ) {
            MyTools_GenericSingleton<TG_WorldMap>.Instance.worldMapUI.settingButton.onClick.Invoke();

        }
    }

    void PauseButtonReleased () {

    }

    #endregion

    #region SELECT BUTTON

    void SelectButtonPressed () {

    }

    void SelectButtonReleased () {

    }

    #endregion

    /// <summary>
    /// true presses the row's next button, false its previous one; nothing happens without a
    /// selected row or when that button is hidden.
    /// </summary>
    void OptionPlusMinusButtonHandler ( bool val ) {
        if ( selectedSettingHandler != null ) {
            if ( val ) {
                if ( selectedSettingHandler.m_NextButton.gameObject.activeSelf ) {
                    selectedSettingHandler.m_NextButton.onClick.Invoke();
                }
            } else {
                if ( selectedSettingHandler.m_PrevButton.gameObject.activeSelf ) {
                    selectedSettingHandler.m_PrevButton.onClick.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Called with no argument it clears the selection, making left/right do nothing in settings.
    /// </summary>
    public void SetSelectedSettingHandler ( TG_SettingsUIItem item = null ) {
        if ( item != null ) {
            Debug.Log( item.name );
        }
        selectedSettingHandler = item;
    }

    /// <summary>
    /// Called with no argument it clears the slot, making X do nothing on the save screen.
    /// </summary>
    public void SetSelectedSaveSlot ( TG_SaveSlotButton slot = null ) {
        selectedSaveSlotButton = slot;
    }

    public void SetBattleSceneManager ( TG_BattleSceneManager obj ) {
        battleSceneManager = obj;
    }

    /// <summary>
    /// Disables the InControlManager component and its native input, then forces keyboard mode
    /// directly rather than through the property, so InputChangedFunction is not notified here; the
    /// EventSystem must already exist because keyboard mode clears its selection.
    /// </summary>
    void OnEnable () {
        SCREEN_CENTER_POINT = new Vector3( Screen.width / 2f, Screen.height / 2f );
        inControlManager.enableNativeInput = false;
        inControlManager.enabled = false;
        currentTypeController = ControllerType.KEYBOARD;
        SetControllerToKeyboardMode();
    }

    /// <summary>
    /// Awake runs before OnEnable, so playerActions exists by the time keyboard mode is first set.
    /// </summary>
    public override void Awake () {
        base.Awake();
        initialized = false;
        InitController();
    }

    /// <summary>
    /// Resets the direction latches and the loading flag; the right-stick latches and release flags
    /// keep their default false.
    /// </summary>
    void InitController () {
        playerActions = JoystickPlayerAction.CreateWithDefaultBindings();
        horiButtonPressed = false;
        vertButtonPressed = false;
        isLoadingGame = false;
    }

    /// <summary>
    /// The action set is destroyed here but only rebuilt from Awake, so re-enabling the component
    /// leaves playerActions destroyed.
    /// </summary>
    void OnDisable () {
        if ( playerActions != null ) {
            playerActions.Destroy();
        }
    }

    /// <summary>
    /// Drops the change listener and moves to TWEENING, which no handler acts on, muting all
    /// gamepad dispatch.
    /// </summary>
    public void DisableInput () {
        InputChangedFunction = null;
        ChangeStateController( State.TWEENING );
    }

    /// <summary>
    /// Sets the state that every dispatch and focus method reads; it only assigns and does not
    /// refocus UI.
    /// </summary>
    public void ChangeStateController ( State currentStateValue ) {
        currentState = currentStateValue;
    }

    #region Vibration 

    /// <summary>
    /// The running vibration coroutine, kept so a new request can cancel it.
    /// </summary>
    Coroutine vibrateCorutine;
    /// <summary>
    /// A new request stops the previous coroutine before its StopVibration runs, then starts fresh,
    /// so the latest intensity and duration win.
    /// </summary>
    public void VibrateJoystick ( float intensity, float duration ) {
        if ( vibrateCorutine != null ) {
            StopCoroutine( vibrateCorutine );
            vibrateCorutine = null;
        }
        vibrateCorutine = StartCoroutine( DoVibrateJoystick( intensity, duration ) );
    }

    /// <summary>
    /// WaitForSecondsRealtime ignores Time.timeScale, so vibration still ends after duration
    /// seconds while the game is paused with timeScale 0.
    /// </summary>
    IEnumerator DoVibrateJoystick ( float intensity, float duration ) {
        InputManager.ActiveDevice.Vibrate( intensity );
        yield return new WaitForSecondsRealtime( duration );
        InputManager.ActiveDevice.StopVibration();
    }
    #endregion
}
