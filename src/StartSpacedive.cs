/*
 * Fungus command that passes the target NPC, scene and load mode (additive by default) to the
 * SpacediveManager singleton and continues at once. Its summary shows the NPC's name, or nothing.
 */
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;

[CommandInfo("Space Singleton", "StartSpacedive", "StartSpacedive")]
public class StartSpacedive : Command
{
    [SerializeField]
    private NPCController targetNPC;
    [SerializeField]
    private string targetScene;
    [SerializeField]
    private LoadSceneMode loadSceneMode = LoadSceneMode.Additive;
    public override void OnEnter()
    {
        SpacediveManager.Instance.StartSpacedive(targetNPC, targetScene, loadSceneMode);
        Continue();
    }

    public override string GetSummary()
    {
        if (targetNPC!=null)
        {
            return targetNPC.name;
        }
        else
        {
            return "";
        }
    }
}
