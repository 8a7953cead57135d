/*
 * Applies per-map settings when the scene starts: run permission, player visibility, horizontal
 * camera limits, background music and ambience. If the player or camera singleton is missing at
 * Awake, setup waits 0.15 s once and then runs without checking again. While it is raining, the
 * map's own audio is replaced with the rain ambience and music is stopped. Weather is refreshed
 * last, after the audio choices.
 */
using System.Collections;
using UnityEngine;
using com.alvaren.asftu;
using FMODUnity;
using NodeEditorFramework.Standard;

namespace com.alvaren.asftu
{
    public class MapInfo : MonoBehaviour
    {
        public bool showWeather = true;
        public bool showRainFlash = true;
        public bool showDriftingCloud = true;
        public bool showBird = true;
        public float ambienceVolume = 1f;
        public bool showAtma = true;

        public RoomReference room;
        public string MapName;
        public bool AllowRun;
        public float CameraBound;
        public float[] CameraBounds;
        [EventRef]
        public string Ambience;
        [EventRef]
        public string BGM;

        void Awake()
        {
            // One missing singleton is enough to take the delayed path.
            if (PlayerController.instance == null || DynamicCamera.instance == null)
                StartCoroutine(SetupMapDelay());
            else
            {
                SetupMap();
            }
        }

        IEnumerator SetupMapDelay()
        {
            yield return new WaitForSeconds(0.15f);
            SetupMap();
        }

        public void SetupMap()
        {
            PlayerController.instance.ableRun = AllowRun;

            PlayerController.instance.gameObject.SetActive(showAtma);

            // A non-empty CameraBounds must hold at least two values, which may come in either
            // order. For example, {5, -3} gives minX -3 and maxX 5.
            if (CameraBounds.Length != 0)
            {
                if (CameraBounds[0] < CameraBounds[1])
                {
                    DynamicCamera.instance.minX = CameraBounds[0];
                    DynamicCamera.instance.maxX = CameraBounds[1];
                }
                else
                {
                    DynamicCamera.instance.minX = CameraBounds[1];
                    DynamicCamera.instance.maxX = CameraBounds[0];
                }
            }
            else
            {
                // The array is filled before the Abs call and kept, so a later SetupMap call takes
                // the branch above. With CameraBound -4, the array becomes {4, -4}, which that
                // branch sorts into the same -4..4 range.
                CameraBounds = new float[2];
                CameraBounds[0] = -CameraBound;
                CameraBounds[1] = CameraBound;

                // 片側のみ有効指定でもとりあえず行けるように修正
                CameraBound = Mathf.Abs(CameraBound);
                DynamicCamera.instance.minX = -CameraBound;
                DynamicCamera.instance.maxX = CameraBound;
            }

            // SE, BGMの設定
            if (WeatherManager.GetWeatherLevel() > 0)
            {
                // 雨天時はAmbienceをRainに固定
                FMODSounds.Instance.PlayAmbience(WeatherManager.Instance.RainAmbience, 1f);
                FMODSounds.Instance.StopBGM();
            }
            else
            {
                // A null or empty event path stops that channel, so the previous map's track does
                // not keep playing.
                if (!string.IsNullOrEmpty(BGM))
                {
                    FMODSounds.Instance.PlayBGM(BGM, ambienceVolume);
                }
                else
                {
                    FMODSounds.Instance.StopBGM();
                }
                if (!string.IsNullOrEmpty(Ambience))
                {
                    FMODSounds.Instance.PlayAmbience(Ambience, ambienceVolume);
                }
                else
                {
                    FMODSounds.Instance.StopAmbience();
                }
            }

            WeatherManager.Instance.UpdateWeather();
        }

    }
}
