using UnityEngine;
using FMOD.Studio;
using FMODUnity;

/// <summary>
/// Plays one-shot footsteps with the current surface. Surface values below 1 play no sound.
/// </summary>
public class WalkingSoundComponent : MonoBehaviour {
    private float curSurface = 0;

    /// <summary>
    /// Keeps the last surface touched, with the values the footstep event takes, as
    /// PlayerController does (tile 1, grass 2, dirt 2, asphalt 1, metal 3, wood 4).
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        Surface surface = collision.GetComponent<Surface>();
        if (surface != null) curSurface = new float[] { 1, 2, 2, 1, 3, 4 }[(int)surface.surfaceType];
    }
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
