/*
 * Fungus command that swaps scenes additively. It loads either the fixed unbound-mode scene or a
 * configured return scene on top, makes that scene active, then unloads the scene that was active
 * when the command began. The block stays paused until both the load and the unload finish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;

[CommandInfo("Space Singleton", "Unbound Mode", "Manage unbound mode")]
public class FungusUnbound : Command
{
    [SerializeField]
    private bool isEnteringUnbound;
    [SerializeField]
    private string scene;
    private const string unboundArea = "UnboundMode";

    private string currentScene;

    public override void OnEnter()
    {
        // Captured before loading, because the new scene becomes active later and the unload must
        // still target the old one.
        currentScene = SceneManager.GetActiveScene().name;
        
        if (isEnteringUnbound)
        {
            StartCoroutine(LoadNewScene(unboundArea));
        }
        else
        {
            StartCoroutine(LoadNewScene(scene));
        }
    }

    private IEnumerator LoadNewScene(string newArea)
    {
        AsyncOperation asyncLoadNewScene = SceneManager.LoadSceneAsync(newArea, LoadSceneMode.Additive);

        while (!asyncLoadNewScene.isDone)
            yield return null;

        // Done before the unload, so the new scene is active rather than the one being removed.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(newArea));

        AsyncOperation asyncUnloadPrevScene = SceneManager.UnloadSceneAsync(currentScene);

        while (!asyncUnloadPrevScene.isDone)
            yield return null;

        // Continue waits until the unload completes, so later commands in the block run after the
        // old scene is gone.
        Continue();
    }

    public override string GetSummary()
    {
        if (isEnteringUnbound) return "Unbound Mode";
        else return "Return to " + scene;
    }

    public override Color GetButtonColor()
    {
        return Color.magenta;
    }
}
