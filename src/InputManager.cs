using UnityEngine;

/// <summary>
/// Persistent holder of the player's action set; the first instance survives scene loads and
/// any later copy destroys itself.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    public SpaceJoyStick spacejoy;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            spacejoy = SpaceJoyStick.CreateWithDefaultBindings();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public bool CheckIfInputLeftWasPressed() { return spacejoy.Left.WasPressed; }
    public bool CheckIfInputRightWasPressed() { return spacejoy.Right.WasPressed; }
    public bool CheckIfInputLeftIsPressed() { return spacejoy.Left.IsPressed; }
    public bool CheckIfInputRightIsPressed() { return spacejoy.Right.IsPressed; }
    public bool CheckIfInputLeftWasReleased() { return spacejoy.Left.WasReleased; }
    public bool CheckIfInputRightWasReleased() { return spacejoy.Right.WasReleased; }

    /// <summary>
    /// Input held while a scene loads is dropped, so it is not acted on once the load is done.
    /// </summary>
    public void ClearInputState()
    {
        Input.ResetInputAxes();
    }
}
