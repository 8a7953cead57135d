/*
 * Fungus command that stops sound on the FMODSounds singleton by category and continues
 * immediately. Ambience and BGM have their own stop calls. SFX calls StopLatestSFX, which takes no
 * event, so this command cannot choose which effect stops.
 */
using Fungus;
using FMODUnity;
using UnityEngine;

[CommandInfo("Sound", "Stop FMOD", "Stop FMOD Sound, for ambience or SFX")]
public class FungusFMODStop : Command
{
    public tipe typeFMOD;
    public enum tipe{
        ambience, SFX, BGM
    }
    public override void OnEnter()
    {
        if(typeFMOD == tipe.ambience) {
            FMODSounds.Instance.StopAmbience();
        }
        else if(typeFMOD == tipe.BGM) {
            FMODSounds.Instance.StopBGM();
        }
        else
        {
            FMODSounds.Instance.StopLatestSFX();
        }

        Continue();
    }

    public override Color GetButtonColor()
    {
        return Color.yellow;
    }

    public override string GetSummary()
    {
        string s = "Stopping ";
        if (typeFMOD == tipe.ambience) s += "ambience";
        else if (typeFMOD == tipe.BGM) s += "BGM";
        else s += "sfx";

        return s;
    }
}
