using UnityEngine;

/// <summary>
/// Holder of the on-screen touch controls; the book button shows only while showBookButton is on.
/// </summary>
public class IngameTouchControllerManager : MonoBehaviour
{
    public static IngameTouchControllerManager Instance;
    public bool showBookButton = true;

    void Awake()
    {
        Instance = this;
    }
}
