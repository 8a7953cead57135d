/*
 * Builds four kinds of minigame scenes, each under the root that MinigameRoot returns. Each ends
 * with a controller component that the scene's objects are wired into, mostly through string-named
 * Set calls. The candle puzzle registers integer and boolean variables on its flowchart and gives
 * ErikDungeon the fires in the same index order as their default colours. Both eavesdrop scenes go
 * through Eavesdrop, which returns the listener's controller so each caller can add its own
 * characters under the same root. Rebirth sets up a falling figure, two checkpoints and credit
 * text prefabs for RebirthManager.
 */
using Fungus;
using TMPro;
using UnityEngine;
using static Example.Build;
using static Example.Minigames;

namespace Example
{
    /// <summary>The candle and rotating puzzles, the two eavesdrop scenes and the rebirth fall.</summary>
    public static class Puzzles
    {
        /// <summary>
        /// Seven names, one for each value 0 to 6, passed to Anim for every candle, every torch and
        /// the carried candle.
        /// </summary>
        static readonly string[] Colors = { "0", "1", "2", "3", "4", "5", "6" };

        /// <summary>Erik's dungeon: the first candle on its holder, six cake candles (two a cake)
        /// and three wall torches to take colours from. Candle colours: 1 blue, 2 green, 3 red,
        /// 4 yellow, 5 orange, 6 purple.</summary>
        [Scene("CandlePuzzle")]
        static void CandlePuzzle()
        {
            Transform root = MinigameRoot("CandlePuzzle", true);
            var flowchart = Obj("ErikFlowchart", root).Add<Flowchart>();
            // Each variable is added as a component and also registered in flowchart.variables.
            void Var<T, V>(string key, V value) where T : VariableBase<V>
            {
                var v = flowchart.gameObject.Add<T>();
                v.Key = key;
                v.Value = value;
                flowchart.variables.Add(v);
            }
            // Index 0 is the first candle, 1 to 6 are the cake candles and 7 to 9 are the torches.
            // The loop below starts at 1, so candle1 to candle9 hold 0, 3, 0, 1, 0, 6, 5, 2 and 3,
            // and the first candle's 0 gets no variable.
            int[] defaults = { 0, 0, 3, 0, 1, 0, 6, 5, 2, 3 };
            Var<IntegerVariable, int>("carryingcolor", 0);
            for (int i = 1; i < defaults.Length; i++) Var<IntegerVariable, int>("candle" + i, defaults[i]);
            // Three flags, candle1true to candle3true, all false at the start.
            for (int i = 1; i <= 3; i++) Var<BooleanVariable, bool>($"candle{i}true", false);

            var holder = SpriteObj("FirstCandleHolder", root, "candleHolder", -2.5f, -0.8f);
            var fires = new ErikDungeon_MiniFire[defaults.Length];
            for (int i = 0; i < fires.Length; i++)
            {
                Transform parent = i == 0 ? holder.transform : root;
                // Cake candles get x = -1.5 + 0.5i, which is -1 to 1.5 for i = 1 to 6, at y 0.
                // Torches get x = 0.5i - 1, which is 2.5, 3 and 3.5 for i = 7 to 9, at y 1. The
                // first candle sits at 0 on its holder.
                float x = i == 0 ? 0 : i <= 6 ? -1.5f + 0.5f * i : 0.5f * i - 1;
                var anim = Anim(i == 0 ? "FirstCandle" : i <= 6 ? "Candle" + i : "Torch" + i, parent, "candle", x, i <= 6 ? 0 : 1, Colors);
                // fires uses the same indexing as defaults, and each fire's defaultColor is its
                // entry there.
                fires[i] = anim.gameObject.Add<ErikDungeon_MiniFire>().Set("defaultColor", defaults[i]);
            }
            var carried = Anim("CarriedCandle", root, "carriedCandle", 2.5f, 2, Colors);
            // The carried candle starts hidden at (2.5, 2).
            carried.gameObject.SetActive(false);
            Obj("ErikDungeon", root).Add<ErikDungeon>(e => e.Set("fl", flowchart).Set("miniFires", fires).Set("candleUI", carried));
        }

        /// <summary>Three doors and two levers, each lever turning every door. Lever A: A 90,
        /// B 180 inverted, C 90; lever B: A 270, B 90, C 180 inverted. Answers: front, left, left.</summary>
        [Scene("RotatingPuzzle")]
        static void RotatingPuzzle()
        {
            Transform root = MinigameRoot("RotatingPuzzle", true);
            root.gameObject.Add<RotatingPuzzle>();
            // Doors stand at x -1, 0 and 1, at height 0.5, and each carries its expected face.
            RotatingPuzzle_Door Door(string name, float x, RotatingPuzzle_Door.FACE answer)
                => SpriteObj(name, root, "puzzleDoor", x, 0.5f).gameObject.Add<RotatingPuzzle_Door>(d => d.solveAnswer = answer);
            var a = Door("DoorA", -1, RotatingPuzzle_Door.FACE.FRONT);
            var b = Door("DoorB", 0, RotatingPuzzle_Door.FACE.LEFT);
            var c = Door("DoorC", 1, RotatingPuzzle_Door.FACE.LEFT);
            // The cast uses quarters as the ROTATEPOWER underlying value, so 1, 2 and 3 have to
            // match that enum's values.
            leverRotate Link(RotatingPuzzle_Door door, int quarters, bool invert)
                => new leverRotate { door = door, rotatePower = (leverRotate.ROTATEPOWER)quarters, invert = invert };
            // The levers stand at x -2 and 2, at height -1, below the doors.
            SpriteObj("LeverA", root, "lever", -2, -1).gameObject.Add<RotatingPuzzle_Lever>()
                .Set("doors", new[] { Link(a, 1, false), Link(b, 2, true), Link(c, 1, false) });
            SpriteObj("LeverB", root, "lever", 2, -1).gameObject.Add<RotatingPuzzle_Lever>()
                .Set("doors", new[] { Link(a, 3, false), Link(b, 1, false), Link(c, 2, true) });
        }

