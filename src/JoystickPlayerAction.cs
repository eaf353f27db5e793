/*
 * Gathers pad buttons, directions and right-stick axes into one InControl action set. The
 * constructor only creates the named actions and joins the four right-stick directions into one
 * two-axis action. It adds no bindings. CreateWithDefaultBindings builds a set and attaches the
 * default pad controls, plus arrow keys for the four directions. Code that wants working input
 * should therefore get its set from the factory rather than from the bare constructor.
 */
using InControl;

/// <summary>
/// The pad actions read by TG_ControllerInputManager, with keyboard fallbacks.
/// </summary>
public class JoystickPlayerAction : PlayerActionSet
{
    /// <summary>
    /// The face buttons are bound further down to InControl's generic Action1 to Action4 controls,
    /// not to a device's printed labels.
    /// </summary>
    public PlayerAction AButton;
    public PlayerAction BButton;
    public PlayerAction XButton;
    public PlayerAction YButton;
    public PlayerAction LBButton;
    public PlayerAction RBButton;
    public PlayerAction LTButton;
    public PlayerAction RTButton;
    public PlayerAction Pause;
    public PlayerAction Select;

    /// <summary>
    /// Each direction merges an arrow key, the left stick and the D-pad, so reading one of them
    /// does not tell which source moved it.
    /// </summary>
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction Left;
    public PlayerAction Right;

    /// <summary>
    /// The four right-stick halves feed RSStick; each one carries a single direction's magnitude.
    /// </summary>
    public PlayerAction RSLeft;
    public PlayerAction RSRight;
    public PlayerAction RSUp;
    public PlayerAction RSDown;
    public PlayerTwoAxisAction RSStick;

    public JoystickPlayerAction()
    {
        AButton = CreatePlayerAction("A Button");
        BButton = CreatePlayerAction("B Button");
        XButton = CreatePlayerAction("X Button");
        YButton = CreatePlayerAction("Y Button");
        LBButton = CreatePlayerAction("LB Button");
        RBButton = CreatePlayerAction("RB Button");
        LTButton = CreatePlayerAction("LT Button");
        RTButton = CreatePlayerAction("RT Button");
        Pause = CreatePlayerAction("Pause");
        Select = CreatePlayerAction("Select");

        Up = CreatePlayerAction("Up");
        Down = CreatePlayerAction("Down");
        Left = CreatePlayerAction("Left");
        Right = CreatePlayerAction("Right");

        RSLeft = CreatePlayerAction("Right Stick Left");
        RSRight = CreatePlayerAction("Right Stick Right");
        RSUp = CreatePlayerAction("Right Stick Up");
        RSDown = CreatePlayerAction("Right Stick Down");
        // The argument order is negative X, positive X, negative Y, positive Y, so RSDown gives
        // negative Y and RSUp positive Y. For example, a stick pushed fully up reads (0, 1).
        RSStick = CreateTwoAxisPlayerAction(RSLeft, RSRight, RSDown, RSUp);
    }

    /// <summary>
    /// Each call builds a new, independent set with its own bindings.
    /// </summary>
    public static JoystickPlayerAction CreateWithDefaultBindings()
    {
        JoystickPlayerAction playerActions = new JoystickPlayerAction();

        playerActions.AButton.AddDefaultBinding(InputControlType.Action1);
        playerActions.BButton.AddDefaultBinding(InputControlType.Action2);
        playerActions.XButton.AddDefaultBinding(InputControlType.Action3);
        playerActions.YButton.AddDefaultBinding(InputControlType.Action4);
        playerActions.LBButton.AddDefaultBinding(InputControlType.LeftBumper);
        playerActions.RBButton.AddDefaultBinding(InputControlType.RightBumper);
        playerActions.LTButton.AddDefaultBinding(InputControlType.LeftTrigger);
        playerActions.RTButton.AddDefaultBinding(InputControlType.RightTrigger);
        // Pause and Select each take three controls, so whichever of these a given pad reports
        // triggers the same action.
        playerActions.Pause.AddDefaultBinding(InputControlType.Start);
        playerActions.Pause.AddDefaultBinding(InputControlType.Options);
        playerActions.Pause.AddDefaultBinding(InputControlType.Menu);
        playerActions.Select.AddDefaultBinding(InputControlType.Back);
        playerActions.Select.AddDefaultBinding(InputControlType.Select);
        playerActions.Select.AddDefaultBinding(InputControlType.View);

        // Only the four directions get keyboard bindings; the buttons and the right stick are
        // bound to pad controls alone.
        playerActions.Up.AddDefaultBinding(Key.UpArrow);
        playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        playerActions.Up.AddDefaultBinding(InputControlType.DPadUp);
        playerActions.Down.AddDefaultBinding(Key.DownArrow);
        playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
        playerActions.Down.AddDefaultBinding(InputControlType.DPadDown);
        playerActions.Left.AddDefaultBinding(Key.LeftArrow);
        playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerActions.Left.AddDefaultBinding(InputControlType.DPadLeft);
        playerActions.Right.AddDefaultBinding(Key.RightArrow);
        playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        playerActions.Right.AddDefaultBinding(InputControlType.DPadRight);

        // Only the stick halves are bound; RSStick reads them through the two-axis action made in
        // the constructor, so it needs no binding of its own.
        playerActions.RSLeft.AddDefaultBinding(InputControlType.RightStickLeft);
        playerActions.RSRight.AddDefaultBinding(InputControlType.RightStickRight);
        playerActions.RSUp.AddDefaultBinding(InputControlType.RightStickUp);
        playerActions.RSDown.AddDefaultBinding(InputControlType.RightStickDown);

        return playerActions;
    }
}
