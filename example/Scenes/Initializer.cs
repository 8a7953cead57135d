/*
 * Builds the Initializer scene. It makes a canvas holding the splash and language screens, and an
 * Initializer component wired to them and to the shared libraries. It then builds the camera,
 * scene loader, player, dialog box, pause and book menus and managers as objects of their own.
 * Each helper creates its own root and hands components their child objects inside configure
 * callbacks, so references are in place before the helper returns.
 */
using System.Collections.Generic;
using com.alvaren.asftu;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The Initializer scene: the Initializer with its screens and libraries, and the persistent
    /// objects the game reaches through its singletons.
    /// </summary>
    public static partial class Persistent
    {
        [Scene("Initializer")]
        static void Initializer()
        {
            GameObject root = Ui("Initializer");
            root.Add<Canvas>();
            var splash = Ui("SplashScreen", root.transform).Add<SplashScreen>();
            Img("SplashImage", splash.transform, "splash");
            // The splash screen starts inactive, while the language screen is left active.
            splash.gameObject.SetActive(false);

            var language = Ui("ChooseLanguageScreen", root.transform).Add<ChooseLanguageScreen>();
            Tmp("LanguageTitle", language.transform, "Language", 0, 60);
            language.languageText = Tmp("LanguageName", language.transform);
            language.flag = Img("Flag", language.transform, null, 0, -60);

            root.Add<Initializer>(i =>
            {
                // nextScene names MainMenu, whose map is built in GameScenes.
                i.nextScene = "MainMenu";
                i.splashScreen = splash;
                i.chooseLanguageScreen = language;
                i.bucketListLibrary = Assets.BucketList;
                i.buttonLegendLibrary = Assets.ButtonLegends;
                i.nirmalaStoryLibrary = Assets.NirmalaStory;
            });

            // These calls run after the Initializer root exists, and none of them is given that
            // root as parent.
            MainCamera();
            SceneLoader();
            Player();
            DialogBoxObject();
            PauseMenuObject();
            BookMenuObject();
            Managers();
        }

        static void MainCamera()
        {
            GameObject cam = Obj("Main Camera", null, 0, 0);
            // The MainCamera tag is what lets Camera.main find this camera.
            cam.tag = "MainCamera";
            // z -10 keeps the camera in front of the sprites built at z 0. orthographicSize 2.5
            // shows 5 world units of height.
            cam.transform.position = new Vector3(0, 0, -10);
            cam.Add<Camera>(c => c.orthographicSize = 2.5f);
            cam.Add<AudioSource>(a => a.clip = AudioClip.Placeholder("ambience"));
            cam.Add<UnityEngine.U2D.PixelPerfectCamera>();
            // The eyelids sit under a Transition child of the camera, centred 4.2 units above and
            // below it, beyond the 2.5-unit half-height of the view.
            var eyes = Obj("Transition", cam.transform, 0, 0);
            var top = SpriteObj("EyeTop", eyes.transform, "eyelid", 0, 4.2f);
            var bottom = SpriteObj("EyeBottom", eyes.transform, "eyelid", 0, -4.2f);
            cam.Add<DynamicCamera>(d =>
            {
                d.dialogueFader = SpriteObj("DialogueFader", cam.transform, "fader", 0, 0);
                // Both faders start as fully transparent black.
                d.dialogueFader.color = new Color(0, 0, 0, 0);
                d.unboundFader = SpriteObj("UnboundFader", cam.transform, "fader", 0, 0);
                d.unboundFader.color = new Color(0, 0, 0, 0);
                d.transitionContainer = eyes.transform;
                // The two eyelid transforms are passed in top-then-bottom order.
                d.Set("transitionEye", new[] { top.transform, bottom.transform });
            });
        }

        static void SceneLoader()
        {
            GameObject root = Ui("SceneLoad");
            root.Add<Canvas>();
            root.Add<SceneLoad>(s =>
            {
                s.fader = Img("Fader", root.transform, "fader");
                // The fader starts transparent and the border inactive. The loading image is
                // handed over by name through Set.
                s.fader.color = new Color(0, 0, 0, 0);
                s.border = Img("Border", root.transform, "border");
                s.border.gameObject.SetActive(false);
                s.Set("loadingAnim", Img("Loading", root.transform, "loading"));
            });
        }

        static void Managers()
        {
            Obj("InputManager").Add<InputManager>();
            Obj("FMODSounds").Add<FMODSounds>(f =>
            {
                f.footstep = "event:/SFX/Footstep";
                f.schoolAmbience = "event:/AMBN/School";
                f.townAmbience = "event:/AMBN/Town";
            });
            Obj("NavigatorManager").Add<NavigatorManager>(n =>
            {
                // The cat navigator is created under the manager's own object, through n.transform
                // inside the callback. It is element 0 and starts inactive.
                n.navigators = new[] { SpriteObj("CatNavigator", n.transform, "cat").gameObject };
                n.navigators[0].SetActive(false);
            });
            Obj("IngameTouchControllerManager").Add<IngameTouchControllerManager>();
            // Both prefabs are loaded from Resources by path. Resources.Load returns null if
            // nothing exists at that path.
            Obj("SpacediveManager").Add<SpacediveManager>(s => s.spaceDiveFlowerTargetPrefab = Resources.Load<GameObject>("SpacediveFlower"));
            Obj("DebugManager").Add<DebugManager>(d => d.Set("debugPanelPre", Resources.Load<GameObject>("DebugPanel")));
            Notifications();
            Weather();
            Expo();
            Obj("Readout").Add<Readout>();
        }

        static void Notifications()
        {
            GameObject root = Ui("NotificationManager");
            root.Add<Canvas>();
            // The notification panel is placed at (420, 200) on its own canvas, gets an icon and a
            // label, and starts inactive. The cast relies on the Ui object having a RectTransform.
            var ui = Ui("Notification", root.transform, 420, 200).Add<NotificationUI>();
            ui.icon = Img("Icon", ui.transform);
            ui.label = Tmp("Label", ui.transform);
            ui.rectTransform = (RectTransform)ui.transform;
            ui.gameObject.SetActive(false);
            root.Add<NotificationManager>(n => n.Set("notficationUI", ui));
        }

        static void Weather()
        {
            GameObject root = Obj("WeatherManager");
            var rain = new List<Animator>();
            var ground = new List<Animator>();
            // This loop builds two Rain and two RainGround sprites. Each gets a looping rainNormal
            // clip of 0.5 and a looping rainHeavy clip of 0.3.
            for (int i = 0; i < 2; i++)
            {
                rain.Add(SpriteObj("Rain" + i, root.transform, "rain").gameObject.Add<Animator>().SetClip("rainNormal", 0.5f, null, true).SetClip("rainHeavy", 0.3f, null, true));
                ground.Add(SpriteObj("RainGround" + i, root.transform, "rainGround").gameObject.Add<Animator>().SetClip("rainNormal", 0.5f, null, true).SetClip("rainHeavy", 0.3f, null, true));
            }
            Transform birds = Obj("Birds", root.transform, 0, 1.5f).transform;
            // Bird i sits at x 3i and y 0.3i inside the Birds group at y 1.5, so the two birds
            // start at (0, 1.5) and (3, 1.8). Each gets a HorizontalMovingObject with speed 0.4.
            for (int i = 0; i < 2; i++) SpriteObj("Bird" + i, birds, "bird", i * 3, i * 0.3f).gameObject.Add<HorizontalMovingObject>().Set("speed", 0.4f);
            Transform clouds = Obj("Clouds", root.transform).transform;
            root.Add<WeatherManager>(w =>
            {
                w.rainAnimators = rain.ToArray();
                w.rainGroundAnimators = ground.ToArray();
                w.skyNormal = Art("skyNormal");
                w.skyRainNormal = Art("skyRainNormal");
                w.skyRainHeavy = Art("skyRainHeavy");
                w.cloudContainer = clouds;
                // Both cloud managers share the Clouds container, and the rain manager draws from
                // the cloudRain sprites.
                w.cloudManagerNormal = CloudManagerObj("CloudManagerNormal", clouds, "cloud");
                w.cloudManagerRain = CloudManagerObj("CloudManagerRain", clouds, "cloudRain");
                w.cloudRain1 = SpriteObj("CloudRain1", root.transform, "cloudRainBig", 0, 2);
                // The two big rain clouds hang at y 2 and 2.5, directly under the weather root and
                // outside the Clouds container.
                w.cloudRain2 = SpriteObj("CloudRain2", root.transform, "cloudRainBig", 0, 2.5f);
                w.Set("birdContainer", birds);
                w.RainAmbience = "event:/AMBN/Rain";
                w.flashSpriteRenderer = SpriteObj("Flash", root.transform, "flash");
                // The flash sprite starts as transparent white.
                w.flashSpriteRenderer.color = new Color(1, 1, 1, 0);
                w.flashSFX = "event:/SFX/Thunder";
            });
        }

        static CloudManager CloudManagerObj(string name, Transform parent, string sprite)
        {
            // Sprite names get A and B suffixes, so "cloud" loads cloudA and cloudB. Both managers
            // share the Cloud prefab and the y range of 1.2 to 2.2.
            return Obj(name, parent).Add<CloudManager>(m =>
            {
                m.prefab = Resources.Load<Cloud>("Cloud");
                m.minY = 1.2f;
                m.maxY = 2.2f;
                m.spriteList = new List<Sprite> { Art(sprite + "A"), Art(sprite + "B") };
            });
        }

        static void Expo()
        {
            GameObject root = Ui("ExpoManager");
            root.Add<Canvas>();
            // The video gets a clip object named expo with length 5, and its object starts
            // inactive.
            var video = Ui("ExpoVideo", root.transform).Add<UnityEngine.Video.VideoPlayer>(v => v.clip = new UnityEngine.Video.VideoClip { name = "expo", length = 5 });
            video.gameObject.SetActive(false);
            var notification = Ui("ExpoNotification", root.transform);
            root.Add<ExpoManager>(e =>
            {
                e.expoVideo = video;
                // The thank-you image is created inside the configure callback, as a child of the
                // expo canvas.
                e.thankYouScreen = Img("ThankYouScreen", root.transform, "thankYou");
                e.Set("notificationUI", notification);
                e.Set("notificationText", Tmp("ExpoNotificationText", notification.transform));
                // The confirm button and the text are children of the ExpoNotification object.
                // They and the timer value of 10 are assigned by name through Set.
                e.Set("confirmationButton", Ui("ExpoConfirm", notification.transform).Add<Button>());
                e.Set("confirmationTimer", 10f);
            });
        }
    }
}
