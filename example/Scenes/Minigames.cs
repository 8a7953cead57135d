/*
 * Builds the minigame scenes. MinigameRoot gives each one a root through GameScenes.Root and a
 * MapInfo with camera bounds of -3 to 3, music from event:/BGM/ plus the scene name, no ambience
 * and no weather. Anim adds an Animator with looping clips to a sprite. Each scene builds its
 * sprites and hands them to its game component in a configure callback. Flappy and FlappyColumns
 * share FlappyScene and differ only in the starting value of the column pool's
 * DoodleJumpManager.gameStarted; both load the Flappy/Column prefab built here.
 */
using Fungus;
using UnityEngine;
using static Example.Build;
using static Example.GameScenes;

namespace Example
{
    /// <summary>The minigames: Jankenpon, fetch dog, stealth and flappy.</summary>
    public static class Minigames
    {
        /// <summary>A scene root with its MapInfo; the minigames hide Atma.</summary>
        public static Transform MinigameRoot(string name, bool showAtma = false)
        {
            GameObject root = Root(name + "Root");
            // For Jankenpon, this gives the music event event:/BGM/Jankenpon.
            Map(name, -3, 3, "event:/BGM/" + name, "", showAtma, false).transform.SetParent(root.transform);
            return root.transform;
        }

        /// <summary>A sprite with an animator and its looping clips.</summary>
        public static Animator Anim(string name, Transform parent, string sprite, float x, float y, params string[] states)
        {
            var anim = SpriteObj(name, parent, sprite, x, y).gameObject.Add<Animator>();
            // Each named state becomes a looping clip of length 1.
            foreach (string s in states) anim.SetClip(s, 1f, null, true);
            return anim;
        }

        [Scene("Jankenpon")]
        static void Jankenpon()
        {
            Transform root = MinigameRoot("Jankenpon");
            var names = new[] { "rock", "paper", "scissors", "question", "blank", "bluff" };
            MiniGameJankenponHandIcon Slot(string name, float x, float y, string sprite)
            {
                var sr = SpriteObj(name, root, sprite, x, y);
                return sr.gameObject.Add<MiniGameJankenponHandIcon>(h => h.icon = sr);
            }
            var canvas = Ui("JankenponCanvas", root);
            canvas.Add<Canvas>();
            root.gameObject.Add<MiniGameJankenpon>(j =>
            {
                // iconArr follows the order of names, so index 0 is rock and index 5 is bluff.
                j.iconArr = System.Array.ConvertAll(names, Art);
                // Player icons sit 0.6 apart, at x -2.4, -1.8 and -1.2. The selection arrow starts
                // above the first one, at -2.4.
                j.playerHandIconArr = new[] { Slot("PlayerIcon0", -2.4f, -1.5f, "rock"), Slot("PlayerIcon1", -1.8f, -1.5f, "paper"), Slot("PlayerIcon2", -1.2f, -1.5f, "scissors") };
                j.enemyHandIconArr = new MiniGameJankenponHandIcon[4];
                // This makes four enemy hints at x 1.2, 1.8, 2.4 and 3.0, built with no sprite.
                for (int i = 0; i < 4; i++) j.enemyHandIconArr[i] = Slot("EnemyHint" + i, 1.2f + 0.6f * i, 1.5f, null);
                j.playerSelectionArrow = SpriteObj("SelectionArrow", root, "arrow", -2.4f, -1f);
                j.playerHand = SpriteObj("PlayerHand", root, null, -1, 0);
                j.enemyHand = SpriteObj("EnemyHand", root, null, 1, 0);
                // The timer bar and win counter are UI elements on the scene's own canvas, unlike
                // the hand sprites.
                j.timerBar = Img("TimerBar", canvas.transform, "timerBar", 0, 220);
                j.winCounterText = Tmp("WinCounter", canvas.transform, "", 300, 220);
            });
        }

        [Scene("FetchDog")]
        static void FetchDog()
        {
            Transform root = MinigameRoot("FetchDog");
            // The prepare0 to prepare4 clips registered here carry the same names listed in
            // animationPreparingThrowArr below.
            var atma = Anim("AtmaThrow", root, "atmaThrow", -2, -0.5f, "groundtake", "prepare0", "prepare1", "prepare2", "prepare3", "prepare4", "Throw");
            var dog = Anim("Dog", root, "dog", -2.6f, -0.8f, "idle", "walk");
            var stick = Anim("Stick", root, "stick", 0, 0, "StickRotation", "StickDefault");
            // The stick and the direction arrow start inactive.
            stick.gameObject.SetActive(false);
            var arrow = SpriteObj("ArrowDirection", root, "throwArrow", -1.8f, -0.3f);
            arrow.gameObject.SetActive(false);
            root.gameObject.Add<MinigameFetchDog>(f =>
            {
                f.animationPreparingThrowArr = new[] { "prepare0", "prepare1", "prepare2", "prepare3", "prepare4" };
                f.atmaAnimator = atma;
                f.dogAnimator = dog;
                f.stickAnimator = stick;
                f.exclamationIcon = SpriteObj("Exclamation", root, "exclamation", -2, 0.4f).gameObject;
                f.arrowDirection = arrow.transform;
                // The curve is linear, from (0, 0) to (1, 1).
                f.arrowDirectionAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
            });
        }

