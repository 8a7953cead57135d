/*
 * Drives the puzzle and story scenes through script calls on named objects, in the order the
 * scenes' wiring would make them. It then checks screens and the "Name: value" lines those calls
 * leave in the output. Candle tests read puzzle state back through ErikFlowchart variable getters,
 * and door tests read it through rotations and getSolved. Both eavesdrop scenes share one script
 * in Eavesdrop, so only their text and animation names differ.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Tests.GameRun;
using static Tests.MinigameTests;

namespace Tests
{
    /// <summary>The puzzles and scenes: candles, rotating doors, the two eavesdrop
    /// scenes and the rebirth fall. Public steps are called as the scene's wiring would.</summary>
    public class PuzzleTests
    {
        /// <summary>
        /// Prefixes for call commands; the method name and its arguments follow them.
        /// </summary>
        const string Flow = "call ErikFlowchart.";
        const string Erik = "call ErikDungeon.";

        [Fact]
        public void CandlePuzzleCarriesColoursAndLightsTheThreeCakes()
        {
            // Picks up the first candle, then lights candles 1, 3 and 5 and checks each cake right
            // after its candle. GetLight 9 comes before lighting candle 3, and GetLight 7 before
            // lighting candle 5.
            string output = GameRun.Run(Start + Erik + "PickFirstCandle; wait 2; show; " + Flow + "GetIntegerVariable carryingcolor; "
                + Erik + "LightCandle 1; " + Erik + "CheckCake1; " + Erik + "GetLight 9; " + Erik + "LightCandle 3; " + Erik + "CheckCake2; "
                + Erik + "GetLight 7; " + Erik + "LightCandle 5; " + Erik + "CheckCake3; wait 2; show; "
                + Flow + "GetIntegerVariable candle1; " + Flow + "GetIntegerVariable candle3; " + Flow + "GetIntegerVariable candle9; "
                + Flow + "GetIntegerVariable carryingcolor; " + Flow + "GetBooleanVariable candle1true; " + Flow + "GetBooleanVariable candle2true; "
                + Flow + "GetBooleanVariable candle3true; " + Erik + "HideCandleCanvas; show; " + Erik + "ShowCandleCanvas; show", "CandlePuzzle");
            string[] s = Screens(output);
            Assert.True(s.Length == 4, output);
            Assert.Null(Line(s[0], "FirstCandleHolder"));
            Assert.Contains("<4>", Line(s[0], "CarriedCandle"));
            Assert.Contains("GetIntegerVariable carryingcolor: 4", output);
            Assert.Contains("<4>", Line(s[1], "Candle1"));
            Assert.Contains("<3>", Line(s[1], "Candle3"));
            Assert.Contains("<5>", Line(s[1], "Candle5"));
            // Once the last candle is lit, the carried candle shows 0. Candle 9, passed to
            // GetLight 9 earlier, also reads 0.
            Assert.Contains("<0>", Line(s[1], "CarriedCandle"));
            foreach (string value in new[] { "candle1: 4", "candle3: 3", "candle9: 0", "carryingcolor: 0", "candle1true: True", "candle2true: True", "candle3true: True" })
                Assert.Contains(value, output);
            // Hiding the candle canvas removes the carried candle line from the screen, and
            // showing it brings the line back.
            Assert.Null(Line(s[2], "CarriedCandle"));
            Assert.NotNull(Line(s[3], "CarriedCandle"));
        }

        /// <summary>Cake 1 takes yellow or red, cake 2 blue or red, cake 3 orange or purple; any
        /// other colour, or an empty candle, leaves the flag unset.</summary>
        [Fact]
        public void CandleColourChecks()
        {
            string Check(int cake) => $"{Erik}CheckCake{cake}; {Flow}GetBooleanVariable candle{cake}true; ";
            string output = GameRun.Run(Start + Erik + "GetLight 8; " + Erik + "LightCandle 1; " + Check(1)
                + Erik + "PickFirstCandle; " + Erik + "LightCandle 3; " + Check(2)
                + Erik + "GetLight 9; " + Erik + "LightCandle 5; " + Check(3)
                + Erik + "GetLight 5; " + Check(3) + Erik + "LightCandle 3; " + Check(2), "CandlePuzzle");
            string[] flags = Regex.Matches(output, @"GetBooleanVariable (candle\dtrue: \w+)").Select(m => m.Groups[1].Value).ToArray();
            // Only the last check passes. Cake 3 stays False when GetLight 5 is called without
            // lighting candle 5 again. Cake 2 turns True when candle 3 is relit after GetLight 5,
            // so a failed check can pass later.
            Assert.Equal(new[] { "candle1true: False", "candle2true: False", "candle3true: False", "candle3true: False", "candle2true: True" }, flags);
        }

        [Fact]
        public void RotatingPuzzleSolvesWhenEveryDoorShowsItsAnswer()
        {
            string output = GameRun.Run(Start + "call LeverA.RotateCW; wait 40; show; call LeverA.CheckPuzzle; "
                + "call LeverB.RotateCW; wait 40; show; call LeverB.CheckPuzzle; call LeverA.CheckPuzzle", "RotatingPuzzle");
            string[] s = Screens(output);
            Assert.True(s.Length == 2, output);
            // LeverA turns door B half round to 180 degrees. Each rotation is followed by 40
            // frames so the screen shows the settled door.
            Assert.Contains("DoorB: [puzzleDoor] (0, 0.5) rot (0, 180, 0)", s[0]);
            Assert.Contains("LeverA.CheckPuzzle: False", output);
            Assert.StartsWith("DoorA: [puzzleDoor] (-1, 0.5)", Line(s[1], "DoorA"));
            // After LeverB's clockwise turn door A has no rotation, which is face 0, its answer.
            // LeverB's check then reports True, while LeverA, checked again, still reports False.
            Assert.DoesNotContain("rot", Line(s[1], "DoorA"));
            Assert.Contains("LeverB.CheckPuzzle: True", output);
            Assert.Equal(2, Regex.Matches(output, "LeverA.CheckPuzzle: False").Count);
        }

        /// <summary>Faces count in quarter turns: clockwise adds the power, counter-clockwise takes
        /// it away, both modulo 4, and an inverted link turns the other way. Each door is solved
        /// only while its face is its answer (front, left, left).</summary>
        [Fact]
        public void DoorFaceArithmetic()
        {
            const string Solved = "call DoorA.getSolved; call DoorB.getSolved; call DoorC.getSolved; ";
            string output = GameRun.Run(Start + "call LeverB.RotateCCW; wait 40; show; " + Solved + "call LeverA.RotateCCW; wait 40; show; " + Solved
                + "call LeverB.RotateCW; wait 40; show; " + Solved, "RotatingPuzzle");
            string[] s = Screens(output);
            Assert.True(s.Length == 3, output);
            // Expected faces of doors A, B and C after each step; a face is drawn as rot (0, face
            // * 90, 0), and face 0 as no rotation. From step 0 to step 1, LeverA counter-clockwise
            // takes A from 1 to 0, B from 3 to 1 and C from 2 to 1. So it turns B two quarter
            // turns and the others one.
            int[][] faces = { new[] { 1, 3, 2 }, new[] { 0, 1, 1 }, new[] { 3, 2, 3 } };
            string[] doors = { "DoorA", "DoorB", "DoorC" };
            for (int step = 0; step < 3; step++)
            {
                for (int d = 0; d < 3; d++)
                {
                    string line = Line(s[step], doors[d]);
                    int face = faces[step][d];
                    Assert.True(face == 0 ? !line.Contains("rot") : line.EndsWith($"rot (0, {face * 90}, 0)"), $"step {step}: {line}");
                }
            }
            string[] solved = Regex.Matches(output, @"Door\w\.getSolved: (\w+)").Select(m => m.Groups[1].Value).ToArray();
            // Three getSolved results per step, in door order. Left is face 3, so step 0 solves
            // only B, step 1 only A (face 0) and step 2 only C.
            Assert.Equal(new[] { "False", "True", "False", "True", "False", "False", "False", "False", "True" }, solved);
        }

        /// <summary>Space does nothing in the first second; then holding it asks for line 1 and
        /// shows it, releasing fades it; once the talk pauses, a held Space holds the 3 s countdown,
        /// after which the talk resumes and the next press asks for line 2.</summary>
        static string[] Eavesdrop(string scene)
        {
            // Uses no Start prefix: the first press comes at frame 5 and the second 40 frames
            // later. Timed holds follow, with two toggleTalking calls around the pause.
            string output = GameRun.Run("wait 5; press Space; wait 40; press Space; wait 2; show; wait 40; hold Space 30; show; wait 40; show; "
                + "call Listener.toggleTalking; hold Space 120; show; wait 100; show; hold Space 10; wait 15; show; "
                + "call Listener.toggleTalking; wait 100; hold Space 10; show", scene);
            string[] s = Screens(output);
            Assert.True(s.Length == 7, output);
            Assert.StartsWith("StoryText: \"\"", Line(s[0], "StoryText"));
            Assert.DoesNotContain("<", Line(s[0], "Listener"));
            // Colours end in an alpha byte. While Space is held the text is white with alpha E6 to
            // FE, after release its alpha is 00, and at s[3] the line carries no colour at all.
            Assert.Matches("#FFFFFF(E[6-9A-F]|F[0-E])$", Line(s[1], "StoryText"));
            Assert.Matches("#[0-9A-F]{6}00$", Line(s[2], "StoryText"));
            Assert.DoesNotMatch("#[0-9A-F]{8}$", Line(s[3], "StoryText"));
            // Released while talking, no peek in the pause: the next round's first press shows its line.
            Assert.DoesNotMatch("#[0-9A-F]{6}00$", Line(s[6], "StoryText"));
            return s;
        }

        [Fact]
        public void LibraryEavesdropShowsTheTalkWhileSpaceIsHeld()
        {
            string[] s = Eavesdrop("LibraryEavesdrop");
            Assert.StartsWith("StoryText: \"The exam is moved to Monday.\"", Line(s[1], "StoryText"));
            Assert.Contains("<listenGasp>", Line(s[3], "Listener"));
            Assert.Contains("<toTalk>", Line(s[4], "Teacher"));
            Assert.Contains("<toListen>", Line(s[4], "Marin"));
            Assert.StartsWith("StoryText: \"Tell nobody yet.\"", Line(s[5], "StoryText"));
        }

        [Fact]
        public void SotoAyamEavesdroppingShowsTheTalkWhileSpaceIsHeld()
        {
            string[] s = Eavesdrop("SotoAyamEavesdropping");
            Assert.StartsWith("StoryText: \"Did you hear about the new girl?\"", Line(s[1], "StoryText"));
            Assert.Contains("<stirAuto>", Line(s[3], "Listener"));
            Assert.Contains("<talk>", Line(s[4], "Lulu"));
            Assert.Contains("<watch>", Line(s[4], "Friend2"));
            Assert.StartsWith("StoryText: \"She sits by the window.\"", Line(s[5], "StoryText"));
        }

        [Fact]
        public void RebirthChangesAtTheCheckpointsAndRollsTheCredits()
        {
            // The waits add up to 560 frames, and over them AtmaFly must go from fly through white
            // to ball.
            string output = GameRun.Run(Start + "show; wait 40; show; wait 70; show; wait 150; show; wait 300; show", "Rebirth");
            string[] s = Screens(output);
            Assert.True(s.Length == 5, output);
            string[] states = s.Select(x => Regex.Match(Line(x, "AtmaFly"), "<(\\w+)>").Groups[1].Value).ToArray();
            Assert.Equal(new[] { "fly", "fly", "white", "ball", "ball" }, states);
            string[] credits = { "A game by the studio", "Producer", "Art Director", "Story", "Additional Writing", "Artist",
                "Game Design", "Programming", "Audio", "Editor", "Localization" };
            // Reads every credit clone's text from the last screen, in screen order; it must match
            // the eleven lines in sequence.
            string[] last = Regex.Matches(s[4], "Credit\\w+\\(Clone\\): \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(credits, last);
            // One line each 2 units of fall (the default step), the one before fading as it comes.
            Assert.Contains("CreditRight(Clone): \"A game by the studio\"", s[0]);
            Assert.Equal(2, Regex.Matches(s[0], "Credit").Count);
            // By the third screen the first credit line sits at (200, 0) with alpha 00, and seven
            // credit matches are on screen.
            Assert.Matches("CreditRight\\(Clone\\): \"A game by the studio\" \\(200, 0\\) #[0-9A-F]{6}00", s[2]);
            Assert.Equal(7, Regex.Matches(s[2], "Credit").Count);
            // On the last screen all eleven clone lines end with alpha 00, so every credit has
            // faded.
            Assert.Equal(11, Regex.Matches(s[4], @"\(Clone\): ""[^""]*"" \([^)]*\) #[0-9A-F]{6}00\r?$", RegexOptions.Multiline).Count);
        }
    }
}
