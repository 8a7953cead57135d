/*
 * Builds a scene with one object for each localized text component. LocalizedText sits on UI Text
 * lines of a screen canvas in different letter cases, LocalizedTextMeshProUGUI sits on the screen
 * canvas and on a world-space canvas, LocalizedTextMeshPro sits on a world text, and
 * LocalizedTextMesh sits on a TextMesh banner. Each component gets only a key and a letter case.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>Signs in every localized text kind: UI texts in the four letter cases, one kept
    /// as written and one with a missing key, TextMeshPro labels on a screen and a world-space
    /// canvas, a TextMeshPro plate and a TextMesh banner.</summary>
    public static class SignsScene
    {
        [Scene("Signs")]
        static void Signs()
        {
            GameObject root = GameScenes.Root("SignsRoot");
            GameScenes.Map("Signs", -3, 3, "event:/BGM/Field").transform.SetParent(root.transform);

            GameObject screen = Ui("SignCanvas", root.transform);
            screen.Add<Canvas>();
            // Local helper: adds the localized component T and sets its key and letter case in the
            // Add callback; the letter case is DontChange unless one is given.
            T Sign<T>(GameObject go, string key, LocalizedText.LeterCase letterCase = LocalizedText.LeterCase.DontChange) where T : LocalizedText
                => go.Add<T>(l => { l.key = key; l.letterCase = letterCase; });
            // Each line is a UI Text at x = -200 and the given height, so the six lines stand 40
            // apart, from 200 down to 0.
            GameObject Line(string name, float y, string text = "") => Ui(name, screen.transform, -200, y).Add<Text>(x => x.text = text).gameObject;
            Sign<LocalizedText>(Line("Title", 200), "Global/settings");
            Sign<LocalizedText>(Line("Shout", 160), "Global/select", LocalizedText.LeterCase.Uppercase);
            Sign<LocalizedText>(Line("Whisper", 120), "Global/start", LocalizedText.LeterCase.Lowercase);
            Sign<LocalizedText>(Line("Welcome", 80), "Sign/welcome", LocalizedText.LeterCase.Capitalisation);
            // The Text starts out as Yes!, and autoUpdateText is turned off on the component after
            // it has been added.
            Sign<LocalizedText>(Line("Frozen", 40, "Yes!"), "Global/yes").autoUpdateText = false;
            Sign<LocalizedText>(Line("Missing", 0), "Sign/nothing");
            Sign<LocalizedTextMeshProUGUI>(Tmp("BackLabel", screen.transform, "", 200, -200).gameObject, "Global/back");

            GameObject board = Ui("Board", root.transform, 2, 0.5f);
            // At a scale of one hundredth, 100 canvas units span one world unit.
            board.transform.localScale = new Vector3(0.01f, 0.01f, 1);
            board.Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            Sign<LocalizedTextMeshProUGUI>(Tmp("BoardLabel", board.transform).gameObject, "BaseCamp");

            Sign<LocalizedTextMeshPro>(WorldText("Plate", root.transform, "", -2, 0).gameObject, "Classroom", LocalizedText.LeterCase.Uppercase);
            GameObject banner = Obj("Banner", root.transform, 0, 1.5f);
            // The banner gets a TextMesh and a MeshRenderer before LocalizedTextMesh is added to
            // the same object.
            banner.Add<TextMesh>();
            banner.Add<MeshRenderer>();
            Sign<LocalizedTextMesh>(banner, "Sign/welcome");
        }
    }
}
