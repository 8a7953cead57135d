/*
 * Builds the main game scenes from code. Each scene method is tagged with its scene name and
 * creates a root, a MapInfo set up by Map, and the scene's sprites, doors and Fungus flowcharts.
 * Door and Arrivals link scenes by name: a door names its target scene and an arrival marker
 * object that the target scene creates, and the target's flowchart holds one EnterFrom_ block for
 * each scene it can be reached from. Root and Map are also used by the expo and minigame scenes.
 */
using com.alvaren.asftu;
using Fungus;
using NodeEditorFramework.Standard;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>The loading scene, the main menu, BaseCamp, the Classroom beyond its door and
    /// UnboundMode.</summary>
    public static class GameScenes
    {
        [Scene("LoadingScene")]
        static void LoadingScene()
        {
            // The loading scene is a single sprite, with no root or MapInfo.
            SpriteObj("LoadingScreen", null, "loadingScreen");
        }

        public static MapInfo Map(string name, float minX, float maxX, string bgm = "", string ambience = "", bool showAtma = true, bool weather = true)
        {
            // Running is always allowed. minX and maxX become the two-element CameraBounds, so
            // MainMenu's 0, 0 gives a range of zero width. The scene name serves as both MapName
            // and room reference. The caller still has to parent the result under its root.
            return Obj("MapInfo").Add<MapInfo>(m =>
            {
                m.MapName = name;
                m.AllowRun = true;
                m.CameraBounds = new[] { minX, maxX };
                m.BGM = bgm;
                m.Ambience = ambience;
                m.showAtma = showAtma;
                m.showWeather = weather;
                m.room = new RoomReference { room = name };
            });
        }

        /// <summary>Each scene's roots start through singletonLoader, which sends a scene started
        /// on its own through the Initializer.</summary>
        public static GameObject Root(string name)
        {
            GameObject root = Obj(name);
            // Every root made here gets a singletonLoader, and callers parent the rest of the
            // scene under it.
            root.Add<singletonLoader>();
            return root;
        }

        [Scene("MainMenu")]
        static void MainMenu()
        {
            GameObject root = Root("MainMenuRoot");
            // The menu map turns off both Atma and weather.
            Map("MainMenu", 0, 0, "event:/BGM/MainMenu", "event:/AMBN/MainMenu", false, false).transform.SetParent(root.transform);
            SpriteObj("Title", root.transform, "title", 0, 1);
            // The version text object is created inside the configure callback, at (3, -2) under
            // the root, and starts empty.
            root.Add<MainMenuManager>(m => m.versionText = WorldText("Version", root.transform, "", 3, -2));
        }

        /// <summary>A door that moves to another scene on the interact key.</summary>
        public static InteractableObject_MoveScene Door(string name, Transform parent, float x, string toScene, string arriveAt, InteractableObject_MoveScene.direct facing)
        {
            // Doors stand at y -1.02, the same height as the arrival marker objects.
            GameObject go = Obj(name, parent, x, -1.02f);
            go.Add<BoxCollider2D>(b => b.size = new Vector2(0.6f, 1f));
            return go.Add<InteractableObject_MoveScene>(d =>
            {
                d.type = InteractableObject.InteractionTriggerType.Key;
                d.setDirection = facing;
                d.Set("sceneToMove", toScene);
                // arriveAt must match the name of a marker object in the target scene, as
                // FromBaseCamp and FromClassroom do in Classroom and BaseCamp.
                d.moveToPosition = arriveAt;
                // The door's SpriteRenderer is added while the door component is being configured,
                // and is assigned to it in the same step.
                d.spriteRenderer = go.Add<SpriteRenderer>(r => r.sprite = Art("door"));
            });
        }

        /// <summary>A flowchart whose blocks answer the EnterFrom_ messages with a sound.</summary>
        public static Flowchart Arrivals(Transform parent, params string[] fromScenes)
        {
            var flowchart = Obj("Flowchart", parent).Add<Flowchart>();
            foreach (string from in fromScenes)
            {
                // For a source such as Classroom, this makes the block EnterFrom_Classroom, and
                // its single command plays event:/SFX/Arrive_Classroom as a sound effect.
                var play = flowchart.AddBlock("EnterFrom_" + from, "EnterFrom_" + from).AddCommand<FungusFMODPlay>();
                play.eventAudio = "event:/SFX/Arrive_" + from;
                play.typeFMOD = FungusFMODPlay.tipe.SFX;
            }
            return flowchart;
        }

        [Scene("BaseCamp")]
        static void BaseCamp()
        {
            GameObject root = Root("BaseCampRoot");
            Map("BaseCamp", -6, 6, "event:/BGM/BaseCamp", "event:/AMBN/BaseCamp").transform.SetParent(root.transform);
            SpriteObj("Ground", root.transform, "baseCampGround", 0, -1.6f);
            // The door at x 4 sends the player to Classroom's FromBaseCamp marker. The
            // FromClassroom marker at x 3.3, just inside the door, is where a player coming back
            // from Classroom arrives.
            Door("ClassroomDoor", root.transform, 4, "Classroom", "FromBaseCamp", InteractableObject_MoveScene.direct.LEFT);
            Obj("FromClassroom", root.transform, 3.3f, -1.02f);
            // Arrivals from MainMenu, Initializer and UnboundMode each get their own sound block,
            // alongside Classroom's.
            Flowchart flowchart = Arrivals(root.transform, "MainMenu", "Classroom", "Initializer", "UnboundMode");
            // GoToClassroom makes the same move as the door, to FromBaseCamp with a fade, for
            // travel started from the flowchart.
            flowchart.AddBlock("GoToClassroom", "GoToClassroom").AddCommand<MoveSceneFungus>().sceneLoadSetting = new SceneLoad.SceneLoadSetting
            {
                sceneName = "Classroom",
                moveToObjectName = "FromBaseCamp",
                fadeType = SceneLoad.SceneLoadFadeType.Fade,
            };
            flowchart.AddBlock("ShowBorder", "ShowBorder").AddCommand<SetBorderVisibility>();
            // Both border blocks use SetBorderVisibility. Only HideBorder sets visible to false,
            // so ShowBorder keeps the command's own default.
            flowchart.AddBlock("HideBorder", "HideBorder").AddCommand<SetBorderVisibility>().Set("visible", false);
            CampBlocks.Build(root.transform);
        }

        [Scene("Classroom")]
        static void Classroom()
        {
            GameObject root = Root("ClassroomRoot");
            Map("Classroom", -3, 3, "event:/BGM/School", "event:/AMBN/School").transform.SetParent(root.transform);
            // This mirrors BaseCamp's door: it returns to BaseCamp's FromClassroom marker, and
            // FromBaseCamp below is where BaseCamp's door lands.
            Door("BaseCampDoor", root.transform, -2.5f, "BaseCamp", "FromClassroom", InteractableObject_MoveScene.direct.RIGHT);
            Obj("FromBaseCamp", root.transform, -1.8f, -1.02f);
            Arrivals(root.transform, "BaseCamp");
            // A contact trigger where the player stands in BaseCamp's doorway, to show that the
            // player's collider is off while the scenes swap.
            GameObject trap = Obj("DoorwayTrap", root.transform, 4, -1.02f);
            trap.Add<BoxCollider2D>();
            trap.Add<InteractableObject_FungusMessage>(t => t.Set("fungusMessage", "Trap").spriteRenderer = trap.Add<SpriteRenderer>());
            // GetComponentInChildren finds the flowchart that Arrivals just created under the
            // root, so the Trap block here answers the trap's Trap message.
            var trapSound = root.GetComponentInChildren<Flowchart>().AddBlock("Trap", "Trap").AddCommand<FungusFMODPlay>();
            trapSound.eventAudio = "event:/SFX/Trap";
            trapSound.typeFMOD = FungusFMODPlay.tipe.SFX;
        }

        [Scene("UnboundMode")]
        static void UnboundMode()
        {
            GameObject root = Obj("UnboundRoot");
            // Atma is shown but weather is not, and there is no ambience.
            Map("UnboundMode", -2, 2, "event:/BGM/Unbound", "", true, false).transform.SetParent(root.transform);
            SpriteObj("UnboundSky", root.transform, "unboundSky", 0, 1);
        }
    }
}
