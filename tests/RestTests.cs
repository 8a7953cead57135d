/*
 * Runs scripted sessions through GameRun.Run and checks the text the game prints. Most of these
 * checks require fragments to appear in a set order. Each script mixes waits, key presses, holds,
 * messages and direct method calls, sometimes in a named scene. The tests then read the screen
 * dumps that follow "--- screen ---" and the Readout lines. InOrder is the shared ordering check,
 * and Positions pulls x values from screen lines so the mover test can replay each mover's
 * per-frame rule and compare where it ends.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>Expo mode, spreadsheet rows, and the scene decor and effects.</summary>
    public class RestTests
    {
        /// <summary>
        /// Prepended to most scripts: wait 5, press Space, then wait 60 so the session is past the
        /// opening press before the test's own steps run.
        /// </summary>
        const string Boot = "wait 5; press Space; wait 60; ";

        /// <summary>
        /// Each part is searched for from one past the previous match, so repeated identical parts
        /// need separate occurrences further along the output.
        /// </summary>
        static void InOrder(string output, params string[] parts)
        {
            // Starting at -1 makes the first search begin at index 0.
            int at = -1;
            foreach (string part in parts)
            {
                int next = output.IndexOf(part, at + 1, StringComparison.Ordinal);
                // A missing part gives -1, which is never greater than at (at least -1), so
                // absence and wrong order both fail here.
                Assert.True(next > at, $"'{part}' not after the earlier parts in:\n{output}");
                at = next;
            }
        }

        [Fact]
        public void ExpoVideoBlocksPauseThenThankYouScreenThenMainMenu()
        {
            // The video is started with True, and Escape is pressed while it plays; the later
            // press of A leaves the thank-you screen.
            string output = GameRun.Run("wait 5; press Space; wait 120; press Space; wait 120; call ExpoManager.PlayExpoVideo True; "
                + "wait 20; show; press Escape; wait 150; show; press A; wait 60; show");
            InOrder(output, "--- screen ---", "PlayExpoVideo", "StopExpoVideo", "ThankYouScreen: [thankYou]", "Hide notification UI",
                "FMOD start event:/BGM/MainMenu", "Title: [title]");
            // No "Resume: " line at all means the Escape during the video never opened the pause
            // menu.
            Assert.DoesNotContain("Resume: ", output);
            // The last dump must no longer show the thank-you screen, since by then the title is
            // expected.
            Assert.DoesNotContain("ThankYouScreen", output.Substring(output.LastIndexOf("--- screen ---")));
        }

        [Fact]
        public void SpreadsheetRowsFillCommandsThatRunInTheBlock()
        {
            // Box and the balloon are read out at several points so their position and colour can
            // be compared across speakers and rows.
            string output = GameRun.Run(Boot + "message Rows; wait 60; show; call Readout.Print Erik; call Readout.Print Box; "
                + "press Space; wait 60; call Readout.Print Box; press Space; wait 20; show; wait 100; call Readout.Print ExpressionBalloon(Clone); "
                + "wait 60; show; press Space; wait 60; show", "SheetScene");
            InOrder(output, "Row SpaceSay: Erik:\"Hello from the sheet\"", "Row SpaceSay: Guard:\"Who goes there?\"",
                "Row Expression: Atma showing Question", "Row Expression: Atma showing Empty", "Row SpaceSay: Atma:\"Back to you\"",
                // A speaker with no object of that name and a null cell still make a line.
                "Row SpaceSay: \"Anyone there?\"",
                "StoryText: \"Hello from the sheet\" (1.5, -0.2)", "Readout Erik: active=True pos=(1.5, -1.02) anim=talk flipX=True",
                "Readout Box: active=True pos=(1.5, -0.2) color=(0.56, 0.53, 0.2, 1)",
                "dialog position = (0.00, 0.00, 0.00)", "Readout Box: active=True pos=(0, 0) color=(0.82, 0.82, 0.82, 1)",
                "ExpressionBalloon(Clone): [question] (0, -0.02)", "State could not be found: sameAsPrevious",
                "Readout ExpressionBalloon(Clone): active=True pos=(0, 0)", "StoryText: \"Back to you\"", "StoryText: \"Anyone there?\"");
        }

        [Fact]
        public void TriggersActOnThePlayerAndMapManagerKeepsTheCheckpointsObjects()
        {
            // Holding RightArrow for 135 frames walks the player across DecorScene between the two
            // dumps.
            string output = GameRun.Run(Boot + "show; hold RightArrow 135; wait 10; show; call Readout.Print LampTrigger; "
                + "call Readout.Print LeftBoundTrigger; call Readout.Camera", "DecorScene");
            // Everything before the last dump is the starting view; everything after it is the
            // view once the walk is over.
            int walked = output.LastIndexOf("--- screen ---");
            string before = output.Substring(0, walked), after = output.Substring(walked);
            Assert.Contains("Sign: [sign]", before);
            Assert.DoesNotContain("Lamp: ", before);
            foreach (string shown in new[] { "Lamp: [lamp] (1, 0)", "Kite(Clone): [kite] (3, 1.5)", "Kite: [kite]", "Stall0: [stall]", "warung: [stall]" })
                Assert.Contains(shown, after);
            foreach (string gone in new[] { "Sign: ", "Crate: ", "Stall1: " }) Assert.DoesNotContain(gone, after);
            // The lamp trigger reads "gone" once it has fired, while the bound trigger stays
            // active and reports both flags.
            InOrder(after, "Readout LampTrigger: gone", "Readout LeftBoundTrigger: active=True", "rightOnly=True leftOnly=True");
        }

        [Fact]
        public void BurnEasesGrayscaleSetsAndParticlesPauseWithChildren()
        {
            // The statue's grayscale is set directly, the smoke is paused and replayed with Spark
            // read after each, and Paper is faded twice with readouts mid-fade and at the end.
            string output = GameRun.Run(Boot + "call Statue.SetGrayscale 0.75; call Readout.Print Statue; call Smoke.PauseParticle; "
                + "call Readout.Print Spark; call Smoke.PlayParticle; call Readout.Print Spark; call Paper.FadeEffect 1 2; wait 100; "
                + "call Readout.Print Paper; wait 120; call Readout.Print Paper; call Paper.FadeEffect 0.5 1; wait 120; call Readout.Print Paper", "DecorScene");
            // Each fade ends at its target, in equal steps over its time.
            InOrder(output, "gray=0.75", "Readout Spark: active=True pos=(-3, 1) particles=paused", "Readout Spark: active=True pos=(-3, 1) particles=playing",
                "Called fade effect", "change value 199", "burn=1", "change value 99", "burn=0.5");
            // Regex ".*" stops at a line end, so one Paper readout line itself must show a burn
            // value beginning 0.3 to 0.7, that is, a reading taken mid-fade.
            Assert.Matches(@"Readout Paper: .* burn=0\.[3-7]", output);
        }

        [Fact]
        public void RunningLeftDustsTheLeftStepThenTheRightEndOnTheBrake()
        {
            // LeftArrow is pressed twice within 15 frames and then held, and the last 30 frames
            // after release are where the brake happens.
            string output = GameRun.Run(Boot + "press LeftArrow; wait 15; press LeftArrow; hold LeftArrow 45; wait 30; "
                + "call Readout.Print DustStepLeft; call Readout.Print DustStepRight; call Readout.Print DustEndLeft; call Readout.Print DustEndRight", "DecorScene");
            // The digit class [1-9] only requires that the left step emitted something.
            Assert.Matches(@"Readout DustStepLeft: .* emitted=[1-9]", output);
            Assert.Matches(@"Readout DustStepRight: .* emitted=0", output);
            Assert.Matches(@"Readout DustEndLeft: .* emitted=0", output);
            // The right end dust, not the left, fires on the brake after running left.
            Assert.Matches(@"Readout DustEndRight: .* emitted=1", output);
        }

        [Fact]
        public void CineManagerFollowsThePlayerAndSnapsToIt()
        {
            string output = GameRun.Run(Boot + "hold RightArrow 60; call CineCamera.CenterCameraImmediately; show", "DecorScene");
            // The greedy group captures everything from the first "(" to the last ")" on Atma's
            // line, which is its whole position text.
            Match atma = Regex.Match(output, @"Atma: \[atma\] (\(.*\))");
            Assert.True(atma.Success, output);
            // After the immediate centre, the fader sits at exactly the position string of the
            // player.
            Assert.Contains("CineFader: [fader] " + atma.Groups[1].Value, output);
            // The player must have moved off its start position.
            Assert.DoesNotContain("(0, -1.02)", atma.Groups[1].Value);
        }

        [Fact]
        public void DebugManagerSetsUpItsPanelHidden()
        {
            // No Boot here: the panel is read 5 frames in, before any press.
            string output = GameRun.Run("wait 5; call Readout.Print DebugPanel(Clone); call Readout.Print DebugTitle");
            InOrder(output, "Setup", "Readout DebugPanel(Clone): active=False", "Readout DebugTitle: active=False");
        }

        [Fact]
        public void EavesdropFadesTextsAndFadersOnPressAndRelease()
        {
            // The first hold of Space raises the back fader; after release the whisper has faded
            // out, and a second hold brings it back.
            string output = GameRun.Run(Boot + "wait 30; hold Space 60; call Readout.Print BackFader; wait 40; call Readout.Print Whisper; "
                + "hold Space 40; call Readout.Print Whisper", "LibraryScene");
            // Fragments end mid-number ("0.9" with no closing bracket), so any alpha whose text
            // begins with 0.9 matches.
            InOrder(output, "panggil dialog", "FMOD start event:/VO/Library1", "Readout BackFader: active=True pos=(0, 0) flipX=False color=(0, 0, 0, 0.9",
                "Readout Whisper: active=True pos=(0, 100) color=(1, 1, 1, 0)", "Readout Whisper: active=True pos=(0, 100) color=(1, 1, 1, 0.9");
        }

        // ---- rules ----

        static float[] Positions(string output, string name)
            => Regex.Matches(output, Regex.Escape(name) + @": \[\w+\] \((-?[\d.]+),").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();

        /// <summary>
        /// Each mover's x is read from a dump before and after 150 frames, and its per-frame rule
        /// is replayed from the first value to predict the second.
        /// </summary>
        [Fact]
        public void MoversWrapAsTheirArithmeticSays()
        {
            const int frames = 150;
            // The step time for the replay, one thirtieth per frame, applied once per waited
            // frame.
            const float dt = 1f / 30f;
            string output = GameRun.Run(Boot + $"show; wait {frames}; show", "DecorScene");
            // The first x of DialogueFader stands for the camera x; the cloud's rule works
            // relative to it.
            float cam = Positions(output, "DialogueFader")[0];

            // Each mover: its per-frame step and wrap, and how far it must go to wrap at least once.
            void Check(string name, float offset, Func<float, (float, bool)> step)
            {
                float[] x = Positions(output, name);
                // The replay runs in the mover's own coordinates, so the offset is removed here
                // and added back when comparing.
                float sim = x[0] - offset;
                bool wrapped = false;
                for (int i = 0; i < frames; i++)
                {
                    var (next, w) = step(sim);
                    sim = next;
                    wrapped |= w;
                }
                // Example for Bus starting at 0: at speed 1 it reaches 2 after 60 frames and wraps
                // to -2, then 90 more frames add 3, ending at 1 with one wrap.
                Assert.True(wrapped, name + " did not wrap");
                // Allows 0.03 of difference between the replayed and printed end positions.
                Assert.True(Math.Abs(sim + offset - x[1]) < 0.03f, $"{name}: {x[0]} -> {x[1]}, expected {sim + offset}");
            }
            // HorizontalMovingObject keeps the overshoot: world x over -2..2, local x over -1..1.
            Check("Bus", 0, p => { p += 1f * dt; return p >= 2 ? (-2 + (p - 2), true) : (p, false); });
            // The boat moves 0.5 × 150/30 = 2.5 in total, more than its range of 2, so from any
            // start in range it wraps at least once.
            Check("Boat", 3, p => { p -= 0.5f * dt; return p < -1 ? (1 + (p + 1), true) : (p, false); });
            // ParallaxCloud jumps to the far edge, 5.35 either side of the camera.
            Check("SkyCloud", cam, p => { p += 3f * dt; return p > 5.35f ? (-5.35f, true) : (p, false); });
            // Vehicle mirrors x around 0 past |boundX|.
            Check("Car", 0, p => { p += 1.5f * dt; return Math.Abs(p) > 3 ? (-p, true) : (p, false); });
        }

        [Fact]
        public void LayoutMaxSizeCapsPastTheMaximumAndReleasesWhenContentFits()
        {
            // The four content sizes probe the cap: one under it, one over in both axes, one still
            // over, and one back under.
            string output = GameRun.Run(Boot + "call DecorCanvas.Measure 250 150; call DecorCanvas.Measure 400 300; "
                + "call DecorCanvas.Measure 350 250; call DecorCanvas.Measure 280 120", "DecorScene");
            // Over the maximum, the preferred size becomes (300, 200) and the size is held there;
            // once the content fits again, preferred returns to (-1, -1), the Unity layout value
            // for "not set", and size follows content.
            InOrder(output, "content (250, 150) preferred (-1, -1) size (250, 150)", "content (400, 300) preferred (300, 200) size (300, 200)",
                "content (350, 250) preferred (300, 200) size (300, 200)", "content (280, 120) preferred (-1, -1) size (280, 120)");
        }

        [Fact]
        public void BlurDownsamplesOnceAndRunsPairedPassesAtTheSmallerSize()
        {
            // BlurOff is rendered last as the case with blurring disabled.
            string output = GameRun.Run(Boot + "call Blur0.Render; call Blur1.Render; call Blur2.Render; call BlurOff.Render", "DecorScene");
            // Each level of downsampling halves the temp size (1920x1080, 960x540, 480x270) and
            // halves the spread (3, 1.5, 0.75).
            foreach (var (d, size, spread) in new[] { (0, "1920x1080", 3f), (1, "960x540", 1.5f), (2, "480x270", 0.75f) })
            {
                // The second round of passes uses the spread plus one, for example 1.5 becoming
                // 2.5.
                string s = spread.ToString(CultureInfo.InvariantCulture), s2 = (spread + 1).ToString(CultureInfo.InvariantCulture);
                // One pass 0 into a temp, then passes 1 and 2 at the spread, again at spread plus
                // one, then the final copy out; that is 1 + 2 × 2 = 5 temporaries, all released.
                InOrder(output, $"Blur Blur{d} pass 0: source 1920x1080 -> temp {size} _Parameter={s}",
                    $"Blur Blur{d} pass 1: temp {size} -> temp {size} _Parameter={s}", $"Blur Blur{d} pass 2: temp {size} -> temp {size} _Parameter={s}",
                    $"Blur Blur{d} pass 1: temp {size} -> temp {size} _Parameter={s2}", $"Blur Blur{d} pass 2: temp {size} -> temp {size} _Parameter={s2}",
                    $"Blur Blur{d} pass -1: temp {size} -> destination 1920x1080", $"Blur Blur{d}: 5 temporaries, 0 still held");
            }
            // With blurring off, source goes straight to destination and no temporaries are taken.
            InOrder(output, "Blur BlurOff pass -1: source 1920x1080 -> destination 1920x1080", "Blur BlurOff: 0 temporaries");
        }
    }
}
