/*
 * Runs the Playground scene in a separate game process from a script of presses, holds, waits,
 * messages and calls, then checks the screen dumps and the log lines printed between them. Play
 * adds the boot steps, fails any run that printed an exception, and splits each dump into trimmed
 * lines. ScreenAt finds where a dump begins in the raw output, so a sound can be placed before or
 * between dumps. Each run gets a fresh process and data folder.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Player movement, interaction, dialogue and the scene commands, in the Playground
    /// scene (wall at -2.6, crate -1.3, sign 1, Raya 2.2, bell 3.4, puddle 4.4).</summary>
    public class PlaygroundTests
    {
        /// <summary>Runs the script after the language screen and returns the output with its
        /// screen dumps, each as the lines of one `show`.</summary>
        static (string output, string[][] screens) Play(string script)
        {
            // Every script starts after Space has taken the preselected language on the language
            // screen and 60 more wait steps have passed.
            string output = GameRun.Run("wait 5; press Space; wait 60; " + script, "Playground");
            Assert.DoesNotContain("Exception", output);
            // Splitting on the marker leaves the text before the first dump at index 0, which
            // Skip(1) drops; trimming lets Of match names at the start of a line.
            var screens = output.Split("--- screen ---").Skip(1).Select(s => s.Split('\n').Select(l => l.Trim()).ToArray()).ToArray();
            return (output, screens);
        }

        /// <summary>The line of the named object in a screen dump, or null.</summary>
        static string Of(string[] screen, string name) => screen.FirstOrDefault(l => l.StartsWith(name + ":"));

        /// <summary>Where the i-th screen dump starts in the output.</summary>
        static int ScreenAt(string output, int i)
        {
            int at = -1;
            // Each pass searches from one past the last match: for i = 2 it searches three times
            // and returns the start of the third dump.
            for (int n = 0; n <= i; n++) at = output.IndexOf("--- screen ---", at + 1);
            return at;
        }

        /// <summary>The interaction menu's icons on a screen dump, left to right, without positions.</summary>
        static string[] Icons(string[] screen) => screen.Where(l => l.StartsWith("Icon:")).Select(l => l.Substring(0, l.IndexOf(']') + 1)).ToArray();

        /// <summary>
        /// Counts by how much removing every match shortens the text: removing 'ab' from 'abxab'
        /// shortens it by 4, and 4 / 2 = 2.
        /// </summary>
        static int Count(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        [Fact]
        public void PlayerWalksTurnsRunsStopsAtTheWallAndIdles()
        {
            var (output, s) = Play("hold RightArrow 30; wait 20; show; hold LeftArrow 8; show; wait 10; press LeftArrow; hold LeftArrow 20; show; "
                + "wait 30; hold LeftArrow 60; show; wait 330; show");
            Assert.Equal("Atma: [atma] (0.97, -1.02) <idle>", Of(s[0], "Atma"));
            Assert.Equal("Main Camera: (0.67, 0) size 2.5", Of(s[0], "Main Camera"));
            // Eight steps of LeftArrow only turn Atma: x stays 0.97 and flipX appears.
            Assert.Equal("Atma: [atma] (0.97, -1.02) flipX <idle>", Of(s[1], "Atma"));
            // A press then a hold inside the double-tap window runs; after the release, Atma is
            // caught braking at -0.31.
            Assert.Equal("Atma: [atma] (-0.31, -1.02) flipX <brake>", Of(s[2], "Atma"));
            // The wall at -2.6 stops Atma at -2.15, while the camera stays at -1 instead of
            // following.
            Assert.Equal("Atma: [atma] (-2.15, -1.02) flipX <idle>", Of(s[3], "Atma"));
            Assert.Equal("Main Camera: (-1, 0) size 2.5", Of(s[3], "Main Camera"));
            Assert.Matches(@"Atma: .* <idle[CD]>", Of(s[4], "Atma"));
            Assert.Contains("FMOD start event:/SFX/Footstep Surface=4 OnRun=0", output);
            Assert.Contains("FMOD start event:/SFX/Footstep Surface=4 OnRun=1", output);
            Assert.Contains("FMOD start event:/SFX/Footstep Surface=2 OnRun=0", output);
        }

        [Fact]
        public void DoubleTapRunsOnlyWithinItsWindow()
        {
            var (_, s) = Play("press RightArrow; wait 4; hold RightArrow 12; show; wait 30; press RightArrow; wait 5; hold RightArrow 12; show");
            // Both holds last 12 steps. The run whose press came 4 steps before the hold ends at
            // 0.61; the one whose press came 5 steps before adds only 0.37, so it walks.
            Assert.Equal("Atma: [atma] (0.61, -1.02) <idle>", Of(s[0], "Atma"));
            Assert.Equal("Atma: [atma] (0.98, -1.02) <idle>", Of(s[1], "Atma"));
        }

        [Fact]
        public void AStoppedRunRunsAgainAfterATurnOnlyWithinItsWindow()
        {
            var (_, s) = Play("press RightArrow; hold RightArrow 10; wait 1; hold LeftArrow 20; show; wait 30; "
                + "press LeftArrow; hold LeftArrow 10; wait 5; hold RightArrow 20; show");
            // The first turn comes 1 step after its run, inside the window; the second comes 5
            // steps after, outside it, and only walks.
            Assert.Equal("Atma: [atma] (0, -1.02) flipX <idle>", Of(s[0], "Atma"));
            Assert.Equal("Atma: [atma] (-0.16, -1.02) <idle>", Of(s[1], "Atma"));
        }

        [Fact]
        public void ARunReleasedBefore04SecondsIdlesAndAfterItBrakes()
        {
            var (_, s) = Play("press RightArrow; hold RightArrow 11; show; wait 30; press RightArrow; hold RightArrow 13; show");
            Assert.EndsWith("<idle>", Of(s[0], "Atma"));
            Assert.EndsWith("<brake>", Of(s[1], "Atma"));
        }

        [Fact]
        public void MovesIntoAnObstacleAreBlocked()
        {
            var (output, s) = Play("hold LeftArrow 90; wait 10; show; hold LeftArrow 30; show; wait 10; press LeftArrow; hold LeftArrow 20; show; hold RightArrow 30; show");
            string atWall = "Atma: [atma] (-2.13, -1.02) flipX <idle>";
            // Walking 90 steps, walking 30 more and a double-tap run all leave Atma at the same x
            // against the wall.
            Assert.Equal(new[] { atWall, atWall, atWall }, s.Take(3).Select(x => Of(x, "Atma")));
            // No footstep sound is logged from the first dump to the third, so pushing into the
            // wall plays no steps.
            Assert.DoesNotContain("Footstep", output.Substring(ScreenAt(output, 0), ScreenAt(output, 2) - ScreenAt(output, 0)));
            Assert.Equal("Atma: [atma] (-1.5, -1.02) <idle>", Of(s[3], "Atma"));
        }

        [Fact]
        public void InteractablesRunOnKeyContactAndStepsAndTheMenuTalksAfterTheWalk()
        {
            var (output, s) = Play("hold RightArrow 30; wait 5; show; press Space; hold RightArrow 30; wait 5; press Space; wait 2; show; "
                + "press Space; wait 110; show; press Space; wait 30; press Space; wait 30; hold RightArrow 50; wait 5; press Space; wait 2; show; "
                + "wait 25; show; wait 10; show; wait 15; show; hold RightArrow 40; wait 20; show");
            Assert.Equal("InteractiveBalloon: [balloonInteract] (1, -0.32)", Of(s[0], "InteractiveBalloon"));
            // Carriage returns are dropped so the check holds for either line ending; the
            // interaction's line comes right before the sign's sound.
            Assert.Contains("Interacted\nFMOD start event:/SFX/Sign", output.Replace("\r", ""));
            // Five icons, with Talk in the middle slot, the one shown as selected.
            Assert.Equal(new[] { "Icon: [Flashlight]", "Icon: [None]", "Icon: [Talk]", "Icon: [SpaceDive]", "Icon: [Key]" }, Icons(s[1]));
            Assert.StartsWith("OptionLabel: \"Talk\"", Of(s[1], "OptionLabel"));
            Assert.True(output.IndexOf("FMOD start event:/SFX/Raya_Notice") > output.IndexOf("Raya_Talk\n"), output);
            // Choosing Talk walks Atma to 1.6, 0.6 short of Raya, before the story text appears.
            Assert.Equal("Atma: [atma] (1.6, -1.02) <idle>", Of(s[2], "Atma"));
            Assert.Equal("Raya: [raya] (2.2, -1.02) flipX <talk>", Of(s[2], "Raya"));
            Assert.StartsWith("StoryText: \"Hi Atma!", Of(s[2], "StoryText"));
            Assert.EndsWith("<ring>", Of(s[3], "Bell"));
            // The bell already shows <ring> in dump 3, yet no bell sound is logged before dump 4
            // starts; the sound comes later, with the bell ringing again in dump 5 and idle in
            // dump 6.
            Assert.DoesNotContain("FMOD start event:/SFX/Bell", output.Substring(0, ScreenAt(output, 4)));
            Assert.EndsWith("<ring>", Of(s[5], "Bell"));
            Assert.EndsWith("<idle>", Of(s[6], "Bell"));
            Assert.Contains("FMOD start event:/SFX/Bell", output);
            Assert.Equal(1, Count(output, "FMOD start event:/SFX/Splash"));
            Assert.Equal("Atma: [atma] (3.43, -1.02) <idle>", Of(s[7], "Atma"));
        }

        [Fact]
        public void InteractableShowsTheBalloonOnlyWhenFacedPerItsDirection()
        {
            var (output, s) = Play("hold RightArrow 30; wait 2; show; hold LeftArrow 5; wait 2; show; press Space; wait 5; show; hold RightArrow 5; wait 2; show; press Space; wait 5");
            Assert.NotNull(Of(s[0], "InteractiveBalloon"));
            // Five steps left only turn Atma, so the sign stays in reach and only the facing
            // changes.
            Assert.Equal("Atma: [atma] (0.97, -1.02) flipX <idle>", Of(s[1], "Atma"));
            Assert.Null(Of(s[2], "InteractiveBalloon"));
            Assert.NotNull(Of(s[3], "InteractiveBalloon"));
            // Of the two Space presses, only the one made after facing the sign again interacts;
            // the one made facing away logs nothing.
            Assert.Equal(1, Count(output, "Interacted"));
            Assert.Equal(1, Count(output, "FMOD start event:/SFX/Sign"));
        }

        [Fact]
        public void MenuWrapsAndFallsBackFromItemToNoItemToCantDo()
        {
            var (output, s) = Play("hold RightArrow 60; wait 5; press Space; wait 8; press LeftArrow; wait 8; show; press LeftArrow; wait 2; press Space; wait 10; "
                + "press Space; wait 8; press RightArrow; press RightArrow; wait 8; show; press LeftArrow; press LeftArrow; press LeftArrow; wait 2; press Space; wait 10; "
                + "hold LeftArrow 100; wait 5; press Space; wait 8; show; press Space; wait 10; press Space; wait 5; press X; wait 5; show");
            // One LeftArrow moves every icon one place right, so Key wraps from the end to the
            // front and None lands in the selected middle slot.
            Assert.Equal(new[] { "Icon: [Key]", "Icon: [Flashlight]", "Icon: [None]", "Icon: [Talk]", "Icon: [SpaceDive]" }, Icons(s[0]));
            Assert.StartsWith("OptionLabel: \"None\"", Of(s[0], "OptionLabel"));
            // After Flashlight is given, two RightArrows bring Talk back to the middle, so the
            // menu reopened at the last choice; three LeftArrows then wrap round to Key.
            Assert.StartsWith("OptionLabel: \"Talk\"", Of(s[1], "OptionLabel"));
            Assert.StartsWith("OptionLabel: \"Flashlight\"", Of(s[2], "OptionLabel"));
            // The key went to Raya: the crate's menu holds only the flashlight.
            Assert.Equal(new[] { "Icon: [None]", "Icon: [None]", "Icon: [Flashlight]", "Icon: [None]", "Icon: [None]" }, Icons(s[2]));
            string lines = output.Replace("\r", "");
            // Raya_Flashlight is followed by Raya's NoThanks sound, the no-item fallback, while
            // the key gets its own Raya_Key sound; the crate's Crate_Flashlight falls to the
            // general CantDo.
            Assert.Contains("Raya_Flashlight\nFMOD start event:/SFX/Raya_NoThanks", lines);
            Assert.Contains("Raya_Key\nFMOD start event:/SFX/Raya_Key", lines);
            Assert.Contains("Crate_Flashlight\nFMOD start event:/SFX/CantDo", lines);
            Assert.Equal(1, Count(output, "CantDo"));
            // X closes the reopened crate menu, so the last two sounds before the final dump are
            // its opening and the cancel.
            Assert.EndsWith("FMOD start event:/SFX/Menu_Open\nFMOD start event:/SFX/Menu_Cancel", lines.Substring(0, lines.LastIndexOf("\n--- screen ---")));
            Assert.Null(Of(s[3], "OptionLabel"));
        }

        [Fact]
        public void OpenMenuStopsGameTimeUntilItCloses()
        {
            var (_, s) = Play("hold RightArrow 60; wait 5; press Space; wait 2; show; wait 30; show; press X; wait 30; show");
            // The guard's line stays the same across 30 steps with the menu open and changes in
            // the 30 steps after X closes it.
            Assert.Equal(Of(s[0], "Guard"), Of(s[1], "Guard"));
            Assert.NotEqual(Of(s[1], "Guard"), Of(s[2], "Guard"));
            Assert.Null(Of(s[2], "OptionLabel"));
        }

        [Fact]
        public void SayLinesShowTypeWaitAndGoToTheLog()
        {
            var (output, s) = Play("message Raya_Talk; wait 3; show; wait 46; show; wait 65; show; press Space; wait 30; show; press Space; wait 30; show; "
                + "press Escape; wait 20; call PauseHistory.Open True; wait 5; show");
            Assert.StartsWith("ExpressionBalloon(Clone): [question] (0, -0.02) scale", Of(s[0], "ExpressionBalloon(Clone)"));
            Assert.Null(Of(s[0], "StoryText"));
            // By 49 steps the balloon is white at zero alpha and typing has begun.
            Assert.StartsWith("ExpressionBalloon(Clone): [question] (0, -0.02) #FFFFFF00", Of(s[1], "ExpressionBalloon(Clone)"));
            // Typing stops mid-word inside the bold run yet closes the tag, so the partial text
            // stays valid markup.
            Assert.Equal("StoryText: \"Hi Atma! <b>Lo</b>\" (2.19, -0.2)", Of(s[1], "StoryText"));
            // The box takes the speaker's x, 2.19 beside Raya and 0 for Atma, and a colour for
            // each speaker.
            Assert.Equal("Box: [dialogBox] (2.19, -0.2) #1D97ADFF", Of(s[1], "Box"));
            Assert.Equal("Raya: [raya] (2.2, -1.02) flipX <talk>", Of(s[1], "Raya"));
            Assert.Equal("StoryText: \"Hi Atma! <b>Lovely</b> day.\" (2.19, -0.2)", Of(s[2], "StoryText"));
            Assert.Equal("StoryText: \"Hello, Raya.\" (0, -0.2)", Of(s[3], "StoryText"));
            Assert.Equal("Box: [dialogBox] (0, -0.2) #7B7EC5FF", Of(s[3], "Box"));
            Assert.EndsWith("<talk>", Of(s[3], "Atma"));
            Assert.EndsWith("flipX <idle>", Of(s[3], "Raya"));
            Assert.Null(Of(s[4], "StoryText"));
            Assert.EndsWith("<idle>", Of(s[4], "Atma"));
            Assert.Equal(new[] { "Dialog: \"Hi Atma! <b>Lovely</b> day.\" (0, 0)", "Dialog: \"Hello, Raya.\" (0, 0)" }, s[5].Where(l => l.StartsWith("Dialog:")));
            // Name lines are cut at their position, which starts with ' (-', so only the names are
            // compared.
            Assert.Equal(new[] { "Name: \"Raya\"", "Name: \"Atma\"" }, s[5].Where(l => l.StartsWith("Name:")).Select(l => l.Substring(0, l.IndexOf(" (-"))));
        }

        [Fact]
        public void ABubblePushedInByTheScreenEdgeHidesAPointerLeftOutsideIt()
        {
            // After the shots the camera stands at 4 with size 2, so Atma at 0 is at the left edge.
            var (_, s) = Play("message Shots; wait 60; message Raya_Talk; wait 100; show; press Space; wait 40; show");
            Assert.NotNull(Of(s[0], "Pointer"));
            // Atma's line, at x 0 in the dialogue test, is pushed to 1.67 to stay on screen, and
            // its pointer, left at Atma, is hidden.
            Assert.Equal("StoryText: \"Hello, Raya.\" (1.67, -0.2)", Of(s[1], "StoryText"));
            Assert.Null(Of(s[1], "Pointer"));
        }

        [Fact]
        public void GuardWithNoWaitTurnsAtOnceAtEachPatrolPoint()
        {
            var (_, s) = Play("show; wait 30; show; wait 30; show; wait 30; show");
            // Substring(15) cuts off the name and sprite part. The guard turns from left to right
            // between 5.53 and 5.92 and turns back by 6.13, with <walk> in every dump.
            Assert.Equal(new[] { "(5.53, -1.02) flipX <walk>", "(5.92, -1.02) <walk>", "(6.42, -1.02) <walk>", "(6.13, -1.02) flipX <walk>" },
                s.Select(x => Of(x, "Guard").Substring(15)));
        }

        [Fact]
        public void AWalkCalledByAnEventEndsIdle()
        {
            var (output, s) = Play("call Atma.playerMoveTo 1; wait 90; show");
            Assert.Equal("Atma: [atma] (1, -1.02) flipX <idle>", Of(s[0], "Atma"));
            Assert.DoesNotContain("could not be found", output);
        }

        [Fact]
        public void SceneCommandsMoveTheCameraThePlayerAndObjects()
        {
            var (output, s) = Play("message Shots; wait 15; show; wait 15; show; wait 15; show; wait 15; show; message Follow; wait 1; show; "
                + "message Walkabout; wait 8; show; wait 7; show; wait 17; show; wait 28; show; wait 42; show; wait 15; show; "
                + "message Vanish; wait 1; show; message Appear; wait 1; show; message Moves; wait 8; show; wait 7; show; "
                + "message FlagWave; message Animate; wait 30; show; wait 120; message Moves; wait 30; show");
            string Cam(int i) => Of(s[i], "Main Camera");
            // Dumps 15 steps apart catch the shots moving the camera from 2.8 to (1, 0.5),
            // narrowing it to size 2 and moving it to x 4; after Follow it stands at x 0.
            Assert.Equal(new[] { "Main Camera: (2.8, 0) size 2.5", "Main Camera: (1, 0.5) size 2.5", "Main Camera: (1, 0.5) size 2",
                "Main Camera: (4, 0.5) size 2", "Main Camera: (0, 0.5) size 2" }, Enumerable.Range(0, 5).Select(Cam));
            Assert.Contains("FMOD start event:/SFX/ShotsDone", output.Substring(0, ScreenAt(output, 3)));
            Assert.Equal("Atma: [atma] (0.53, -1.02) <walk>", Of(s[5], "Atma"));
            // Walkabout takes Atma to 1, plays openBook, idles, then walks right to 2.8 and back
            // to 1.96; WalkaboutDone is checked against the eleventh dump.
            Assert.Equal("Atma: [atma] (1, -1.02) flipX <openBook>", Of(s[6], "Atma"));
            Assert.Equal("Atma: [atma] (1, -1.02) <idle>", Of(s[7], "Atma"));
            Assert.Equal("Atma: [atma] (1.6, -1.02) <walk>", Of(s[8], "Atma"));
            Assert.Equal("Atma: [atma] (2.8, -1.02) flipX <idle>", Of(s[9], "Atma"));
            Assert.Equal("Atma: [atma] (1.96, -1.02) flipX <idle>", Of(s[10], "Atma"));
            Assert.True(output.IndexOf("WalkaboutDone") < ScreenAt(output, 10));
            Assert.Null(Of(s[11], "Atma"));
            Assert.NotNull(Of(s[12], "Atma"));
            Assert.Equal("Ball: [ball] (4.47, 0)", Of(s[13], "Ball"));
            // Moves sends the ball to (4, 1) with another sprite and a flip, spawns a flower at
            // Raya's x and sets the guard walking flipped.
            Assert.Equal("Ball: [ballRed] (4, 1) flipX", Of(s[14], "Ball"));
            Assert.Equal("SpacediveFlowerTarget(Clone): [flower] (2.2, -0.22)", Of(s[14], "SpacediveFlowerTarget(Clone)"));
            Assert.Contains("flipX <walk>", Of(s[14], "Guard"));
            Assert.Contains("MovesDone", output);
            Assert.Equal("Flag: [flag] (-0.5, 0.5) <clip wave>", Of(s[15], "Flag"));
            Assert.Contains("FlagWaved", output);
            // The animator plays the selected clip at once and the block goes on after its 2 s.
            Assert.Equal("Props: [props] (3, 0.5) <spin>", Of(s[15], "Props"));
            int animated = output.IndexOf("/SFX/Animated");
            Assert.True(animated > ScreenAt(output, 15) && animated < ScreenAt(output, 16));
            // Run again, the relative patrol point is offset from where the guard now stands: on to the left.
            Assert.EndsWith("flipX <walk>", Of(s[16], "Guard"));
        }
    }
}
