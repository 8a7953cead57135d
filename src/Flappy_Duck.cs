using UnityEngine;

/// <summary>The flappy minigame's duck, held by Flappy_Controller; touching a column stops the
/// progress until it is clear again.</summary>
public class Flappy_Duck : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col) { Flappy_Controller.instance.isCollided = true; }

    void OnTriggerExit2D(Collider2D col) { Flappy_Controller.instance.isCollided = false; }
}
