/*
 * Fills a legacy UI Text with the localized value of key in a chosen letter case, and swaps in the
 * active language's font. It refreshes on enable once localization is initialized, and again
 * whenever LocalizationManager.SetActiveLanguage runs. Subclasses override UpdateText for other
 * text components.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {
    public string key;
    public LeterCase letterCase;
    /// <summary>
    /// When false, only the font is swapped and the text set elsewhere is kept.
    /// </summary>
    public bool autoUpdateText = true;

    protected void OnEnable () {
        if (LocalizationManager.HasInitizialized) {
            UpdateText();
        }
	}

    protected string GetText(){
        string text = LocalizationManager.GetLocalizedValue(key);

        if (letterCase == LeterCase.Uppercase) {
            text = text.ToUpper();
        } else if(letterCase == LeterCase.Lowercase){
            text = text.ToLower();
        } else if(letterCase == LeterCase.Capitalisation && !string.IsNullOrEmpty(text)){
            // Only the first character is raised, so "hello world" becomes "Hello world"; an empty
            // string is left alone.
            text = char.ToUpper(text[0]) + text.Substring(1);
        }

        return text;
    }

    public virtual void UpdateText() {
        Text text = GetComponent<Text>();
        if (autoUpdateText) {
            text.text = GetText();
        }

        text.font = LocalizationManager.GetActiveFontData().font;
    }

    public enum LeterCase{
        DontChange, Uppercase, Lowercase, Capitalisation
    }
}
