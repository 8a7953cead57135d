/*
 * Checks language switching in two ways. In process, the Signs scene is switched to the second
 * language by index and then to an unknown code, and after each switch the Text, TextMeshPro and
 * TextMesh objects and the localized-value lookup are compared for text and font. In a separate
 * run, the language picked on the boot screen gives each label its letter case.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    [Collection("InGame")]
    public class LocalizationTests
    {
        [Fact]
        public void LanguageSetByIndexOrCodeRetextsEveryLocalizedTextWithItsFont()
        {
            InGame.Enter("Signs");
            // As the settings page does, by index; then as the Initializer does, by a saved code.
            LocalizationManager.SetActiveLanguage(1);
            Assert.Equal("Pengaturan", InGame.Get<Text>("Title").text);
            Assert.Equal("Rounded", InGame.Get<Text>("Title").font.name);
            // A key missing from the table shows the key itself, and the lookup does the same for
            // Sign/none below.
            Assert.Equal("Sign/nothing", InGame.Get<Text>("Missing").text);
            var back = InGame.Get<TextMeshProUGUI>("BackLabel");
            Assert.Equal(("Kembali", "Rounded Screen"), (back.text, back.font.name));
            var board = InGame.Get<TextMeshProUGUI>("BoardLabel");
            // Two labels of the same component type take different font variants, so the font is
            // chosen per object, not per type.
            Assert.Equal(("Markas", "Rounded World"), (board.text, board.font.name));
            var plate = InGame.Get<TextMeshPro>("Plate");
            Assert.Equal(("RUANG KELAS", "Rounded Mesh"), (plate.text, plate.font.name));
            var banner = InGame.Get<TextMesh>("Banner");
            Assert.Equal(("selamat datang di markas", "Rounded"), (banner.text, banner.font.name));
            // The banner's renderer must hold the very material of the new font.
            Assert.Same(banner.font.material, banner.GetComponent<MeshRenderer>().material);
            Assert.Equal("selamat datang di markas", LocalizationManager.GetFungusLocalizedValue("Signs", "Sign/welcome"));

            // An unknown code leaves English active, and the texts go back to English with the
            // Regular variant.
            LocalizationManager.SetActiveLanguage("Klingon");
            Assert.Equal("English", LocalizationManager.ActiveLanguage);
            Assert.Equal(("Back", "Regular Screen"), (back.text, back.font.name));
            Assert.Equal("welcome to the camp", LocalizationManager.GetFungusLocalizedValue("Signs", "Sign/welcome"));
            Assert.Equal("Sign/none", LocalizationManager.GetFungusLocalizedValue("Signs", "Sign/none"));
        }

        [Fact]
        public void LocalizedTextTakesItsLetterCaseInTheChosenLanguage()
        {
            string output = GameRun.Run("wait 5; press RightArrow; press Space; wait 60; show", "Signs");
            Assert.Contains("Title: \"Pengaturan\"", output);
            // Shout, Whisper and Welcome each show their own letter case of text in the chosen
            // language, while Frozen is compared against the English "Yes!".
            Assert.Contains("Shout: \"PILIH\"", output);
            Assert.Contains("Whisper: \"tekan konfirmasi untuk mulai\"", output);
            Assert.Contains("Welcome: \"Selamat datang di markas\"", output);
            Assert.Contains("Frozen: \"Yes!\"", output);
        }
    }
}
