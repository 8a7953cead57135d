using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>The expo build's ThankYouScene, where ExpoManager sends an in-game player when the
    /// expo video ends.</summary>
    public static class ExpoScenes
    {
        [Scene("ThankYouScene")]
        static void ThankYouScene()
        {
            GameObject root = GameScenes.Root("ThankYouRoot");
            GameScenes.Map("ThankYouScene", 0, 0, "", "", false, false).transform.SetParent(root.transform);
            root.Add<ThankYouScreenOnStart>();
        }
    }

    /// <summary>Host side: the thank-you scene's own wiring, which the game's scripts do not
    /// contain: on start it shows ExpoManager's thank-you screen, whose Update then waits for a
    /// key.</summary>
    public class ThankYouScreenOnStart : MonoBehaviour
    {
        void Start() => ExpoManager.instance.thankYouScreen.gameObject.SetActive(true);
    }
}
