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
}
