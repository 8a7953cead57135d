/*
 * Static front end over the I2 Localization language source. Init loads the source asset and a
 * LocalizationManagerLibrary from Resources and must run first; until then both lookup methods
 * return the key unchanged. SetActiveLanguage switches I2, any Fungus Localization in the scene
 * and the saved settings to one language. It then selects the font set named by that language's
 * "Dev/fontName" term and refreshes the LocalizedText components it finds.
 */
using UnityEngine;
using I2.Loc;
using Fungus;

public class LocalizationManager : MonoBehaviour {
    public static LanguageSourceAsset languageSource;

    static string activeLanguage;
    static int activeLanguageIndex;

    static LocalizationManagerLibrary library;

    const string LIBRARY_RESOURCE_PATH = "LocalizationManagerLibrary";

    static int numberOfLanguage;

    static bool hasInitizialized = false;
    static string missingTextString = "Localized text not found";

    static LocalizationFontData activeFontData;

    public static string ActiveLanguage
    {
        get
        {
            return activeLanguage;
        }
    }

    public static int ActiveLanguageIndex {
        get {
            return activeLanguageIndex;
        }
    }

    public static int NumberOfLanguage {
        get {
            return numberOfLanguage;
        }
    }

    public static void Init () {
        languageSource = Resources.Load<LanguageSourceAsset>(I2.Loc.LocalizationManager.FungusSource);
        library = Resources.Load<LocalizationManagerLibrary>(LIBRARY_RESOURCE_PATH);

        numberOfLanguage = languageSource.mSource.mLanguages.Count;

        hasInitizialized = true;
	}

    public static bool HasInitizialized {
        get {
            return hasInitizialized;
        }
    }

    public static LocalizationManagerLibrary Library {
        get {
            return library;
        }
    }

    public static void SetActiveLanguage(string language){
        // The library's index is used directly as an index into the source's language list, so
        // both lists must be in the same order. An unknown code returns -1 and falls to language
        // 0.
        SetActiveLanguage(library.GetLanguageIndex(language));
    }

    public static void SetActiveLanguage(int index){
        if (index < 0) {
            activeLanguageIndex = 0;
        }else {
            activeLanguageIndex = index;
        }

        // The index must be below NumberOfLanguage.
        activeLanguage = languageSource.mSource.mLanguages[activeLanguageIndex].Name;
        Debug.Log("SetActiveLanguage" + activeLanguageIndex + "_" + activeLanguage);
        SetLanguage.mostRecentLanguage = activeLanguage;
        I2.Loc.LocalizationManager.CurrentLanguage = activeLanguage;

        // This must come after I2's CurrentLanguage is set, because the font name is itself a
        // translated term. An unknown name gets the library's first font set.
        activeFontData = library.GetFontData(GetLocalizedValue("Dev/fontName"));
        // FindObjectsOfType returns only active objects, so inactive texts refresh through their
        // own OnEnable instead.
        foreach(LocalizedText text in FindObjectsOfType<LocalizedText>()) {
            text.UpdateText();
        }

        Localization fungusLocalization = FindObjectOfType<Localization>();
        if (fungusLocalization != null) {
            fungusLocalization.SetActiveLanguage(ActiveLanguage, true);
        }

        // Stores the choice in the in-memory save data; nothing here writes it out.
        AsftuSaveManager.Instance.mainData.activeLanguage = activeLanguage;
    }

    public static LocalizationFontData GetActiveFontData(){
        return activeFontData;
    }

    public static string GetLocalizedValue(string key) {
        if (hasInitizialized) {
            string translation;
            // A missing term returns the key itself, for example the raw "Interaction/Talk"
            // string.
            if (I2.Loc.LocalizationManager.TryGetTranslation(key, out translation, true, 0, true, false, null, null)) {
                return translation;
            } else {
                return key;
            }
        } else {
            return key;
        }
    }

    public static string GetLocalizedValue(LocalizationKey key){
        return GetLocalizedValue(key.ToString());
    }

    public static string GetFungusLocalizedValue(string sceneName, string key)
    {
        if (hasInitizialized)
        {
            // Reads the term directly at activeLanguageIndex rather than through I2's current
            // language; a missing term returns the key.
            TermData termData = languageSource.mSource.GetTermData(key);
            if (termData != null)
            {
                return termData.GetTranslation(activeLanguageIndex);
            }
            else
            {
                return key;
            }
        }else{
            return key;
        }
    }

    public static Sprite GetFlag(int languageIndex){
        // Flag sprites are looked up by the source's language name under Flag/.
        return Resources.Load<Sprite>("Flag/" + languageSource.mSource.mLanguages[languageIndex].Name);
    }
}
