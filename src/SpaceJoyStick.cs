/*
 * Defines the game's input actions as an InControl action set. The constructor registers each
 * named action, and CreateWithDefaultBindings builds a set and attaches keyboard and controller
 * bindings to it. Several keys and buttons are shared, so one press can fire more than one action
 * at the same time, and the code reading the actions (such as ExpoManager's check on Confirm)
 * chooses by context.
 */
using InControl;

public class SpaceJoyStick : PlayerActionSet
{
    public PlayerAction Right;
    public PlayerAction Left;
    public PlayerAction Up;
    public PlayerAction Down;
    public PlayerAction InteractMove;
    public PlayerAction Run;
    public PlayerAction OpenNotes;
    public PlayerAction Confirm;
    public PlayerAction InputCancel;
    public PlayerAction Cancel;
    public PlayerAction Pause;
    public PlayerAction BookMenu;
    public PlayerAction TriggerLeft;
    public PlayerAction TriggerRight;


    /// <summary>
    /// The names passed here identify each action within the set, and the fields must be filled
    /// before any binding is added.
    /// </summary>
    public SpaceJoyStick()
    {
        Right = CreatePlayerAction("Right");
        Left = CreatePlayerAction("Left");
        Up = CreatePlayerAction("Up");
        Down = CreatePlayerAction("Down");
        InteractMove = CreatePlayerAction("InteractMove");
        Run = CreatePlayerAction("Run");
        OpenNotes = CreatePlayerAction("OpenNotes");
        Confirm = CreatePlayerAction("Confirm");
        InputCancel = CreatePlayerAction("InputCancel");
        Cancel = CreatePlayerAction("Cancel");
        Pause = CreatePlayerAction("Pause");
        BookMenu = CreatePlayerAction("BookMenu");
        TriggerLeft = CreatePlayerAction("TriggerLeft");
        TriggerRight = CreatePlayerAction("TriggerRight");
    }


    public static SpaceJoyStick CreateWithDefaultBindings()
    {
        var playerActions = new SpaceJoyStick();

        // Each direction takes an arrow key, a WASD key, the left stick and the D-pad.
        playerActions.Right.AddDefaultBinding(Key.RightArrow);
        playerActions.Right.AddDefaultBinding(Key.D);
        playerActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);

        playerActions.Right.AddDefaultBinding(InputControlType.DPadRight);

        playerActions.Left.AddDefaultBinding(Key.LeftArrow);
        playerActions.Left.AddDefaultBinding(Key.A);
        playerActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        playerActions.Left.AddDefaultBinding(InputControlType.DPadLeft);

        playerActions.Up.AddDefaultBinding(Key.UpArrow);
        playerActions.Up.AddDefaultBinding(Key.W);
        playerActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
        playerActions.Up.AddDefaultBinding(InputControlType.DPadUp);

        playerActions.Down.AddDefaultBinding(Key.DownArrow);
        playerActions.Down.AddDefaultBinding(Key.S);
        playerActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
        playerActions.Down.AddDefaultBinding(InputControlType.DPadDown);

        // InteractMove and Confirm share exactly the same four bindings, so one press of Space, Z,
        // Return or Action1 triggers both.
        playerActions.InteractMove.AddDefaultBinding(Key.Space);
        playerActions.InteractMove.AddDefaultBinding(Key.Z);
        playerActions.InteractMove.AddDefaultBinding(Key.Return);
        playerActions.InteractMove.AddDefaultBinding(InputControlType.Action1);

        // Key.Shift is bound alongside both side-specific shifts; controller Action2 is also bound
        // to InputCancel and Cancel below.
        playerActions.Run.AddDefaultBinding(Key.Shift);
        playerActions.Run.AddDefaultBinding(Key.RightShift);
        playerActions.Run.AddDefaultBinding(Key.LeftShift);
        playerActions.Run.AddDefaultBinding(InputControlType.Action2);

        /* -----Open Notes----- */
        playerActions.OpenNotes.AddDefaultBinding(Key.Escape);
        // Escape opens notes but is also bound to Cancel and Pause, and Command is shared with
        // Pause.
        playerActions.OpenNotes.AddDefaultBinding(InputControlType.Command);

        playerActions.Confirm.AddDefaultBinding(Key.Space);
        playerActions.Confirm.AddDefaultBinding(Key.Z);
        playerActions.Confirm.AddDefaultBinding(Key.Return);
        playerActions.Confirm.AddDefaultBinding(InputControlType.Action1);

        playerActions.InputCancel.AddDefaultBinding(Key.X);
        playerActions.InputCancel.AddDefaultBinding(InputControlType.Action2);

        // Cancel covers Escape plus the same X and Action2 pair used by InputCancel.
        playerActions.Cancel.AddDefaultBinding(Key.Escape);
        playerActions.Cancel.AddDefaultBinding(Key.X);
        playerActions.Cancel.AddDefaultBinding(InputControlType.Action2);

        // Pause accepts several controller menu buttons, so it works on controllers that expose
        // only one of them.
        playerActions.Pause.AddDefaultBinding(Key.Escape);
        playerActions.Pause.AddDefaultBinding(InputControlType.Pause);
        playerActions.Pause.AddDefaultBinding(InputControlType.Home);
        playerActions.Pause.AddDefaultBinding(InputControlType.Command);

        /* -----Book Menu----- */
        playerActions.BookMenu.AddDefaultBinding(Key.P);

        // BookMenu (P) and the two triggers (F and G) have keyboard bindings only; no controller
        // button is assigned.
        playerActions.TriggerLeft.AddDefaultBinding(Key.F);
        playerActions.TriggerRight.AddDefaultBinding(Key.G);

        return playerActions;
    }
}
