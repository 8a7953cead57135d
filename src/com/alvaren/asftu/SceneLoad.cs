/*
 * Persistent singleton that moves between scenes. MoveScene records the current scene and hides
 * the dialog. It then runs LoadAsync, which covers the screen, passes through LoadingScene to the
 * target, places and re-enables the player, reveals the screen and adds a save point. Without an
 * instance it falls back to a plain synchronous load. The remaining public methods tint the shared
 * fader image to or from black or white, either instantly or over time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;
using com.alvaren.asftu;
using static AsftuStatic;
using FMODUnity;

namespace com.alvaren.asftu
{
    public class SceneLoad : MonoBehaviour
    {
        [System.Serializable]
        public class SceneLoadSetting
        {
            public string sceneName;
            public Vector2 moveToPosition;
            /// <summary>
            /// When non-empty, this object's position is used instead of moveToPosition.
            /// </summary>
            public string moveToObjectName = "";
            public bool isDirectLeft = false;
            public SceneLoadFadeType fadeType;
            public bool showLoadingAnimation = false;
            public Color fadeColor = Color.black;
            public float fadeTimer = 1f;
            /// <summary>
            /// The player's controllable state is toggled after the load only when it differs from
            /// this value.
            /// </summary>
            public bool playerControl = true; // For Loading target level
            /// <summary>
            /// Extra seconds of scaled time to wait after the screen is covered and before loading
            /// starts.
            /// </summary>
            public float waitTimer = 0f;
            /// <summary>
            /// Subscribed to SceneManager.sceneLoaded after LoadingScene has loaded, so it fires
            /// for the target scene and not for LoadingScene.
            /// </summary>
            public UnityAction<Scene, LoadSceneMode> onSceneLoadedAction;
        }


        public struct SceneName
        {
            public const string Initializer = "Initializer";
            public const string LoadingScene = "LoadingScene";
            public const string MainMenu = "MainMenu";
            public const string BaseCamp = "BaseCamp";
            public const string Classroom = "Classroom";
            public const string ThankYouScene = "ThankYouScene";
        }
        public enum SceneLoadFadeType
        {
            None,
            Eye,
            Fade
        }

        /// <summary>
        /// These colors have alpha 0, so a fade-out can snap to the hue while still invisible and
        /// then raise alpha.
        /// </summary>
        public static Color trpBlack = new Color(0, 0, 0, 0);
        public static Color trpWhite = new Color(1, 1, 1, 0);
        public static SceneLoad instance = null;
        /// <summary>
        /// Static, so it keeps the last departed scene name across loads. EnterFrom_ messages and
        /// MoveToPreviousScene both use it.
        /// </summary>
        private static string prevScene;
        public Image fader;
        public Image border;

        [SerializeField]
        private Image loadingAnim;


        private AudioSource audio;

        private bool isLoading = false;
        public bool IsLoading { get => isLoading; }

        public static string PrevScene { get => prevScene; }

        private void Awake()
        {
            if (instance == null) instance = this;
            else if (instance != this) Destroy(gameObject);
            DontDestroyOnLoad(gameObject);
            searchNewAudio();
        }


        private void searchNewAudio()
        {
            // Fetched again after every load, because the main camera can belong to the newly
            // loaded scene.
            audio = Camera.main.GetComponent<AudioSource>();
        }


        public static void MoveScene(SceneLoadSetting sceneLoadSetting)
        {
            // Captured before any loading starts, so it names the scene being left.
            prevScene = SceneManager.GetActiveScene().name;
            if (DialogBox.instance != null)
            {
                DialogBox.instance.sayDialog.ForceHide(true);
            }

            if (instance != null)
            {
                instance.StartCoroutine(instance.LoadAsync(sceneLoadSetting));
            }
            else
            {
                SceneManager.LoadScene(sceneLoadSetting.sceneName);
            }
            // Restoring timeScale to 1 lets the scaled waits in LoadAsync advance even if the game
            // was paused when the move began.
            Time.timeScale = 1f;
        }

        public static void MoveToPreviousScene()
        {
            // A synchronous load with no fade, no player placement and no save point.
            SceneManager.LoadScene(prevScene);
        }

        private void audioFadeOut()
        {
            audio.DOFade(0, 0.5f);
        }

        private void setupSound()
        {
            audio.volume = 0;
            // Starts the clip at a random point, silent, and then fades it to full volume over 1
            // s.
            audio.time = Random.Range(0, audio.clip.length);
            audioFadeIn();
        }

        private void audioFadeIn()
        {
            audio.DOFade(1, 1f);
        }

        /// <summary>
        /// The fader and loading animation both start at alpha 0 and reach 1 over timer. The audio
        /// always fades out over 0.5 s, whatever timer is.
        /// </summary>
        IEnumerator FadeOut(float timer)
        {
            Color color = fader.color;
            color.a = 0f;
            fader.color = color;
            fader.DOFade(1f, timer);

            color = loadingAnim.color;
            color.a = 0f;
            loadingAnim.color = color;
            loadingAnim.DOFade(1f, timer);

            audioFadeOut();//Play Audio fade out 

            yield return new WaitForSeconds(timer);
        }

        IEnumerator FadeIn(float timer)
        {
            fader.DOFade(0f, timer);

            loadingAnim.DOFade(0f, timer);

            yield return new WaitForSeconds(timer);
            // Hidden only after the fade finishes, so it stays inactive until the next load shows
            // it again.
            loadingAnim.gameObject.SetActive(false);
        }

        IEnumerator LoadAsync(SceneLoadSetting setting)
        {
            isLoading = true;
            // The player's collider stays off for the whole move and is turned on again only after
            // repositioning.
            PlayerController.instance.boxCollider.enabled = false;
            loadingAnim.gameObject.SetActive(setting.showLoadingAnimation);
            if (setting.fadeType == SceneLoadFadeType.Fade)
            {
                // This sets the hue, and FadeOut then resets alpha to 0 before fading it in.
                fader.color = setting.fadeColor;
                //load to fade out
                yield return StartCoroutine(FadeOut(setting.fadeTimer));
            }
            else if (setting.fadeType == SceneLoadFadeType.Eye)
            {
                yield return StartCoroutine(DynamicCamera.instance.CloseEyeTransition(0.75f));
            }
            else if (setting.fadeType == SceneLoadFadeType.None)
            {
                // Opaque black at once, with no transition.
                fader.color = Color.black;
            }
            float startTime = Time.time;
            NavigatorManager.Instance.Reset();

            while (Time.time - startTime < setting.waitTimer)
            {
                yield return null;
            }
            // Going through LoadingScene first means the old scene is unloaded before the target
            // loads. The departed scene and the target are therefore never loaded together.
            yield return StartCoroutine(LoadAndUnload(SceneName.LoadingScene));

            //Change player control if needed
            PlayerController playerMover = PlayerController.instance;
            if (playerMover.getControllable() != setting.playerControl)
                playerMover.toggleControllable();

            if (setting.onSceneLoadedAction != null)
            {
                SceneManager.sceneLoaded += setting.onSceneLoadedAction;
            }

            yield return StartCoroutine(LoadAndUnload(setting.sceneName));
            // Leaving BaseCamp, for example, broadcasts EnterFrom_BaseCamp to Fungus flowcharts.
            Fungus.Flowchart.BroadcastFungusMessage($"EnterFrom_{prevScene}");

            searchNewAudio();

            // *set player
            Vector3 newPos;
            // The named object must be found in the loaded scene by GameObject.Find.
            if (setting.moveToObjectName != "")
            {
                newPos = GameObject.Find(setting.moveToObjectName).transform.position;
            }
            else
            {
                newPos = setting.moveToPosition;
            }

            // The player's own z is kept; a Vector2 moveToPosition would otherwise give z 0.
            newPos.z = playerMover.transform.position.z;
            playerMover.transform.position = newPos;
            // Drops any interact target from the old scene and hides its balloons.
            playerMover.charInteract.clearInteract();
            DynamicCamera.instance.CenterCameraToPlayerImmediately();
            // Centring comes before constraining, so the camera ends inside the limits that the
            // new map's MapInfo set.
            DynamicCamera.instance.ConstraintPosition();
            playerMover.boxCollider.enabled = true;
            playerMover.sr.flipX = setting.isDirectLeft;

            Fungus.Parallax.MoveAllParallaxImmediately();

            // The reveal is started but not awaited, so isLoading becomes false while the fade is
            // still running.
            if (setting.fadeType == SceneLoadFadeType.Fade)
            {
                StartCoroutine(FadeIn(setting.fadeTimer));
            }
            else if (setting.fadeType == SceneLoadFadeType.Eye)
            {
                StartCoroutine(DynamicCamera.instance.OpenEyeTransition(0.75f));
            }
            else if (setting.fadeType == SceneLoadFadeType.None)
            {
                fader.color = new Color(0f, 0f, 0f, 0f);
            }

            isLoading = false;

            //save
            string SavePointKey = FindObjectOfType<MapInfo>().GetComponent<MapInfo>().MapName;
            string SavePointDescription = CHAPTER_TITLE[GlobalFlowchart.GetFlowchart().GetIntegerVariable("General_Chapter")];
            Fungus.FungusManager.Instance.SaveManager.AddSavePoint(SavePointKey, SavePointDescription);
            // Waits one frame before clearing input state.
            yield return null;

            //Clear input manager
            InputManager.instance.ClearInputState();
        }

        IEnumerator LoadAndUnload(string sceneName)
        {
            // Taken before the additive load, so the scene unloaded afterwards is the one that was
            // active when this call began.
            Scene lastScene = SceneManager.GetActiveScene();
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            asyncLoad.allowSceneActivation = true;
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
            asyncLoad = SceneManager.UnloadSceneAsync(lastScene);
            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }

        public void ScreenFadeOut()
        {
            // Snaps to transparent black, then raises alpha to opaque over 1.25 s. The White
            // variants do the same with white.
            fader.DOColor(trpBlack, 0);
            fader.DOFade(1, 1.25f);
        }

        public void ScreenFadeIn(float time)
        {
            // Snaps to opaque black and then fades alpha to 0 over time.
            fader.DOColor(Color.black, 0);
            fader.DOFade(0, time);
        }
        public void ScreenFadeOutWhite()
        {
            fader.DOColor(trpWhite, 0);
            fader.DOFade(1, 1.25f);
        }

        public void ScreenFadeOutWhite(float time)
        {
            fader.DOColor(trpWhite, 0);
            fader.DOFade(1, time);
        }

        public void ScreenFadeInWhite()
        {
            fader.DOColor(Color.white, 0);
            fader.DOFade(0, 1.25f);
        }

        public void ScreenFadeInWhite(float time)
        {
            fader.DOColor(Color.white, 0);
            fader.DOFade(0, time);
        }

        public void ScreenOut()
        {
            fader.DOColor(trpBlack, 0);
            // The zero-duration versions switch the screen fully covered or clear immediately.
            fader.DOFade(1, 0);
        }

        public void ScreenIn()
        {
            fader.DOColor(Color.black, 0);
            fader.DOFade(0, 0);
        }

        public void ScreenOutWhite()
        {
            fader.DOColor(trpWhite, 0);
            fader.DOFade(1, 0);
        }

        public void ScreenInWhite()
        {
            fader.DOColor(Color.white, 0);
            fader.DOFade(0, 0);
        }

    }
}
