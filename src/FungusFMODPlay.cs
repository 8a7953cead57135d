/*
 * Fungus command that starts an FMOD event on the FMODSounds singleton, routed by the chosen
 * category. It continues at once without waiting for the sound. Ambience and BGM have their own
 * calls, and SFX goes to PlaySFX.
 */
using Fungus;
using FMODUnity;
using UnityEngine;

[CommandInfo("Sound", "Play FMOD", "Play FMOD Sound, for ambience or SFX")]
public class FungusFMODPlay : Command
{
    /// <summary>
    /// Holds the FMOD event path picked in the inspector, which is passed on unchanged.
    /// </summary>
    [EventRef]
    public string eventAudio;
    public tipe typeFMOD;
    public enum tipe{
        ambience, SFX, BGM
    }

    public override void OnEnter()
    {
        if(typeFMOD == tipe.ambience) {
            FMODSounds.Instance.PlayAmbience(eventAudio);
        }
        else if(typeFMOD == tipe.BGM) {
            FMODSounds.Instance.PlayBGM(eventAudio);
        }
        else
        {
            FMODSounds.Instance.PlaySFX(eventAudio);
        }

        Continue();
    }

    public override Color GetButtonColor()
    {
        return Color.yellow;
    }

    /// <summary>
    /// Names only the category, not the chosen event.
    /// </summary>
    public override string GetSummary()
    {
        string s = "Playing ";
        if (typeFMOD == tipe.ambience) s += "ambience";
        else if (typeFMOD == tipe.BGM) s += "bgm";
        else s += "sfx";

        return s;
    }
}
