/*
 * Title screen controller. Start marks the game as not in play, turns on the expo timer, shows the
 * build version and allows the pause menu. The first Confirm or Run press, while neither the pause
 * menu nor a forced pause is active, resets the game and marks it in play. It then fades to the
 * BaseCamp scene, and a coroutine stops the ambience two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using com.alvaren.asftu;
using InControl;

public class MainMenuManager : MonoBehaviour {
    /// <summary>
    /// Latch that lets only the first qualifying press start the game.
    /// </summary>
    bool startPlay = false;

	public TextMeshPro versionText;

	void Start() {
		AsftuStatic.IsIngame = false;
		ExpoManager.runTimer = true;
		versionText.text = "v" + Application.version;
        PauseMenu.enableToOpen = true;
    }

	void Update() {
        if (!PauseMenu.Instance.isOpen) {
            if ((InputManager.instance.spacejoy.Confirm.WasPressed || InputManager.instance.spacejoy.Run.WasPressed) && startPlay == false && !AsftuStatic.NeedToPauseGame) {
                startPlay = true;
                AsftuStatic.ResetGame(true);
                AsftuStatic.IsIngame = true;
                StartCoroutine(MoveSceneCoroutine());

                com.alvaren.asftu.SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting {
                    sceneName = "BaseCamp",
                    fadeType = SceneLoad.SceneLoadFadeType.Fade,
                    fadeColor = Color.black,
                    waitTimer = 3f
                });
            }
        }
	}

    IEnumerator MoveSceneCoroutine(){
        // Uses scaled time, so the ambience stops later if the time scale is below 1.
        yield return new WaitForSeconds(2);

        FMODSounds.Instance.StopAmbience();
    }
}
