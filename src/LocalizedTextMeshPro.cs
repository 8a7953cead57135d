/*
 * LocalizedText for a non-canvas TextMeshPro, which takes the active language's non-canvas font
 * asset.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshPro : LocalizedText {
    public override void UpdateText(){
        TextMeshPro text = GetComponent<TextMeshPro>();
        if (autoUpdateText){
            text.text = GetText();
        }

        text.font = LocalizationManager.GetActiveFontData().tmpFont_nonCanvas;
    }
}
