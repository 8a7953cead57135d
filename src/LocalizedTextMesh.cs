/*
 * LocalizedText for a legacy TextMesh. After swapping the font it also gives the MeshRenderer the
 * font's material, so the glyphs draw from the new font's atlas.
 */
using UnityEngine;

public class LocalizedTextMesh : LocalizedText {
    public override void UpdateText() {
        TextMesh text = GetComponent<TextMesh>();
        if (autoUpdateText)
        {
            text.text = GetText();
        }

        text.font = LocalizationManager.GetActiveFontData().font;
        text.GetComponent<MeshRenderer>().material = text.font.material;
    }
}
