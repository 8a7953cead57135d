/*
 * Fungus command that hands its scene settings to SceneLoad.MoveScene and continues at once; its
 * summary shows the target scene name.
 */
using Fungus;
using UnityEngine;
using com.alvaren.asftu;

[CommandInfo("Scene","MoveSceneFungus","Move to another scene")]
public class MoveSceneFungus : Command
{
    public SceneLoad.SceneLoadSetting sceneLoadSetting = new SceneLoad.SceneLoadSetting();   

    public override void OnEnter()
    {
        SceneLoad.MoveScene(sceneLoadSetting);
        Continue();
    }
    public override string GetSummary()
    {
        return sceneLoadSetting.sceneName;
    }
}
