/*
 * Plays the assigned FMOD event through FMODSounds when PlaySound runs, unless the event path is
 * empty.
 */
using UnityEngine;
using FMODUnity;

public class IndividualFMODPlay : MonoBehaviour {
    [EventRef]
    public string soundToPlay;

    public void PlaySound() {
        if(soundToPlay.Length > 0)FMODSounds.Instance.PlaySFX(soundToPlay, 0);
    }
}
