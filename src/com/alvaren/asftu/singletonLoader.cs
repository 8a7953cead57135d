/*
 * In any scene other than Initializer, if the game has not been initialized, this deactivates
 * every root object of that scene. It then moves to Initializer with no fade, so play started from
 * any scene first passes through the initializer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



namespace com.alvaren.asftu
{
    public class singletonLoader : MonoBehaviour
    {
        private void Awake()
        {
            var scene = SceneManager.GetActiveScene();


            if (scene.name != SceneLoad.SceneName.Initializer)
            {
                if (!AsftuStatic.HasInitialized)
                {
                    var initObject = scene.GetRootGameObjects();
                    foreach (var io in initObject)
                    {
                        io.gameObject.SetActive(false);
                    }

                    SceneLoad.SceneLoadSetting sceneLoadSetting = new SceneLoad.SceneLoadSetting()
                    {
                        sceneName = SceneLoad.SceneName.Initializer,
                        fadeType = SceneLoad.SceneLoadFadeType.None
                    };
                    SceneLoad.MoveScene(sceneLoadSetting);
                }
            }
        }
    }
}
