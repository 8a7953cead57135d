/*
 * Central FMOD audio service kept alive across scenes: the first instance wins and later copies
 * destroy themselves. Init fetches the SFX, MUSIC and AMBN buses and applies the saved volume
 * settings. Music and ambience each hold one event instance keyed by its path. Asking for the path
 * already playing only changes its volume, while a new path first fades out and releases the old
 * instance. One-shot effects create a fresh instance per call, and each frame Update averages
 * every distance volume modifier in the scene into the music's Volume parameter.
 */
using com.alvaren.asftu;
using DG.Tweening;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.Audio;

public class FMODSounds : MonoBehaviour
{
    private static FMODSounds instance;
    public static FMODSounds Instance { get { return instance; } }

    /// <summary>
    /// The music and ambience instances are live only while currentBGM or currentAmbience holds a
    /// non-empty path.
    /// </summary>
    EventInstance bgmInstance;
    EventInstance ambInstance;
    EventInstance sfxInstance;
    public EventInstance sfxDialogueInstance;

    [SerializeField]
    string currentBGM, currentAmbience;

    [EventRef]
    public string footstep;

    [EventRef]
    public string schoolAmbience;

	[EventRef]
	public string townAmbience;

    public class SoundName
    {
        public const string SFX_Item_Get = "event:/SFX/SFX_Item_Get";
        public const string SFX_Item_Put = "event:/SFX/SFX_Item_Put";
        public const string SFX_Dialoge = "event:/SFX/SFX_Dialogue";
    }

    public ParameterInstance bgmVolumeParameter;

    public Bus soundBus;
    public Bus musicBus;
    public Bus ambnBus;

    private void Awake()
    {
        if (instance == null)
        {
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Init()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);

        sfxDialogueInstance = RuntimeManager.CreateInstance("event:/SFX/SFX_Dialogue");

        soundBus = RuntimeManager.GetBus("bus:/SFX");
        musicBus = RuntimeManager.GetBus("bus:/MUSIC");
        ambnBus = RuntimeManager.GetBus("bus:/AMBN");

        // AudioListener.volume also scales Unity's own audio sources; the ambience bus takes the
        // saved music volume, not the sound volume.
        AudioListener.volume = AsftuSaveManager.Instance.mainData.masterSoundVolume;
        ChangeVolume(soundBus, AsftuSaveManager.Instance.mainData.masterSoundVolume);
        ChangeVolume(musicBus, AsftuSaveManager.Instance.mainData.masterMusicVolume);
        ChangeVolume(ambnBus, AsftuSaveManager.Instance.mainData.masterMusicVolume);
    }

    public void PlayBGM(string bgm, float volume = 1)
    {
        if (currentBGM != bgm)
        {
            StopBGM();
            bgmInstance = FMODUnity.RuntimeManager.CreateInstance(bgm);
            bgmInstance.start();
            currentBGM = bgm;
            // Update writes the distance-based average into this Volume parameter handle every
            // frame.
            bgmInstance.getParameter("Volume", out bgmVolumeParameter);
        }

        bgmInstance.setVolume(volume);
    }

    public void StopBGM()
    {
        if (currentBGM != "")
        {
            // Stopping allows a fade-out, and release frees the instance once it has stopped;
            // clearing the name lets the next PlayBGM start a new one.
            bgmInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            bgmInstance.release();
            currentBGM = "";
        }
    }

    public void PlayAmbience(string amb, float volume = 1)
    {
        if (currentAmbience != amb)
        {
            StopAmbience();
            ambInstance = FMODUnity.RuntimeManager.CreateInstance(amb);
            ambInstance.start();
            currentAmbience = amb;
        }

        ambInstance.setVolume(volume);
    }

    public void StopAmbience()
    {
        if (currentAmbience != "")
        {
            ambInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            ambInstance.release();
            currentAmbience = "";
        }
    }

    public void AmbienceSetPaused(bool paused)
    {
		if (currentAmbience != "")
		{
			ambInstance.setPaused(paused);
		}
	}

    public EventInstance PlaySFX(string sfx, int value = 0)
    {
        // Each call overwrites sfxInstance, so StopLatestSFX can reach only the most recent effect
        // while earlier ones keep playing.
        sfxInstance = FMODUnity.RuntimeManager.CreateInstance(sfx);
        sfxInstance.setParameterValue("", value);
        sfxInstance.start();
        return sfxInstance;
    }

    public EventInstance PlaySFXDialogue()
    {
        // The single dialogue instance is reused, so calling again restarts it instead of layering
        // copies.
        sfxDialogueInstance.start();
        return sfxDialogueInstance;
    }

    public void StopLatestSFX()
    {
        sfxInstance.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
    }

    public void Update()
    {
        // Skipped while a scene is loading; otherwise the whole scene is searched for modifiers
        // every frame.
        if (!SceneLoad.instance.IsLoading)
        {
            var volumeFromDistance = FindObjectsOfType<FmodParameterVolumeModifierFromDistance>();

            float target;

            // With no modifiers the parameter is set to 1; otherwise the plain average is used,
            // e.g. modifiers 0.2 and 0.6 give 0.4.
            if (volumeFromDistance.Length == 0)
            {
                target = 1;
            }
            else
            {
                target = 0;
                for (int i = 0; i < volumeFromDistance.Length; i++)
                {
                    target += volumeFromDistance[i].GetVolumeModifier();
                }
                target /= volumeFromDistance.Length;
            }

            bgmVolumeParameter.setValue(target);
        }
    }

    public float ChangeVolume(Bus bus, float value)
    {
        float t_Volume;
        float t_finalVolume;

            bus.getVolume(out t_Volume, out t_finalVolume);

            // Input is clamped to 0–1 before being applied and returned, so 1.3 sets and returns
            // 1.
            t_Volume = Mathf.Clamp(value, 0f, 1f);
            bus.setVolume(t_Volume);
        return t_Volume;
    }
}
