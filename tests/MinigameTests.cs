/*
 * Runs each minigame scene through GameRun.Run with a script of waits, key presses, holds, calls
 * and show commands. It then splits the output with Screens and checks single object lines taken
 * out by Line. Each test first checks how many screens came back, so a script that stops early
 * fails with the whole output as the message. Positions, scales, animation states in angle
 * brackets and colours are read straight from those lines, and Number parses values out of them
 * for arithmetic checks. Frame counts are matched to thirty frames a second.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

using static Tests.GameRun;

namespace Tests
{
    /// <summary>The minigames (Jankenpon, fetch dog, stealth, flappy), each run from the
    /// start with a script.</summary>
    public class MinigameTests
    {
        /// <summary>Language screen, then the named scene is loaded and running.</summary>
        public const string Start = "wait 5; press Space; wait 60; ";

        /// <summary>
        /// Parses the first capture group with the invariant culture, so a dot is always the
        /// decimal mark. If the pattern does not match, the group is empty and float.Parse throws,
        /// which fails the test.
        /// </summary>
        static float Number(string line, string pattern) => float.Parse(Regex.Match(line, pattern).Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

        [Fact]
        public void JankenponMovesTheArrowPlaysARoundAndRunsTheTimer()
        {
            // The arrow starts on hand 0 at x -2.4 and moves 0.6 per press. Three right presses
            // stop at -1.2, the last hand, and one left press brings it back to -1.8. That is hand
            // 1, paper, which is then played against the enemy's paper.
            string output = GameRun.Run(Start + "show; press RightArrow; press RightArrow; press RightArrow; show; press LeftArrow; show; "
                + "press Space; wait 40; show; wait 10; show; wait 600; show; wait 700; show", "Jankenpon");
            string[] s = Screens(output);
            Assert.True(s.Length == 7, output);
            Assert.Contains("EnemyHint0: [paper]", s[0]);
            Assert.Contains("WinCounter: \"Win : 0\"", s[0]);
            Assert.Contains("SelectionArrow: [arrow] (-2.4, -1)", s[0]);
            Assert.Contains("SelectionArrow: [arrow] (-1.2, -1)", s[1]);
            Assert.Contains("SelectionArrow: [arrow] (-1.8, -1)", s[2]);
            // Paper against paper: a draw shrinks both hands and adds no win.
            Assert.StartsWith("PlayerHand: [paper] (-1, 0) scale (0, 0)", Line(s[3], "PlayerHand"));
            Assert.StartsWith("EnemyHand: [paper] (1, 0) scale (0, 0)", Line(s[3], "EnemyHand"));
            Assert.Contains("WinCounter: \"Win : 0\"", s[4]);
            Assert.Contains("EnemyHint0: [rock]", s[4]);
            // The two screens are ten frames apart, and over them the fill must drop by 0.48 to
            // 0.52; a difference pins the rate whatever the bar started at.
            float before = Number(Line(s[4], "TimerBar"), @"fill ([\d.]+)"), after = Number(Line(s[5], "TimerBar"), @"fill ([\d.]+)");
            Assert.InRange(before - after, 0.48f, 0.52f);
            // Past its time the bar stays empty.
            Assert.EndsWith(" fill 0", Line(s[6], "TimerBar"));
        }

        /// <summary>Rounds 0 to 9 with the scripted enemy hands 1 0 1 2 2 0 1 2 0 2 (0 rock, 1 paper,
        /// 2 scissors): every pairing of the table, the loser's hand shrinking, both on a draw.</summary>
        [Fact]
        public void JankenponWinnerTableAndScriptedHints()
        {
            // Hands use 0 for rock, 1 for paper and 2 for scissors. Against the enemy hands 1 0 1
            // 2 2 0 1 2 0 2 they give the results below: round 0 is rock against paper and loses,
            // round 2 is scissors against paper and wins.
            int[] player = { 0, 0, 2, 1, 0, 1, 1, 2, 2, 0 };
            string[] result = { "lose", "draw", "win", "lose", "win", "win", "draw", "draw", "lose", "win" };
            string[][] hints =
            {
                new[] { "paper" }, new[] { "rock" }, new[] { "paper" }, new[] { "paper", "rock" }, new[] { "scissors" },
                new[] { "paper", "scissors" }, new[] { "paper", "question" }, new[] { "question", "bluff", "scissors" },
                new[] { "rock", "bluff", "rock" }, new[] { "bluff", "question", "scissors", "bluff" },
            };
            string script = Start;
            // Tracks the arrow index across rounds, because each round moves from the previous
            // round's hand and not from 0. Going from hand 0 to hand 2 adds two right presses.
            int at = 0;
            foreach (int hand in player)
            {
                for (; at < hand; at++) script += "press RightArrow; ";
                for (; at > hand; at--) script += "press LeftArrow; ";
                script += "show; press Space; wait 40; show; wait 10; ";
            }
            string output = GameRun.Run(script + "show", "Jankenpon");
            string[] s = Screens(output);
            Assert.True(s.Length == 21, output);
            for (int round = 0; round < 10; round++)
            {
                string[] shown = Regex.Matches(s[2 * round], @"EnemyHint\d: \[(\w+)\]").Select(m => m.Groups[1].Value).ToArray();
                Assert.Equal(hints[round], shown);
                string battle = s[2 * round + 1];
                bool playerShrunk = Line(battle, "PlayerHand").Contains("scale (0, 0)");
                bool enemyShrunk = Line(battle, "EnemyHand").Contains("scale (0, 0)");
                // A shrunk hand marks the loser and both shrunk is a draw. Neither shrunk gives
                // "none", which no expected result matches.
                string got = playerShrunk && enemyShrunk ? "draw" : playerShrunk ? "lose" : enemyShrunk ? "win" : "none";
                Assert.True(result[round] == got, $"round {round}: {battle}");
            }
            Assert.Contains("WinCounter: \"Win : 4\"", s[20]);
        }

        [Fact]
        public void FetchDogSwingsThrowsFetchesAndStartsANewRound()
        {
            // The first two screens are five frames apart and catch the arrow swinging. The first
            // press fixes the angle, so s[2] and s[3] match, and the second press throws. The
            // later screens follow the stick, the dog's fetch and the next round.
            string output = GameRun.Run(Start + "wait 20; show; wait 5; show; press Space; wait 3; show; wait 5; show; "
                + "press Space; wait 8; show; wait 40; show; wait 200; show; wait 45; show", "FetchDog");
            string[] s = Screens(output);
            Assert.True(s.Length == 8, output);
            // Gives an empty string when the arrow line is missing, so a missing arrow compares as
            // empty instead of throwing.
            string Rot(string screen) => Regex.Match(Line(screen, "ArrowDirection") ?? "", @"rot \(.*\)").Value;
            Assert.NotEqual(Rot(s[0]), Rot(s[1]));
            Assert.Equal(Rot(s[2]), Rot(s[3]));
            Assert.Contains("<Throw>", Line(s[4], "AtmaThrow"));
            Assert.Contains("<StickRotation>", Line(s[4], "Stick"));
            Assert.Contains("<StickDefault>", Line(s[5], "Stick"));
            Assert.Contains("<walk>", Line(s[5], "Dog"));
            Assert.Matches(@"^Dog: \[dog\] \(-2.6, -0.8\)( flipX)? <idle>", Line(s[6], "Dog"));
            Assert.Contains("<groundtake>", Line(s[6], "AtmaThrow"));
            Assert.NotEqual(Rot(s[6]), Rot(s[7]));

            // The stick flies from the arrow at its angle with (segment + 1) * 1.3 units a second,
            // under gravity 2 applied after each frame's step, and lands at y -0.92 (within the
            // last frame's step).
            float Landing(string armed, string landed)
            {
                float angle = Number(Line(armed, "ArrowDirection"), @"rot \(0, 0, ([\d.]+)\)") * MathF.PI / 180;
                float speed = (Number(Line(armed, "AtmaThrow"), @"<prepare(\d)>") + 1) * 1.3f;
                // The extra 1/30 on vy comes from gravity being applied after each frame's step.
                // With 1/30 s frames the stepped height is (vy + 1/30) t - t² rather than vy t -
                // t².
                float vx = speed * MathF.Cos(angle), vy = speed * MathF.Sin(angle) + 1 / 30f;
                // Solves t² - vy t - 0.62 = 0 for the flight time, 0.62 being the drop from the
                // launch height to y -0.92, and moves x from -1.8 by vx times that time. The check
                // below allows one frame's step, vx / 30, of overshoot.
                float x = -1.8f + vx * (vy + MathF.Sqrt(vy * vy + 4 * 0.62f)) / 2;
                float at = Number(Line(landed, "Stick"), @"\((-?[\d.]+),");
                Assert.InRange(at, x - 0.05f, x + vx / 30 + 0.05f);
                return at;
            }
            // The same angle, thrown on the third segment: farther.
            string[] strong = Screens(GameRun.Run(Start + "wait 25; press Space; wait 17; show; press Space; wait 70; show", "FetchDog"));
            Assert.Contains("<prepare2>", Line(strong[0], "AtmaThrow"));
            Assert.Equal(Rot(s[3]), Rot(strong[0]));
            Assert.True(Landing(strong[0], strong[1]) > Landing(s[3], s[5]) + 1);
        }

        /// <summary>After the angle is fixed the power segments run 0, 1, 2, 0...: 0.25 s each, the
        /// target segment 2 for 0.6 s with the exclamation shown only then.</summary>
        [Fact]
        public void FetchDogSegmentCycle()
        {
            string output = GameRun.Run(Start + "wait 20; press Space" + string.Concat(Enumerable.Repeat("; show; wait 1", 50)), "FetchDog");
            string[] s = Screens(output);
            Assert.True(s.Length == 50, output);
            var runs = new System.Collections.Generic.List<(string state, int frames)>();
            foreach (string screen in s)
            {
                string state = Regex.Match(Line(screen, "AtmaThrow"), "<(\\w+)>").Groups[1].Value;
                Assert.True((state == "prepare2") == (Line(screen, "Exclamation") != null), screen);
                if (runs.Count > 0 && runs[^1].state == state) runs[^1] = (state, runs[^1].frames + 1);
                else runs.Add((state, 1));
            }
            Assert.Equal(new[] { "prepare0", "prepare1", "prepare2", "prepare0", "prepare1" }, runs.Take(5).Select(r => r.state));
            // At thirty frames a second, 0.25 s is 7.5 frames and 0.6 s is 18. So the whole runs 1
            // to 3 must last 7 to 8, 17 to 19 and 7 to 8 frames.
            Assert.InRange(runs[1].frames, 7, 8);
            Assert.InRange(runs[2].frames, 17, 19);
            Assert.InRange(runs[3].frames, 7, 8);
        }

        /// <summary>Walks into teacher A's area off the lit patch and crouches there: nothing is seen
        /// while the teachers search, turn suspicious and look behind; the restart puts Atma back.</summary>
        [Fact]
        public void StealthWalksCrouchesTeachersTurnAndRestart()
        {
            // After six frames of RightArrow Atma is still at x 0. After 54 more frames and a
            // 12-frame wait she is crouched between x 2.1 and 2.6. StartMinigame False then puts
            // her back at the start.
            string output = GameRun.Run(Start + "call Stealth.StartMinigame True; wait 2; show; hold RightArrow 6; show; hold RightArrow 54; wait 12; show; "
                + "wait 50; show; wait 28; show; call Stealth.StartMinigame False; wait 2; show", "Stealth");
            string[] s = Screens(output);
            Assert.True(s.Length == 6, output);
            Assert.StartsWith("StealthAtma: [atmaSneak] (0, -1.02)", Line(s[0], "StealthAtma"));
            Assert.Contains("<Search>", Line(s[0], "TeacherA"));
            Assert.StartsWith("StealthAtma: [atmaSneak] (0, -1.02)", Line(s[1], "StealthAtma"));
            float x = Number(Line(s[2], "StealthAtma"), @"\(([\d.]+),");
            Assert.InRange(x, 2.1f, 2.6f);
            Assert.Contains("<crouch>", Line(s[2], "StealthAtma"));
            Assert.Null(Line(s[2], "ExposedIcon"));
            Assert.Contains("<Suspicious>", Line(s[3], "TeacherA"));
            Assert.Contains("<LookBehind>", Line(s[4], "TeacherA"));
            Assert.DoesNotContain("Caught", output);
            Assert.StartsWith("StealthAtma: [atmaSneak] (0, -1.02)", Line(s[5], "StealthAtma"));
        }

        /// <summary>On the lit patch a crouching Atma is exposed, but only a teacher looking behind
        /// catches her: the Lose block runs once and the game stops.</summary>
        [Fact]
        public void StealthExposureRule()
        {
            // Holding RightArrow for 82 frames brings Atma onto the lit patch. The first screen
            // already shows the exposed icon while teacher A is still searching.
            string output = GameRun.Run(Start + "call Stealth.StartMinigame True; hold RightArrow 82; wait 12; show; wait 60; show; wait 90; show", "Stealth");
            string[] s = Screens(output);
            Assert.True(s.Length == 3, output);
            Assert.NotNull(Line(s[0], "ExposedIcon"));
            Assert.Contains("<Search>", Line(s[0], "TeacherA"));
            int caught = output.IndexOf("FMOD start event:/SFX/Caught");
            Assert.True(caught > output.IndexOf(s[0]) && caught < output.IndexOf(s[1]), output);
            Assert.Contains("<LookBehind>", Line(s[1], "TeacherA"));
            // There is exactly one Caught event in the whole run, even though teacher A is still
            // looking behind on the third screen.
            Assert.Single(Regex.Matches(output, "event:/SFX/Caught"));
            Assert.Contains("<LookBehind>", Line(s[2], "TeacherA"));
        }

        [Fact]
        public void FlappyWinsAtTwentyAndLosesWhenTimeRunsOut()
        {
            // One press, then 299 frames: the timer bar has shrunk to 0.83 in height and the
            // progress bar reads a quarter. Win must then appear on its own line after that
            // screen.
            string win = GameRun.Run(Start + "show; press Space; wait 299; show; wait 920; show", "Flappy");
            string[] s = Screens(win);
            Assert.True(s.Length == 3, win);
            Assert.StartsWith("TimerBar: [timerBar] (-2.5, 1)", Line(s[0], "TimerBar"));
            Assert.Contains("scale (1, 0.83)", Line(s[1], "TimerBar"));
            Assert.Contains("scale (0.25, 1)", Line(s[1], "ProgressBar"));
            Assert.Matches(new Regex("^Win$", RegexOptions.Multiline), win.Substring(win.IndexOf(s[1])));
            Assert.DoesNotContain("Lose", win);
            Assert.DoesNotContain("[column] (0, ", s[2]);

            // With one press and no more, screens 90 frames apart count one, two and then three
            // columns placed at x 0. The 1600-frame wait lets the timer run out.
            string lose = GameRun.Run(Start + "press Space; wait 70; show; wait 90; show; wait 90; show; wait 1600; show", "FlappyColumns");
            s = Screens(lose);
            Assert.True(s.Length == 4, lose);
            int[] placed = s.Take(3).Select(x => Regex.Matches(x, @"Column\(Clone\): \[column\] \(0, ").Count).ToArray();
            Assert.Equal(new[] { 1, 2, 3 }, placed);
            Assert.Matches(new Regex("^Lose$", RegexOptions.Multiline), lose);
            Assert.DoesNotContain("Win", lose);
            // The duck has been in a column since the first one came: the progress stopped there.
            Assert.Equal(Line(s[0], "ProgressBar"), Line(s[3], "ProgressBar"));
        }
    }
}
