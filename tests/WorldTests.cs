/*
 * Tests for the Town's weather, cat navigator, NPCs and random events, each written as a script
 * that GameRun.Run plays in the Town scene and whose text output is checked. The output holds
 * screen dumps, which Screens splits apart and Lines filters, plus FMOD and navigator log lines.
 * Object lines read like "Name: [sprite] (x, y) flags <state>", so the helpers below pull x out of
 * them and count log entries. Every test through Town runs the shared Arrive steps before its own.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

using static Tests.GameRun;

namespace Tests
{
    /// <summary>The Town's weather, cat navigator, NPCs and random events.</summary>
    public class WorldTests
    {
        /// <summary>
        /// Steps run before each Town script: settle for 5 frames, press Space, then wait 60 frames
        /// so later commands start from the same point.
        /// </summary>
        const string Arrive = "wait 5; press Space; wait 60; ";

        /// <summary>
        /// Turns a multi-line script into the runner's one-line form: it trims the outer
        /// whitespace, drops any trailing ';' so no empty command is added, and joins lines with ";
        /// " after the Arrive prefix.
        /// </summary>
        static string Town(string script) => GameRun.Run(Arrive + script.Trim().TrimEnd(';').Replace("\n", "; "), "Town");

        /// <summary>
        /// Reads x, the first number after an opening parenthesis, so "Guard: [guard] (1.5, -1.02)"
        /// gives 1.5; the invariant culture keeps '.' as the decimal point in any locale.
        /// </summary>
        static float X(string line) => float.Parse(Regex.Match(line, @"\((-?[\d.]+),").Groups[1].Value, CultureInfo.InvariantCulture);

        /// <summary>
        /// Counts literal, non-overlapping occurrences; Regex.Escape keeps the dots and slashes of
        /// event paths from acting as pattern syntax.
        /// </summary>
        static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

        [Fact]
        public void WeatherLevelsSwitchRainCloudsBirdsAndSkyThenStormFlashesAndFollowsIntoScenes()
        {
            string output = Town(@"
                show
                wait 30
                show
                message Weather1
                show
                message Weather2
                show
                wait 298
                show
                wait 2
                show
                wait 17
                show
                wait 4
                show
                wait 294
                show
                wait 296
                show
                message WeatherOff
                show
                message WeatherOn
                message GoHill
                wait 60
                show
                message GoCellar
                wait 60
                show");
            // Thirteen shows: s0 and s1 are clear and 30 frames apart, s2 is rain, s3 is storm, s4
            // to s9 follow the storm's timers, s10 comes after WeatherOff, s11 on the Hill and s12
            // in the Cellar.
            string[] s = Screens(output);
            Assert.Equal(13, s.Length);
            Assert.DoesNotContain("Exception", output);

            // Clear: five drifting clouds, the birds and the plain sky, no rain.
            Assert.Contains("Sky: [skyNormal]", s[0]);
            Assert.Equal(2, Lines(s[0], "Bird").Length);
            Assert.DoesNotContain("Rain", s[0]);
            // Clone lines are paired by their order in the two dumps, which assumes both screens
            // list the clouds in the same order.
            string[] before = Lines(s[0], "Cloud(Clone)"), after = Lines(s[1], "Cloud(Clone)");
            Assert.Equal(5, before.Length);
            // Each drifts left, or has just wrapped from the left edge to the right one (bounds -6..6 widened by 5).
            Assert.All(before.Zip(after), p => Assert.True(X(p.Second) < X(p.First) && X(p.Second) >= -11 || X(p.Second) > 10.8f, p.First + " -> " + p.Second));

            // Rain, then storm: rain animators, rain clouds, the big clouds, no birds.
            foreach (var (screen, state, sky) in new[] { (s[2], "rainNormal", "skyRainNormal"), (s[3], "rainHeavy", "skyRainHeavy") })
            {
                Assert.Contains($"Sky: [{sky}]", screen);
                // Of the lines matching "Rain", only those ending in the weather's animator state
                // count, and exactly four must.
                Assert.Equal(4, Lines(screen, "Rain").Count(l => l.EndsWith($"<{state}>")));
                Assert.Equal(5, Lines(screen, "Cloud(Clone): [cloudRain").Length);
                Assert.Contains("CloudRain1: [cloudRainBig]", screen);
                Assert.Contains("CloudRain2: [cloudRainBig]", screen);
                Assert.Empty(Lines(screen, "Bird"));
            }

            // The first flash 10 s into the storm, its thunder 0.65 s later, the next 10 to 19 s on.
            Assert.Contains("Flash: [flash] (0, 0) #FFFFFF00", s[4]);
            // The flash lingers as the only Flash line, now shown without the colour suffix it had
            // in s[4].
            Assert.Equal(new[] { "Flash: [flash] (0, 0)" }, Lines(s[5], "Flash"));
            // Thunder starts per screen: exactly one at s[6] and one at s[8] across the first ten,
            // so each flash brings a single thunder.
            int[] thunders = s.Select(x => Count(x, "FMOD start event:/SFX/Thunder")).ToArray();
            Assert.Equal(new[] { 0, 0, 0, 0, 0, 0, 1, 0, 1, 0 }, thunders.Take(10));

            // SetWeatherManager off hides it all.
            Assert.DoesNotContain("Cloud", s[10]);
            Assert.DoesNotContain("Flash", s[10]);

            // Arriving in rain: the rain ambience and no BGM; the Hill has no storm sky of its own.
            Assert.Contains("FMOD stop event:/BGM/Town", s[10]);
            Assert.Contains("FMOD start event:/AMBN/Rain", s[10]);
            Assert.DoesNotContain("event:/BGM/Hill", output);
            Assert.Contains("Sky: [skyRainHeavy]", s[11]);
            Assert.Contains("Rain0: [rain] (0, 0) <rainHeavy>", s[11]);

            // The Cellar turns weather off: the manager is switched off.
            Assert.DoesNotContain("Rain", s[12]);
            Assert.DoesNotContain("Flash", s[12]);
        }

        /// <summary>
        /// Each path the navigator reports is logged on a line starting with "Navigator ".
        /// </summary>
        static string[] Ways(string output) => Lines(output, "Navigator ");

        [Fact]
        public void NavigatorFindsTheFewestGateWayAndShowsTheCatAtThePlayerOrAPlace()
        {
            // Each cat command has a one-frame wait after it, so the move is applied before the
            // next show.
            string output = Town("message InBaseCamp; message ToLibrary; message CatAtPlayer; wait 1; show; message CatAtWell; wait 1; show; message CatAtPlayer; wait 1; show");
            Assert.Contains("Yard/toBaseCamp > BaseCamp/toClassroom", output);
            // Only ToLibrary logs a way: setting the location alone, with no target yet, logs
            // none.
            Assert.Equal(new[] { "Navigator BaseCamp to Library: BaseCamp/toClassroom > Classroom/toLibrary" }, Ways(output));
            string[] s = Screens(output);
            Assert.Contains("CatNavigator: [cat] (0, -0.94)", s[0]);
            Assert.Contains("CatNavigator: [cat] (-3, -1)", s[1]);
            Assert.Contains("CatNavigator: [cat] (0, -0.94)", s[2]);
        }

        [Fact]
        public void NavigatorGoesAroundAGateBlockedFromEitherSideAndFindsNoWayWhenAllAreBlocked()
        {
            string output = Town(@"
                message InBaseCamp
                message ToLibrary
                message BlockLibrarytoClassroom
                message BlockBaseCamptoYard
                message OpenLibrarytoClassroom
                message BlockLibrarytoClassroom
                message OpenGates
                message InYard");
            // The seven expected lines follow the messages from ToLibrary on. Blocking
            // Library-to-Classroom also closes the Classroom route, adding BaseCamp-to-Yard leaves
            // no way, each reopening restores the two-gate route, and moving to the Yard gives one
            // gate.
            Assert.Equal(new[]
            {
                "Navigator BaseCamp to Library: BaseCamp/toClassroom > Classroom/toLibrary",
                "Navigator BaseCamp to Library: BaseCamp/toYard > Yard/toLibrary",
                "Navigator BaseCamp to Library: no way",
                "Navigator BaseCamp to Library: BaseCamp/toClassroom > Classroom/toLibrary",
                "Navigator BaseCamp to Library: no way",
                "Navigator BaseCamp to Library: BaseCamp/toClassroom > Classroom/toLibrary",
                "Navigator Yard to Library: Yard/toLibrary",
            }, Ways(output));
        }

        [Fact]
        public void NPCsPatrolPauseWhileTalkedToConfuseWatchAndTheGuardIsSpacedivedInto()
        {
            // Six screens: s0 before talking, s1 and s2 while the guard is paused, s3 after
            // unpausing, s4 after the spacedive calls, and s5 after walking right for 150 frames.
            string output = Town(@"
                wait 60
                show
                press Space
                wait 3
                press Space
                wait 20
                show
                wait 60
                show
                call Guard.SetPaused False
                wait 14
                show
                message Guard_SpaceDive
                call Atma.SpacediveFlowerSetVisibility True
                call Atma.SpacediveFlowerBloom
                wait 2
                show
                hold RightArrow 150
                show");
            Assert.DoesNotContain("Exception", output);
            string[] s = Screens(output);
            // Single also checks that each of the first four screens has exactly one guard line.
            string[] guard = s.Take(4).Select(x => Lines(x, "Guard:").Single()).ToArray();
            // Talked to: the guard stops where it is, idle, and walks on once unpaused.
            Assert.EndsWith(", -1.02) <walk>", guard[0]);
            Assert.Contains("Guard_Talk", s[0]);
            Assert.Contains("FMOD start event:/SFX/GuardHello", s[0]);
            Assert.EndsWith("<idle>", guard[1]);
            // Between s1 and s2, 60 frames apart, the paused guard has not moved at all.
            Assert.Equal(X(guard[1]), X(guard[2]));
            Assert.True(X(guard[3]) > X(guard[2]) && guard[3].EndsWith("<walk>"), guard[3]);
            // The confused one flips every delay; the watcher faces the player on either side.
            string[] wanderer = s.Take(4).Select(x => Lines(x, "Wanderer:").Single()).ToArray();
            Assert.NotEqual(wanderer[2].Contains("flipX"), wanderer[3].Contains("flipX"));
            Assert.Contains("Watcher: [watcher] (4.5, -1.02) flipX", s[0]);
            // After the player walks right past the watcher, the watcher's line loses flipX.
            Assert.Equal(new[] { "Watcher: [watcher] (4.5, -1.02)" }, Lines(s[5], "Watcher"));
            // Spacedive: the guard's flower shows, its scene loads, the player's flower blooms.
            Assert.Contains("StartSpacedive Guard GuardSpace", s[3]);
            Assert.EndsWith("<bloom>", Lines(s[4], "SpacediveFlowerTarget(Clone): [flower]").Single());
            Assert.Contains("GuardSpaceSky: [innerSpace]", s[4]);
            Assert.Contains("SpacediveFlower: [flower] (0, -0.22) <bloom>", s[4]);
        }

        [Fact]
        public void GuardReachesEachPatrolPointInTurnWaitsStillFacingThenTurns()
        {
            // Skips the Arrive prefix and dumps the Town every 10 frames, 47 times, to sample the
            // guard's whole patrol.
            string output = GameRun.Run("wait 5; press Space; " + string.Concat(Enumerable.Repeat("show; wait 10; ", 46)) + "show", "Town");
            var guard = Screens(output).SelectMany(x => Lines(x, "Guard:")).ToList();
            // Phases of (state, facing), each with the x where it ended.
            var phases = guard.Select((l, i) => (look: l.Substring(l.IndexOf(')') + 1), x: X(l), i))
                .Where(p => p.i == guard.Count - 1 || !guard[p.i + 1].EndsWith(p.look)).ToList();
            Assert.Equal(new[] { " flipX <walk>", " flipX <idle>", " <walk>", " <idle>", " flipX <walk>", " flipX <idle>", " <walk>" },
                phases.Select(p => p.look));
            // The patrol points -0.5 and 1.5 are offset from the start at 0.5.
            Assert.InRange(phases[1].x, -0.05f, 0f);
            Assert.InRange(phases[3].x, 2f, 2.05f);
            Assert.InRange(phases[5].x, -0.05f, 0f);
        }

        /// <summary>
        /// Keeps the SFX start lines and drops the 22-character "FMOD start event:/SFX/" prefix,
        /// leaving names such as "EventBell"; this assumes each matched line begins with that
        /// prefix.
        /// </summary>
        static string[] Events(string output) => Lines(output, "FMOD start event:/SFX/Event").Select(l => l.Substring(22)).ToArray();

        [Fact]
        public void EachReadyRunsOneRandomEventEachRoundRunsAllAndTheOrderVaries()
        {
            // Twenty-four NextEvent messages, each followed by one frame and a show.
            string output = Town(string.Concat(Enumerable.Repeat("message NextEvent; wait 1; show; ", 24)));
            // Each one runs in the frame after its message, before the next show.
            Assert.Equal(Enumerable.Repeat(1, 24).Append(0), output.Split("--- screen ---").Select(x => Events(x).Length));
            string[] events = Events(output);
            // Groups the 24 events into 8 rounds of 3. Sorted, each round must be exactly Bell,
            // Dog and Kite, so no event repeats before all three have run. A round has 6 possible
            // orders, so 8 identical rounds have chance 6^-7, about 1 in 279,936.
            string[] orders = Enumerable.Range(0, 8).Select(round => string.Join(" ", events.Skip(round * 3).Take(3))).ToArray();
            Assert.All(orders, order => Assert.Equal(new[] { "EventBell", "EventDog", "EventKite" }, order.Split(' ').OrderBy(e => e)));
            // Eight rounds in one order would be a one in 280,000 chance.
            Assert.True(orders.Distinct().Count() > 1, string.Join("\n", orders));
        }
    }
}
