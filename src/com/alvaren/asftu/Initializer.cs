/*
 * Starting from Awake, a coroutine sets up localization, save data, resolution and the game
 * managers, marks the game initialized and caps the frame rate. It then applies the saved language
 * and waits a frame. If no language was saved, it shows the language chooser first. Loading then
 * plays the splash before opening nextScene, or returns directly to a recorded previous scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace com.alvaren.asftu
{
    public class Initializer : MonoBehaviour
    {
        public SplashScreen splashScreen;

        public string                  nextScene;
        public ChooseLanguageScreen    chooseLanguageScreen;
        public BucketListLibrary       bucketListLibrary;
        public ButtonLegendLibrary     buttonLegendLibrary;
        public NirmalaStoryLibrary     nirmalaStoryLibrary;

        public void Awake()
        {
            StartCoroutine(Init());
        }

        public IEnumerator Init()
        {
			Cursor.visible = false;

            Debug.Log(Fungus.FungusManager.Instance);

            I2.Loc.LocalizationManager.InitializeIfNeeded();
            LocalizationManager.Init();

            AsftuSaveManager.InitNewInstance();

            ResolutionManager.InitResolution();

            InventoryManager.Init();
            CollectibleManager.Init();
            QuestManager.Init(bucketListLibrary);
            ButtonLegendManager.Init(buttonLegendLibrary);
            NirmalaStoryManager.Init(nirmalaStoryLibrary);

            AsftuStatic.SetInitialized();

			// Unity ignores targetFrameRate while vSyncCount is nonzero, so vsync is turned off
			// first for the 30 fps cap to take effect.
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = 30;

			chooseLanguageScreen.gameObject.SetActive(false);
			string savedLanguage = AsftuSaveManager.Instance.mainData.activeLanguage;
			LocalizationManager.SetActiveLanguage(savedLanguage);
			// Applying stores the language it fell back to, so the saved one is put back: the
			// language screen appears only when none was saved.
			AsftuSaveManager.Instance.mainData.activeLanguage = savedLanguage;

            yield return null;

			if(string.IsNullOrEmpty(AsftuSaveManager.Instance.mainData.activeLanguage))
			{
				// Loading waits for the chooser's callback, so no scene change happens until a
				// language is picked.
				chooseLanguageScreen.Show(() =>
				{
                    StartCoroutine(Loading());
				});
			}
			else
			{
				StartCoroutine(Loading());
			}
        }

        private IEnumerator Loading()
        {
            yield return null;

            // Touch controls are hidden while the splash or scene transition runs.
            IngameTouchControllerManager.Instance.gameObject.SetActive(false);

			if(string.IsNullOrEmpty(SceneLoad.PrevScene))
            {
				splashScreen.StartSplash(GoToNextScreen);
			}
			else
            {
                // A recorded previous scene replaces the inspector-set target, and the game is
                // reset before moving back to it.
                nextScene = SceneLoad.PrevScene;
				AsftuStatic.ResetGame(true);
				GoToNextScreen();
			}
        }

        private void GoToNextScreen()
        {
			SceneLoad.MoveScene(new SceneLoad.SceneLoadSetting()
			{
				sceneName = nextScene,
				fadeType = SceneLoad.SceneLoadFadeType.Fade,
				moveToPosition = new Vector2(0f, -1.02f)
			});
		}
    }
}
