/*
 * Crossfades an AudioSource between clips by volume. Fade stores the next clip, volume and loop
 * flag; if the source is playing, Update lowers the volume until it reaches FadeOutThreshold, then
 * swaps the clip in and raises the volume toward the stored target. Otherwise the clip is swapped
 * at once and only the fade-in runs.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class FadingAudioSource : MonoBehaviour {
    public enum FadeState {
        None,
        FadingOut,
        FadingIn
    }

    AudioSource audioSource;

    AudioClip nextClip;
    bool nextClipLoop;
    float nextClipVolume;

    public AudioClip Clip {
        get { return audioSource.clip; }
    }

    public bool IsPlaying {
        get { return audioSource.isPlaying; }
    }

    public bool Loop {
        get { return audioSource.loop; }
    }

    public float Volume {
        get { return audioSource.volume; }
    }

    public float FadeOutThreshold = 0.05f;
    public float FadeSpeed = 0.05f;

    FadeState fadeState = FadeState.None;

    public void Fade(AudioClip clip, float volume, bool loop) {
        // Requesting the clip that is already assigned is ignored, so repeated calls with the
        // current track don't restart it.
        if(clip == null || clip == audioSource.clip) {
            return;
        }

        nextClip = clip;
        nextClipVolume = volume;
        nextClipLoop = loop;

        if(audioSource.enabled) {
            if (IsPlaying) {
                fadeState = FadeState.FadingOut;
            }
            else {
                FadeToNextClip();
            }
        }
        else {
            FadeToNextClip();
        }
    }

    public void Play() {
        fadeState = FadeState.FadingIn;
        audioSource.Play();
    }

    public void Stop() {
        audioSource.Stop();
        fadeState = FadeState.None;
    }

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0;
    }

    /// <summary>
    /// Volume is not reset here, so the fade-in starts from wherever the fade-out left it (at or
    /// below FadeOutThreshold), or from 0 after Awake.
    /// </summary>
    void FadeToNextClip() {
        audioSource.clip = nextClip;
        audioSource.loop = nextClipLoop;
        fadeState = FadeState.FadingIn;

        if(audioSource.enabled) {
            audioSource.Play();
        }
    }

    void OnDisable() {
        audioSource.enabled = false;
        Stop();
    }

    void OnEnable() {
        audioSource.enabled = true;
        Play();
    }

    void Update() {
        if(!audioSource.enabled) {
            return;
        }

        if(fadeState == FadeState.FadingOut) {
            if(audioSource.volume > FadeOutThreshold) {
                audioSource.volume -= FadeSpeed * Time.deltaTime;
            }
            else {
                FadeToNextClip();
            }

            return;
        }

        if(fadeState == FadeState.FadingIn) {
            // FadeSpeed is per second: at 0.05, rising from 0 to 0.5 takes 10 s. The last step can
            // pass the target, and a volume already at or above it ends the fade unchanged.
            if(audioSource.volume < nextClipVolume) {
                audioSource.volume += FadeSpeed * Time.deltaTime;
            }
            else {
                fadeState = FadeState.None;
            }

            return;
        }
    }
}
