/*
 * Drives scripts from the language choice into the first scenes and checks the order of FMOD
 * events and screen dumps. At finds text from a given index and fails with the whole output. Each
 * test chains At calls so every fragment must come after the one before. One test runs with a
 * fresh data directory and reads the save slot written at the end.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The start: boot into a scene, a new game, and the ways of moving between scenes.</summary>
    public class StartTests
    {
        const string ChooseEnglish = "wait 5; press Space; ";

        static int At(string output, string text, int from = 0)
        {
            // Each caller passes the previous match's index as from, which is what makes the
            // chained checks ordered.
            int i = output.IndexOf(text, from);
            Assert.True(i >= 0, $"missing '{text}' in:\n{output}");
            return i;
        }

        [Fact]
        public void StartingInASceneGoesThroughTheInitializerWithoutSplashAndComesBack()
        {
            // Started directly in BaseCamp, the session first shows the language choice and then
            // returns to BaseCamp once Space is pressed.
            string output = GameRun.Run("wait 5; show; press Space; wait 10; show; wait 50; show", "BaseCamp");
            int language = At(output, "LanguageName: \"English\"");
            int back = At(output, "FMOD start event:/SFX/Arrive_Initializer", language);
            // The door must appear after the arrival sound, showing the return to BaseCamp.
            At(output, "ClassroomDoor: [door] (4, -1.02)", back);
            Assert.DoesNotContain("SplashImage", output);
        }

        [Fact]
        public void NewGameStopsAmbienceAfterTwoSecondsAndFadesIntoBaseCampAfterTheWait()
        {
            string output = GameRun.Run(ChooseEnglish + "wait 150; press Space; wait 59; show; wait 1; show; wait 60; show; wait 60; show");
            // The first dump after the main-menu ambience starts marks the two-second point; the
            // stop event must come after it.
            int twoSeconds = At(output, "--- screen ---", At(output, "FMOD start event:/AMBN/MainMenu"));
            int stop = At(output, "FMOD stop event:/AMBN/MainMenu", twoSeconds);
            // The dump after the stop still shows the title, so the move into BaseCamp waits
            // longer than the ambience stop.
            int stillMenu = At(output, "Title: [title]", At(output, "--- screen ---", stop));
            At(output, "ClassroomDoor", At(output, "FMOD start event:/SFX/Arrive_MainMenu", stillMenu));
        }

        [Fact]
        public void DoorClosesEyesPassesLoadingSceneAndArrivesWithTheMapApplied()
        {
            // A fresh data directory means Slot1.sav can only come from this run's save.
            string data = GameRun.NewDataDir();
            // The player walks right to the door and enters; after arrival it walks on, then saves
            // into the first slot through the pause menu.
            string output = GameRun.Run(ChooseEnglish + "wait 80; hold RightArrow 130; press Space; wait 10; show; wait 15; show; wait 30; show; "
                + "hold RightArrow 20; press Escape; call PauseSaveLoad.OpenSave; press DownArrow; press Space; press Space; wait 2", "BaseCamp", data);
            int eyes = At(output, "EyeTop: [eyelid] (3.99, 0.3)");
            int loading = At(output, "LoadingScreen: [loadingScreen]", eyes);
            int school = At(output, "FMOD start event:/BGM/School", eyes);
            int arrived = At(output, "FMOD start event:/SFX/Arrive_BaseCamp", loading);
            At(output, "Atma: [atma] (-1.8, -1.02)", arrived);
            // The School music starts before the loading screen appears.
            Assert.True(school < loading);
            // Saved after walking on: the slot holds the save point the move made on arrival.
            string slot = File.ReadAllText(Path.Combine(data, "Slot1.sav"));
            Assert.Contains("\"mapName\":\"Classroom\"", slot);
            Assert.Contains("\"playerPosition\":{\"x\":-1.8,\"y\":-1.02}", slot);
        }

        [Fact]
        public void BlocksMoveIntoUnboundModeAndBackShowTheBorderAndMoveScene()
        {
            string output = GameRun.Run(ChooseEnglish + "wait 80; message EnterUnbound; wait 5; show; message LeaveUnbound; wait 5; show; "
                + "message ShowBorder; message GoToClassroom; wait 80; show", "BaseCamp");
            // Each step is found only after the music of the mode it enters, so the three moves
            // must happen in order.
            int unbound = At(output, "UnboundSky", At(output, "FMOD start event:/BGM/Unbound"));
            int back = At(output, "ClassroomDoor", At(output, "FMOD start event:/BGM/BaseCamp", unbound));
            int classroom = At(output, "BaseCampDoor", At(output, "FMOD start event:/SFX/Arrive_BaseCamp", back));
            Assert.Contains("Border: [border]", output.Substring(classroom));
            Assert.Contains("Atma: [atma] (-1.8, -1.02)", output.Substring(classroom));
        }

        [Fact]
        public void SingletonLoaderDisablesAnUninitializedSceneAndReturnsToIt()
        {
            // The first dump is taken before any input, while Classroom is disabled awaiting
            // setup.
            string output = GameRun.Run("show; " + ChooseEnglish + "wait 60; show", "Classroom");
            int first = At(output, "--- screen ---");
            int second = At(output, "--- screen ---", first + 1);
            // Between the two dumps the door is absent; it only appears once the scene has been
            // returned to.
            Assert.DoesNotContain("BaseCampDoor", output.Substring(first, second - first));
            Assert.Contains("BaseCampDoor", output.Substring(second));
        }

        [Fact]
        public void PlayerIsPlacedAndCameraClampedBeforeTheRevealWithItsColliderOffMeanwhile()
        {
            // Classroom has a contact trigger where the player stands at BaseCamp's door; the
            // eyes belong to the camera, so they show where it is.
            string output = GameRun.Run(ChooseEnglish + "wait 80; hold RightArrow 130; press Space; wait 27; show; wait 30",
                "BaseCamp");
            // Only output from the arrival onward is checked, so the placed player and camera are
            // seen at the reveal.
            string reveal = output.Substring(At(output, "FMOD start event:/SFX/Arrive_BaseCamp"));
            Assert.Contains("Atma: [atma] (-1.8, -1.02)", reveal);
            Assert.Contains("EyeTop: [eyelid] (-1.8,", reveal);
            // No trap sound anywhere shows the contact trigger at the arrival spot never fired
            // while the collider was off.
            Assert.DoesNotContain("event:/SFX/Trap", output);
        }
    }
}
