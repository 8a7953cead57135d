using UnityEngine;

/// <summary>Tells PlatformPool whether the game has started.</summary>
public class DoodleJumpManager : MonoBehaviour
{
    public bool gameStarted;
}