        /// <summary>Atma walks on the arrows and crouches on none; two teachers watch their areas,
        /// one with a lit patch where even a crouching Atma is seen.</summary>
        [Scene("Stealth")]
        static void Stealth()
        {
            Transform root = MinigameRoot("Stealth", true);
            var game = Obj("Stealth", root);
            var flowchart = Obj("StealthFlowchart", root).Add<Flowchart>();
            // The Lose block plays the caught sound. Its flowchart sits beside the Stealth object,
            // not inside it.
            var caught = flowchart.AddBlock("Lose").AddCommand<FungusFMODPlay>();
            caught.eventAudio = "event:/SFX/Caught";
            caught.typeFMOD = FungusFMODPlay.tipe.SFX;

            var atmaAnim = Anim("StealthAtma", game.transform, "atmaSneak", 0, -1.02f);
            // crouch and crouchToWalk carry StartCrouch and StartWalk. walk loops over 0.8, with a
            // stepSound event at 0.5.
            atmaAnim.SetClip("crouch", 0.4f, "StartCrouch").SetClip("crouchToWalk", 0.4f, "StartWalk")
                .SetClip("walk", 0.8f, null, true).AddEvent("walk", 0.5f, "stepSound");
            atmaAnim.gameObject.Add<BoxCollider2D>(b => b.size = new Vector2(0.3f, 1f));
            // A gravity scale of 0 keeps Atma's rigidbody from falling.
            atmaAnim.gameObject.Add<Rigidbody2D>(r => r.gravityScale = 0);
            var atma = atmaAnim.gameObject.Add<MinigameStealthAtmaController>(a =>
            {
                a.animator = atmaAnim;
                a.sr = atmaAnim.GetComponent<SpriteRenderer>();
                a.speed = 1.5f;
                // The exposed icon is a child of Atma, 0.8 above it.
                a.exposedIcon = SpriteObj("ExposedIcon", atmaAnim.transform, "exposed", 0, 0.8f).gameObject;
            });
            MinigameStealthTeacherController Teacher(string name, float x, float width)
            {
                var anim = Anim(name, game.transform, "teacher", x, -1.02f, "Search");
                // ChangeState events take Suspicious on to LookBehind and LookBehindToSearch back
                // to Search. Search and LookBehind loop.
                anim.SetClip("Suspicious", 1f).AddEvent("Suspicious", 1f, "ChangeState", MinigameStealthTeacherController.State.LookBehind)
                    .SetClip("LookBehind", 1f, null, true)
                    .SetClip("LookBehindToSearch", 0.5f).AddEvent("LookBehindToSearch", 1f, "ChangeState", MinigameStealthTeacherController.State.Search);
                // Each teacher's collider is width by 2. Teacher A at 3.5 covers x 2 to 5, and
                // teacher B at 8 covers x 6.5 to 9.5.
                anim.gameObject.Add<BoxCollider2D>(b => b.size = new Vector2(width, 2f));
                return anim.gameObject.Add<MinigameStealthTeacherController>(t => t.animator = anim);
            }
            var lamp = Obj("LitPatch", game.transform, 3.5f, -1.02f);
            // The lit patch spans x 3.2 to 3.8, inside teacher A's area.
            lamp.Add<BoxCollider2D>(b => b.size = new Vector2(0.6f, 1f));
            lamp.Add<MinigameStealthExposedArea>();
            game.Add<MinigameStealth>(s =>
            {
                s.atma = atma;
                s.teacherList = new[] { Teacher("TeacherA", 3.5f, 3f), Teacher("TeacherB", 8f, 3f) };
                s.flowchart = flowchart;
            });
            // The whole Stealth object is switched off after wiring. The MapInfo and the flowchart
            // stay active.
            game.SetActive(false);
        }

        [Prefab("Flappy/Column")]
        static GameObject FlappyColumn()
        {
            // A column sprite with a 0.6 by 4 collider. Its path matches the Resources.Load call
            // in FlappyScene.
            var column = SpriteObj("Column", null, "column").gameObject;
            column.Add<BoxCollider2D>(b => b.size = new Vector2(0.6f, 4f));
            return column;
        }

        /// <summary>The duck at the origin; the pool puts its columns at x 0, across the duck's
        /// path, once its DoodleJumpManager has started (from the start in FlappyColumns).</summary>
        [Scene("Flappy")]
        static void Flappy() => FlappyScene(false);

        [Scene("FlappyColumns")]
        static void FlappyColumns() => FlappyScene(true);

        static void FlappyScene(bool columnsStarted)
        {
            Transform root = MinigameRoot("Flappy");
            var duck = SpriteObj("Duck", root, "duck");
            duck.gameObject.Add<BoxCollider2D>(b => b.size = new Vector2(0.4f, 0.4f));
            // The duck's rigidbody has a gravity scale of 0.
            duck.gameObject.Add<Rigidbody2D>(r => r.gravityScale = 0);
            root.gameObject.Add<Flappy_Controller>(f =>
            {
                f.Set("player", duck.gameObject.Add<Flappy_Duck>());
                // The timer at (-2.5, 1) and the progress bar at (0, 2) are world sprites, not UI
                // elements.
                f.Set("timerUI", SpriteObj("TimerBar", root, "timerBar", -2.5f, 1).transform);
                f.Set("progressUI", SpriteObj("ProgressBar", root, "progressBar", 0, 2).transform);
                f.isFlappy = true;
            });
            var pool = Obj("ColumnPool", root);
            // columnsStarted is the only difference between the two Flappy scenes.
            pool.Add<DoodleJumpManager>(d => d.gameStarted = columnsStarted);
            pool.Add<PlatformPool>(p =>
            {
                p.columnPrefab = Resources.Load<GameObject>("Flappy/Column");
                // The pool holds three columns, spawned at x 0, which is the duck's x.
                p.columnPoolSize = 3;
                p.Set("spawnXPosition", 0f);
            });
        }
    }
}