        /// <summary>The eavesdrop scenes share their shape: the dialogue text in a say dialog, a
        /// flowchart with a block per line (its key and number), and the listener peeking on Space.</summary>
        static T Eavesdrop<T>(string scene, string key, string[] lines, string release) where T : EventMainCharControl
        {
            Transform root = MinigameRoot(scene, false);
            var canvas = Ui("DialogCanvas", root);
            canvas.Add<Canvas>();
            var dialog = Ui("SayDialog", canvas.transform, 0, 150);
            dialog.Add<SayDialog>();
            Ui("StoryText", dialog.transform).Add<UnityEngine.UI.Text>();
            var flowchart = Obj("EavesdropFlowchart", root).Add<Flowchart>();
            for (int i = 0; i < lines.Length; i++)
            {
                // Block names are the key plus a 1-based number, for example library1 to library3.
                // The same key is given to the controller as dialogKey.
                var say = flowchart.AddBlock(key + (i + 1), key + (i + 1)).AddCommand<Say>();
                say.storyText = lines[i];
                // The lines neither wait for a click nor fade when done.
                say.waitForClick = false;
                say.fadeWhenDone = false;
            }
            var listener = Anim("Listener", root, "listener", -1.5f, -1, "peek", "hide", "listenGasp", "stirAuto", "toListen", "listenIdle");
            listener.gameObject.Add<AudioSource>();
            // Returns the listener's controller. Callers get the root back as e.transform.parent,
            // which relies on Listener being created directly under root.
            return listener.gameObject.Add<T>(e =>
            {
                // Pressing plays peek and releasing plays hide, two of the listener's six clip
                // names.
                e.OnPressAnimation = "peek";
                e.OnReleaseAnimation = "hide";
                e.Set("dialogKey", key);
                // The clip is made from the release name, standUp in both callers.
                e.Set("clip", AudioClip.Placeholder(release));
            });
        }

        [Scene("LibraryEavesdrop")]
        static void LibraryEavesdrop()
        {
            var e = Eavesdrop<libraryEavesdrop>("LibraryEavesdrop", "library",
                new[] { "The exam is moved to Monday.", "Tell nobody yet.", "Meet me after class." }, "standUp");
            Transform root = e.transform.parent;
            // The teacher and Marin stand at x 1 and 2, to the right of the listener at -1.5.
            e.Set("guruAnim", Anim("Teacher", root, "teacher", 1, -1, "talk", "toTalk"));
            e.Set("marinAnim", Anim("Marin", root, "marin", 2, -1, "listen", "toListen"));
        }

        [Scene("SotoAyamEavesdropping")]
        static void SotoAyamEavesdropping()
        {
            var e = Eavesdrop<SotoAyamEavesdropping>("SotoAyamEavesdropping", "soto",
                new[] { "Did you hear about the new girl?", "She sits by the window.", "She likes the library." }, "standUp");
            Transform root = e.transform.parent;
            // Lulu and the two friends stand at x 1, 2 and 3.
            e.Set("luluAnim", Anim("Lulu", root, "lulu", 1, -1, "idle", "talk"));
            e.Set("friend1Anim", Anim("Friend1", root, "friend1", 2, -1, "watch"));
            e.Set("friend2Anim", Anim("Friend2", root, "friend2", 3, -1, "talk", "watch"));
        }

        /// <summary>Atma falls past two checkpoints while the credit lines come and go, 4 units
        /// apart. A steady fall stands in for the engine's gravity.</summary>
        [Scene("Rebirth")]
        static void Rebirth()
        {
            Transform root = MinigameRoot("Rebirth", false);
            var fly = Anim("AtmaFly", root, "atmaFly", 0, 0, "fly", "white", "ball");
            fly.Play("fly");
            // The figure gets a downward velocity of 3 units per second at the start. The
            // checkpoints below sit 10 and 25 units down.
            fly.gameObject.Add<Rigidbody2D>(r => r.velocity = new Vector2(0, -3));
            var canvas = Ui("CreditCanvas", root);
            canvas.Add<Canvas>();
            // Credit prefabs start with empty text in fully transparent white, at x -200 and 200
            // on the canvas.
            TextMeshProUGUI Credit(string name, float x) => Tmp(name, canvas.transform, "", x, 0).Set("color", new Color(1, 1, 1, 0));
            root.gameObject.Add<RebirthManager>(r =>
            {
                r.atmaFlyAnimator = fly;
                r.checkPoint1 = Obj("CheckPoint1", root, 0, -10).transform;
                r.checkPoint2 = Obj("CheckPoint2", root, 0, -25).transform;
                // textList holds a single world-space title, "Rebirth", at (0, 1).
                r.textList = new System.Collections.Generic.List<TextMeshPro> { WorldText("Title", root, "Rebirth", 0, 1) };
                r.creditTextContainer = Ui("FadingCredits", canvas.transform).transform;
                r.creditTextLeftPrefab = Credit("CreditLeft", -200);
                r.creditTextRightPrefab = Credit("CreditRight", 200);
            });
        }
    }
}
