using UnityEngine;

/// <summary>The thank-you scene's own wiring: on start it shows ExpoManager's thank-you screen,
/// whose Update then waits for a key.</summary>
public class ThankYouScreenOnStart : MonoBehaviour
{
    void Start() => ExpoManager.instance.thankYouScreen.gameObject.SetActive(true);
}
