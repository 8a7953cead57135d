using UnityEngine;
using FMOD.Studio;
using FMODUnity;

/// <summary>
/// Plays one-shot footsteps with the current surface. Surface values below 1 play no sound.
/// </summary>
public class WalkingSoundComponent : MonoBehaviour {
    private float curSurface = 0;
    public void WalkSound()
    {
        if (curSurface >= 1) //in case there's an error.
        {
            EventInstance newSound = RuntimeManager.CreateInstance(FMODSounds.Instance.footstep);
            newSound.setParameterValue("Surface", curSurface);
            newSound.setParameterValue("OnRun", 0);
            newSound.start();
            // The sound sits below the object by its y scale, around the feet.
            newSound.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position - new Vector3(0, transform.localScale.y, 0)));
            // Release after start lets the event play to its end and free itself, so no handle is
            // kept.
            newSound.release();
        }
    }

    public void RunSound()
    {
        if (curSurface >= 1) //in case there's an error.
        {
            EventInstance newSound = RuntimeManager.CreateInstance(FMODSounds.Instance.footstep);
            newSound.setParameterValue("Surface", curSurface);
            newSound.setParameterValue("OnRun", 1);
            newSound.start();
            newSound.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position - new Vector3(0, transform.localScale.y, 0)));
            newSound.release();
        }
    }
}
