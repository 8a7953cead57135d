// Stand-in for Fungus: the language setting. Localization keeps the active language (the
// game translates its texts itself, through I2); SetLanguage is the command that changes it
// and remembers the most recent choice for the Localization of scenes loaded later.
using UnityEngine;

namespace Fungus
{
    public class Localization : MonoBehaviour
    {
        public string activeLanguage = "";

        public string ActiveLanguage => activeLanguage;

        protected virtual void Start()
        {
            if (!string.IsNullOrEmpty(SetLanguage.mostRecentLanguage)) SetActiveLanguage(SetLanguage.mostRecentLanguage);
        }

        public virtual void SetActiveLanguage(string languageCode, bool forceUpdate = false)
        {
            if (!forceUpdate && languageCode == activeLanguage) return;
            activeLanguage = languageCode ?? "";
            SetLanguage.mostRecentLanguage = activeLanguage;
        }
    }

    [CommandInfo("Narrative", "Set Language", "Sets the active language.")]
    public class SetLanguage : Command
    {
        /// <summary>The language set last, by this command or by the game.</summary>
        public static string mostRecentLanguage = "";

        public string languageCode = "";

        public override void OnEnter()
        {
            mostRecentLanguage = languageCode;
            Localization localization = FindObjectOfType<Localization>();
            if (localization != null) localization.SetActiveLanguage(languageCode, true);
            Continue();
        }
    }
}
