/*
 * Boots the game in its own process and reads five screen dumps in order: the language screen
 * before and after Escape then Space, the splash once a language is chosen, the main menu with its
 * version, and a dump after Escape there that shows the title.
 */
using Xunit;

using static Tests.GameRun;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void BootShowsLanguageScreenThenSplashThenMainMenuWithVersion()
        {
            string output = GameRun.Run("wait 5; show; press Escape; wait 2; press Space; wait 2; show; "
                + "press RightArrow; press Space; wait 30; show; wait 120; show; press Escape; wait 1; show");
            string[] s = Screens(output);
            // The output serves as the failure message, so a wrong count shows every dump.
            Assert.True(s.Length == 5, output);
            Assert.Contains("LanguageName: \"English\"", s[0]);
            // The Space that resumed from the pause menu chose no language.
            Assert.Contains("LanguageName: \"English\"", s[1]);
            Assert.DoesNotContain("PAUSED", s[1]);
            Assert.Contains("SplashImage: [splash]", s[2]);
            Assert.DoesNotContain("LanguageName", s[2]);
            Assert.DoesNotContain("SplashImage", s[3]);
            Assert.Contains("Version: \"v1.0.0\"", s[3]);
            Assert.Contains("Title: \"JEDA\"", s[4]);
            Assert.Contains("fontName Rounded", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
