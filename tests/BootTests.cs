using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void BootShowsLanguageScreenThenSplashThenMainMenuWithVersion()
        {
            string output = GameRun.Run("wait 5; show; press RightArrow; press Space; wait 150; show");
            int language = output.IndexOf("LanguageName: \"English\"");
            int chosen = output.IndexOf("SetActiveLanguage1_Indonesian");
            int menu = output.IndexOf("Version: \"v1.0.0\"");
            Assert.True(language >= 0 && chosen > language && menu > chosen, output);
            Assert.Contains("fontName Rounded", output);
            Assert.DoesNotContain("Exception", output);
        }
    }
}
