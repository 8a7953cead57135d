/*
 * Drives the game through GameRun.Run with scripts of frame waits, key presses and holds, clicks,
 * messages and method calls, and checks the text that each show prints together with the log
 * around it. Screens cuts the output at each screen marker, and Lines picks lines by prefix from
 * one screen or from the whole output. Most tests start from Boot and name BaseCamp as the scene.
 * The settings test runs twice on one data directory from NewDataDir to see what was kept.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

using static Tests.GameRun;

namespace Tests
{
    /// <summary>The pause menu, settings, save slots, text log and book.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Waits five frames, presses Space, then waits 150 frames; the second settings run spells
        /// this out with a show after the first wait.
        /// </summary>
        const string Boot = "wait 5; press Space; wait 150; ";
        /// <summary>
        /// Escape opens the pause menu, DownArrow moves one row below the first, and Space picks
        /// that row.
        /// </summary>
        const string OpenSettings = "press Escape; press DownArrow; press Space; ";

        /// <summary>What each `show` printed, with the log lines after it; [0] is before the first.</summary>
        static string[] Screens(string output) => output.Split("--- screen ---");

        /// <summary>
        /// Single fails the test unless the screen has exactly one cursor line.
        /// </summary>
        static string Cursor(string screen) => Lines(screen, "Arrow: [cursorArrow]").Single();

        [Fact]
        public void PauseMenuStopsTimeAsksBeforeMainMenuAndExitAndShowsThePlatformsIcons()
        {
            string output = GameRun.Run(Boot + "press Escape; wait 1; show; wait 30; show; "
                + "press DownArrow; press DownArrow; press Space; press RightArrow; wait 1; show; press Space; "
                + "press Space; press LeftArrow; press Space; press Escape; wait 100; "
                + "press F3; press F3; press Escape; wait 1; show; press UpArrow; press Space; wait 1; show; press Space; wait 1; show", "BaseCamp");
            string[] s = Screens(output);
            // Six parts, which are the text before the first show plus five shows.
            Assert.True(s.Length == 6, output);
            Assert.Contains("Title: \"PAUSED\"", s[1]);
            Assert.Contains("MainMenu: \"Main Menu\"", s[1]);
            Assert.Contains("Icon: [pc_Confirm]", s[1]);
            Assert.Equal(Lines(s[1], "Cloud"), Lines(s[2], "Cloud"));
            Assert.Contains("PopupMessage: \"Back to the main menu?\"", s[3]);
            Assert.Contains("Arrow: [cursorArrow] (60, -70)", s[3]);
            // Log lines printed after a show stay with its screen, so the main menu music started
            // by the confirm falls in s[3].
            Assert.Contains("FMOD start event:/BGM/MainMenu", s[3]);
            // In the main menu: the Escape pressed while it loaded was ignored, this one opens.
            Assert.Contains("Title: \"PAUSED\"", s[4]);
            Assert.DoesNotContain("Main Menu", s[4]);
            // The two F3 presses came before this pause, and its icons are the playstation set
            // instead of the pc one in s[1].
            Assert.Contains("Icon: [playstation_Confirm]", s[4]);
            Assert.Contains("PopupMessage: \"Exit to desktop?\"", s[5]);
            // Confirming the exit popup is the script's last step, so Application.Quit ends the
            // output.
            Assert.EndsWith("Application.Quit", output.Trim());
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void PauseMenuCloseTakesEffectAtTheEndOfTheFrame()
        {
            // Close is called and shown within one frame as s[2], and s[3] comes 30 frames later.
            string output = GameRun.Run(Boot + "press Escape; wait 10; call PauseMenu.Close; show; wait 1; show; wait 30; show; "
                + "press Escape; wait 1; show; press Escape; wait 1; show", "BaseCamp");
            string[] s = Screens(output);
            Assert.Contains("Title: \"PAUSED\"", s[1]);
            Assert.DoesNotContain("PAUSED", s[2]);
            // Time ran again only from that frame's LateUpdate on.
            Assert.Equal(Lines(s[1], "Cloud"), Lines(s[2], "Cloud"));
            Assert.NotEqual(Lines(s[2], "Cloud"), Lines(s[3], "Cloud"));
            // Escape is both the child's cancel and the pause key: the menu closes, not reopens.
            Assert.Contains("Title: \"PAUSED\"", s[4]);
            Assert.DoesNotContain("PAUSED", s[5]);
        }

        [Fact]
        public void MainListWrapsAndSkipsTheHiddenMainMenuOption()
        {
            // Started with no scene. The cursor stops at y 100, -20 and -140, 120 apart; Down from
            // -140 wraps to 100, and Up from 100 wraps to -140.
            string output = GameRun.Run(Boot + "press Escape; wait 1; show; press DownArrow; show; press DownArrow; show; "
                + "press DownArrow; show; press UpArrow; show; press UpArrow; show");
            string[] cursors = Screens(output).Skip(1).Select(Cursor).ToArray();
            Assert.Equal(new[] { 100, -20, -140, 100, -140, -20 }.Select(y => $"Arrow: [cursorArrow] (-80, {y})"), cursors);
        }

        [Fact]
        public void SettingsChangeLanguageResolutionDisplayAndVolumesAndKeepThemForTheNextStart()
        {
            string data = GameRun.NewDataDir();
            // The language is changed last, so it is kept by its own save.
            string first = GameRun.Run(Boot + OpenSettings + "press DownArrow; press RightArrow; "
                + "press DownArrow; press LeftArrow; wait 2; press DownArrow; press LeftArrow; press LeftArrow; "
                + "press DownArrow; press LeftArrow; press UpArrow; press UpArrow; press UpArrow; press UpArrow; press RightArrow; wait 1; show", null, data);
            string[] s = Screens(first);
            Assert.Contains("Language: \"Bahasa\"", s[1]);
            Assert.Contains("LanguageValue: \"Bahasa Indonesia\"", s[1]);
            Assert.Contains("Sound: \"Suara\"", s[1]);
            Assert.Contains("Title: \"PENGATURAN\"", s[1]);
            // The hint labels are translated as well and keep their positions.
            Assert.Equal(new[] { "Label: \"Pilih\" (160, -250)", "Label: \"Kembali\" (280, -250)" }, Lines(s[1], "Label:"));
            Assert.Contains("ResolutionValue: \"1024x576\"", s[1]);
            Assert.Contains("DisplayValue: \"Jendela\"", s[1]);
            Assert.Contains("FMOD bus bus:/SFX volume 0.8", first);
            Assert.Contains("FMOD bus bus:/MUSIC volume 0.9", first);
            Assert.DoesNotContain("Exception", first);

            // The show after wait 5 comes before Space, so s[1] is the restart's first screen.
            string second = GameRun.Run("wait 5; show; press Space; wait 150; " + OpenSettings + "wait 1; show", null, data);
            s = Screens(second);
            // The saved language is kept: no language screen, the splash comes at once.
            Assert.DoesNotContain("LanguageName", s[1]);
            Assert.Contains("SplashImage: [splash]", s[1]);
            // Both volumes are already logged in s[0], before the first show, so they are applied
            // at start.
            Assert.Contains("FMOD bus bus:/SFX volume 0.8", s[0]);
            Assert.Contains("FMOD bus bus:/MUSIC volume 0.9", s[0]);
            Assert.Contains("ResolutionValue: \"1024x576\"", s[2]);
            Assert.Contains("LanguageValue: \"Bahasa Indonesia\"", s[2]);
        }

        [Fact]
        public void ResolutionsKeepOnlyWideScreensAndWrapBothWays()
        {
            string output = GameRun.Run(Boot + OpenSettings + "wait 1; show; "
                + string.Concat(Enumerable.Repeat("press LeftArrow; show; ", 5)) + "press RightArrow; show; "
                + "press DownArrow; press LeftArrow; wait 2; press RightArrow; wait 2; call Readout.Camera", "BaseCamp");
            string[] s = Screens(output);
            // Windowed and back to fullscreen, the chosen resolution stays.
            Assert.Contains("screen=1024x576 fullScreen=True", Lines(output, "Readout Main Camera").Single());
            // In game the language row is hidden and the list starts at the resolution.
            Assert.DoesNotContain("Language", s[1]);
            Assert.Equal("Arrow: [cursorArrow] (-80, 60)", Cursor(s[1]));
            string[] values = s.Skip(1).Select(x => Lines(x, "ResolutionValue").Single()).ToArray();
            // The start and five Lefts run from 1920x1080 down to 1024x576 and wrap back to
            // 1920x1080, and one Right wraps the other way to 1024x576. All five sizes are about
            // 16:9.
            Assert.Equal(new[] { "1920x1080", "1600x900", "1366x768", "1280x720", "1024x576", "1920x1080", "1024x576" }
                .Select(v => $"ResolutionValue: \"{v}\" (200, 60)"), values);
        }

        [Fact]
        public void VolumeStaysWithinZeroAndOne()
        {
            string output = GameRun.Run(Boot + OpenSettings + "press DownArrow; press DownArrow; press RightArrow; "
                + string.Concat(Enumerable.Repeat("press LeftArrow; ", 11)) + "press RightArrow", "BaseCamp");
            // Substring(25) drops the 25-character prefix and leaves only the volume.
            string[] volumes = Lines(output, "FMOD bus bus:/SFX volume ").Select(l => l.Substring(25)).ToArray();
            // Starting from 1, the first Right logs nothing. Ten Lefts log 0.9 down to 0, the
            // eleventh logs nothing at 0, and the last Right gives 0.1.
            Assert.Equal(new[] { "0.9", "0.8", "0.7", "0.6", "0.5", "0.4", "0.3", "0.2", "0.1", "0", "0.1" }, volumes);
        }

        [Fact]
        public void SaveSlotsShowTheSaveAskBeforeOverwriteAndDeleteAndLoadItsSceneAndVariables()
        {
            // SaveGame is sent before HeavyRain and ToClassroom, so the save holds the state from
            // before both, while s[1] shows the rain just after.
            string output = GameRun.Run(Boot + "message SaveGame; message HeavyRain; message ToClassroom; wait 90; show; "
                + "press Escape; call PauseSaveLoad.OpenSave; wait 1; show; press DownArrow; press Space; press Space; wait 1; show; "
                + "press RightArrow; press Space; press X; press X; call PauseSaveLoad.OpenLoad; press DownArrow; press Space; "
                + "press DownArrow; press Space; wait 1; show; press RightArrow; press Space; press UpArrow; press Space; wait 120; show; "
                + "press Escape; call PauseSaveLoad.OpenLoad; press DownArrow; press Space; press DownArrow; press Space; press Space; wait 1; show",
                "BaseCamp");
            string[] s = Screens(output);
            Assert.Contains("BaseCampDoor", s[1]);
            Assert.Contains("CloudRain1", s[1]);
            string[] index = Lines(s[2], "Index:");
            Assert.Equal(new[] { "Index: \"AUTO SAVE\" (-200, 0) #FF0000FF", "Index: \"SLOT 1\" (-200, 0)" }, index);
            Assert.Contains("Empty: \"Empty\"", s[2]);
            Assert.Contains("Chapter: \"chapter 1\"", s[2]);
            Assert.Contains("Location: \"Base Camp\"", s[2]);
            // Only the shape of the date is checked (year, month, day, hours and minutes) because
            // it comes from the clock.
            Assert.Matches("Date: \"\\d{4}/\\d\\d/\\d\\d \\d\\d:\\d\\d\"", s[2]);
            Assert.Contains("PlayTime: \"0\"", s[2]);
            Assert.Contains("SaveLoadButton: \"Save\"", s[3]);
            Assert.Contains("PopupMessage: \"Overwrite?\"", s[3]);
            Assert.Contains("SaveLoadButton: \"Load\"", s[4]);
            Assert.Contains("PopupMessage: \"Delete?\"", s[4]);
            // Loaded: back in BaseCamp with the weather variable as saved (no rain).
            Assert.Contains("ClassroomDoor", s[5]);
            Assert.DoesNotContain("CloudRain1", s[5]);
            Assert.Contains("Bird0: [bird]", s[5]);
            // The last steps open Load, pick an entry and confirm, after which two slots read
            // Empty.
            Assert.Equal(2, Lines(s[6], "Empty: \"Empty\"").Length);
            Assert.Single(Regex.Matches(output, "SAVE  1"));
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void SaveListShowsTwoSlotsAroundTheSelectionAndFollowsTheScrollbar()
        {
            string output = GameRun.Run(Boot + "press Escape; call PauseSaveLoad.OpenLoad; "
                + string.Concat(Enumerable.Repeat("press DownArrow; ", 9)) + "show; press UpArrow; show; press UpArrow; show; "
                + "call SaveScrollbar.set_value 0.5; show; call SaveScrollbar.set_value 0; show; "
                + "press DownArrow; press X; call PauseSaveLoad.OpenLoad; show", "BaseCamp");
            string[] s = Screens(output);
            // Window joins the quoted text of each Index line, one per visible slot; Selected
            // takes the quoted text of the line after SelectedFrame.
            string Window(string screen) => string.Join(",", Lines(screen, "Index:").Select(l => l.Split('"')[1]));
            string Selected(string screen)
            {
                var lines = screen.Split('\n').ToList();
                int at = lines.FindIndex(l => l.StartsWith("SelectedFrame"));
                return lines[at + 1].Split('"')[1];
            }
            // Nine Downs from AUTO SAVE stop at SLOT 8, the ninth and last entry, with 7 and 8
            // shown. Up to 7 keeps the window, and Up to 6 moves it. Scrollbar 0.5 shows 4 and 5,
            // and 0 shows the top; each time, the selection jumps to the first slot shown.
            Assert.Equal(new[] { "SLOT 7,SLOT 8", "SLOT 7,SLOT 8", "SLOT 6,SLOT 7", "SLOT 4,SLOT 5", "AUTO SAVE,SLOT 1", "AUTO SAVE,SLOT 1" }, s.Skip(1).Select(Window));
            Assert.Equal(new[] { "SLOT 8", "SLOT 7", "SLOT 6", "SLOT 4", "AUTO SAVE", "AUTO SAVE" }, s.Skip(1).Select(Selected));
            // Reopened, only the first slot is selected, not also the one chosen before closing.
            Assert.Single(Lines(s[6], "SelectedFrame"));
        }

        [Fact]
        public void TextLogListsTheLastFiftyLinesWithSpeakersAndScrollsFasterWhileHeld()
        {
            string talk = "message CampTalk; wait 20; press Space; wait 20; press Space; wait 20; press Space; wait 5; ";
            string output = GameRun.Run(Boot + string.Concat(Enumerable.Repeat(talk, 17))
                + "press Escape; call PauseHistory.Open true; wait 1; show; hold UpArrow 3; hold DownArrow 2", "BaseCamp");
            string log = Screens(output)[1];
            string[] dialog = Lines(log, "Dialog:");
            string[] names = Lines(log, "Name:");
            Assert.Equal(50, dialog.Length);
            // 51 lines were said: the first is gone, the log starts with the second.
            Assert.StartsWith("Dialog: \"Of course.\"", dialog[0]);
            Assert.StartsWith("Name: \"Atma\"", names[0]);
            // Each talk says three lines, so dialog[2] is the first line of the second talk and
            // dialog[49] the last line of the seventeenth; rich-text tags stay in the logged text.
            Assert.StartsWith("Dialog: \"Did you pack the <b>map</b>?\"", dialog[2]);
            Assert.StartsWith("Name: \"Raya\"", names[2]);
            Assert.StartsWith("Dialog: \"Let's go then.\"", dialog[49]);
            Assert.Contains("Title: \"TEXT LOG\"", log);
            // Bare number lines are the scroll speeds, one per held frame: 7, 7.1 and 7.2 for
            // three Up frames, then back to 7 and 7.1 for two Down frames.
            string[] speeds = log.Split('\n').Select(l => l.Trim()).Where(l => Regex.IsMatch(l, "^[0-9.]+$")).ToArray();
            Assert.Equal(new[] { "7", "7.1", "7.2", "7", "7.1" }, speeds);
        }

        [Fact]
        public void BookStopsTimeChoosesAndStepsSectionsAndClosesAfterLeavingOne()
        {
            // s[1] and s[2] come before and after ten frames of held Right. s[3] and s[4] are
            // collectibles, s[5] to s[7] tales, s[8] the view after X, s[9] tales again after
            // Return, and s[10] after two X and 30 frames of held Right.
            string output = GameRun.Run(Boot + "message FindTreasures; wait 5; press P; wait 30; show; hold RightArrow 10; show; "
                + "press X; press RightArrow; press RightArrow; press RightArrow; press RightArrow; press LeftArrow; press Return; wait 5; show; "
                + "press RightArrow; press RightArrow; press RightArrow; show; "
                + "press G; wait 20; show; press RightArrow; show; press RightArrow; press LeftArrow; press LeftArrow; show; "
                + "press X; wait 2; show; press Return; wait 2; show; press X; press X; wait 30; hold RightArrow 30; show", "BaseCamp");
            string[] s = Screens(output);
            Assert.Contains("Icon: [QuestIconSelected]", s[1]);
            // After ten frames of held Right the clouds are unchanged and the player is still at
            // (0, -1.02), so the book stops time and movement.
            Assert.Equal(Lines(s[1], "Cloud"), Lines(s[2], "Cloud"));
            Assert.Contains("Atma: [atma] (0, -1.02)", s[2]);
            Assert.Contains("SectionTitle: \"COLLECTIBLES\"", s[3]);
            Assert.Equal(3, Lines(s[3], "EmptyIcon: [collectibleEmpty]").Length);
            Assert.Contains("Icon: [ShellIcon]", s[3]);
            Assert.Contains("CollectibleName: \"\"", s[3]);
            Assert.Contains("CollectibleName: \"Shell\"", s[4]);
            Assert.Contains("CollectibleDesc: \"A shell found on the way.\"", s[4]);
            Assert.Contains("SectionTitle: \"TALES\"", s[5]);
            // Pages step by two: one Right from 4 / 12 gives 6 / 12, and Right, Left, Left returns
            // to 4 / 12. StoryDesc and StoryImage count from zero, with story 3 on page 4 and
            // page5 on page 6.
            Assert.Contains("StoryPage: \"4 / 12\"", s[5]);
            Assert.Contains("StoryDesc: \"story 3\"", s[5]);
            Assert.Contains("StoryPage: \"6 / 12\"", s[6]);
            Assert.Contains("StoryImage: [page5]", s[6]);
            Assert.Contains("StoryPage: \"4 / 12\"", s[7]);
            Assert.Contains("Blur", s[8]);
            Assert.DoesNotContain("StoryPage", s[8]);
            // Time stands still, yet the highlighted tab pulses.
            Assert.Matches(@"Icon: \[StoryIcon\] \(200, 220\) #([0-9A-E][0-9A-F]){3}FF", s[8]);
            // Return reopens the tales at the page they were left on, 4 / 12.
            Assert.Contains("StoryPage: \"4 / 12\"", s[9]);
            Assert.DoesNotContain("Blur", s[10]);
            Assert.DoesNotContain("Atma: [atma] (0, -1.02)", s[10]);
            // After the book closes, held Right moved the player off (0, -1.02) and the clouds
            // moved, so time runs again.
            Assert.NotEqual(Lines(s[2], "Cloud"), Lines(s[10], "Cloud"));
        }

        [Fact]
        public void CollectibleCursorStopsAtTheRowEndAndOnTheLastRowWithTheScrollbarAtTheTop()
        {
            // Five items fill the one row: Down on the last row stays there.
            string output = GameRun.Run(Boot + "message FindTreasures; wait 5; press P; wait 30; click CollectibleButton; wait 20; "
                + "call CollectibleScrollbar.get_value; press RightArrow; call CollectibleScrollbar.get_value; "
                + "press RightArrow; press RightArrow; press RightArrow; press RightArrow; show; "
                + "press DownArrow; show; press LeftArrow; show; press DownArrow; show; press RightArrow; show; press UpArrow; show", "BaseCamp");
            // From the first item, five Rights stop at Stamp, the fifth. Down stays there, Left
            // gives Shell, Down stays, and Right goes back to Stamp. Up also stays, since the only
            // row is both the top and the last.
            string[] names = Screens(output).Skip(1).Select(x => Lines(x, "CollectibleName").Single().Split('"')[1]).ToArray();
            Assert.Equal(new[] { "Stamp", "Stamp", "Shell", "Shell", "Stamp", "Stamp" }, names);
            // Under 30 items the scrollbar stays at the top, on opening and after a move.
            Assert.Equal(new[] { "CollectibleScrollbar.get_value: 1", "CollectibleScrollbar.get_value: 1" }, Lines(output, "CollectibleScrollbar."));
            Assert.DoesNotContain("Exception", output);
        }
    }
}
