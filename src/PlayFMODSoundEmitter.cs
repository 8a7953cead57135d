/*
 * Fungus command that plays a StudioEventEmitter from the scene and continues at once; its summary
 * shows the emitter name, or "null" when none is set.
 */
using Fungus;
using UnityEngine;
using FMODUnity;

[CommandInfo("Sound", "PlayFMODSoundEmitter", "PlayFMODSoundEmitter")]
public class PlayFMODSoundEmitter : Command
{
    public StudioEventEmitter studioEventEmitter;

    public override void OnEnter()
    {
        studioEventEmitter.Play();
        
        Continue();
    }

    public override Color GetButtonColor()
    {
        return Color.yellow;
    }

    public override string GetSummary()
    {
        string s = "null";
        if (studioEventEmitter != null) s = studioEventEmitter.name;

        return s;
    }
}
