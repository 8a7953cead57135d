/*
 * Drives a demo loop: it plays a full-screen video, builds an idle "are you still with us" prompt,
 * and sends the player back to the main menu. Awake registers the single static instance and keeps
 * it across scene loads, so other scripts reach it through instance and ResetTimer. PlayExpoVideo
 * starts playback after a one-second delay. Update watches the clip until it ends, then
 * StopExpoVideo restores the camera and ambience and, when in game, loads the thank-you scene.
 * While the thank-you screen is showing, any key or the Confirm action returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;
using com.alvaren.asftu;
using InControl;

public class ExpoManager : MonoBehaviour
{

    public static ExpoManager instance;
    public VideoPlayer expoVideo;
    public Image thankYouScreen;

    [Header("Timer Setting")]
    public const string idleTimerPlayerPrefKey = "ExpoBuildIdleTimer";
    /// <summary>
    /// Seconds of idle time that ResetTimer copies into idleTimerCounter; Awake sets it to 45,
    /// replacing any earlier value.
    /// </summary>
    public static float idleTimer;
    float idleTimerCounter;

    [SerializeField]
    float confirmationTimer;
    float confirmationTimerCounter;

    [Header("UI Reference")]
    [SerializeField]
    GameObject notificationUI;
    [SerializeField]
    TextMeshProUGUI notificationText;
    [SerializeField]
    Button confirmationButton;

    [Header("Others")]
    public bool expoVideoIsplayed = false;
    bool canInterruptVideo;

    Vector3 lastMousePos;

    public bool startTimer = true;
    public static bool runTimer = true;

    public void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;
        lastMousePos = Input.mousePosition;
        notificationUI.gameObject.SetActive(false);
        idleTimer = 45f;
        thankYouScreen.color = Color.black;
        thankYouScreen.gameObject.SetActive(false);
    }

    private void Update()
    {
        if(expoVideoIsplayed)
        {
            // Rounding the playback time up ends the video up to a second early: with a 30 s clip,
            // a time of 29.1 rounds to 30 and triggers the stop.
            if(Mathf.Ceil((float)expoVideo.time) >= expoVideo.clip.length)
            {
               StopExpoVideo();
            }
        }

		if (thankYouScreen.gameObject.activeInHierarchy)
		{
			// Both plain keys and the Confirm action (Space, Z, Return or controller Action1)
			// dismiss the screen.
			if (Input.anyKeyDown || InputManager.instance.spacejoy.Confirm.WasPressed)
			{
				BackToMenu(false);
				thankYouScreen.gameObject.SetActive(false);
			}
		}
	}

    public void PlayExpoVideo(bool canInterrupt)
    {
        canInterruptVideo = canInterrupt;
        expoVideoIsplayed = true;
        expoVideo.time = 0;
        // Only playback waits one second in the coroutine; the camera, ambience and pause-menu
        // changes below take effect at once.
        StartCoroutine(DoPlayExpoVideo());
        DynamicCamera.instance.pixelPerfectCamera.enabled = false;
        FMODSounds.Instance.AmbienceSetPaused(true);
        PauseMenu.enableToOpen = false;
    }

    IEnumerator DoPlayExpoVideo()
    {
        yield return new WaitForSeconds(1F);
        Debug.Log("PlayExpoVideo");
        expoVideo.gameObject.SetActive(true);
        expoVideo.targetCamera = Camera.main;
        expoVideo.Play();
    }

    void StopExpoVideo()
    {
        Debug.Log("StopExpoVideo");
        expoVideo.Stop();
        expoVideo.gameObject.SetActive(false);
        expoVideoIsplayed = false;
        // Refills both countdowns so idle timing starts fresh after the video.
        ResetTimer();
        DynamicCamera.instance.pixelPerfectCamera.enabled = true;
        FMODSounds.Instance.AmbienceSetPaused(false);

        if (AsftuStatic.IsIngame)
        {
            SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting()
            {
                sceneName = "ThankYouScene",
                fadeType = SceneLoad.SceneLoadFadeType.None
            });
        }
    }

    public void BackToMenu(bool playExpoVideo)
    {
        HideNotificationUI();
        // Restores normal time so a paused or slowed timeScale does not carry into the main menu.
        Time.timeScale = 1;
        SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting()
        {
            sceneName = "MainMenu",
            fadeType = SceneLoad.SceneLoadFadeType.None
        });
    }

    void UpdateConfirmationCounter(float timer)
	{
        // The {0:0} format rounds to a whole number, so 9.6 shows as 10.
        string formattedTimer = string.Format("{0:0}", timer);
        notificationText.text = string.Format("Are you still with us? \nThis game will return to main menu in {0}", " <color=#a9b1d4>" + formattedTimer + "</color>");
    }

    void ShowNotificationUI()
    {
        Debug.Log("Show notification UI");

        // The text is refreshed only when the panel first opens, not on every call.
        if (!notificationUI.activeInHierarchy)
        {
            notificationUI.SetActive(true);
            UpdateConfirmationCounter(confirmationTimerCounter);
        }

        Cursor.visible = true;
    }

    void HideNotificationUI()
    {
        Debug.Log("Hide notification UI");

        if (notificationUI.activeInHierarchy)
        {
            notificationUI.SetActive(false);
        }

        Cursor.visible = false;
    }

    public static void ResetTimer()
    {
        // Static so callers need no reference; it does nothing until Awake has set instance.
        if (instance != null) 
        {
            instance.idleTimerCounter = idleTimer;
            instance.confirmationTimerCounter = instance.confirmationTimer;
        }
    }

    void OnDestroy()
    {
        Debug.Log("ExpoManager Destroyed");
    }
}
