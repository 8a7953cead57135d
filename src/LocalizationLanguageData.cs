/*
 * Per-language settings: the code that LocalizationManagerLibrary.GetLanguageIndex matches, a
 * display name, font assets and a flag sprite.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationLanguageData {
	public string code;
    public string displayName;
    public Font font;
    public TMPro.TMP_FontAsset tmpFont_canvas_screenSpace;
    public TMPro.TMP_FontAsset tmpFont_canvas_worldSpace;
    public TMPro.TMP_FontAsset tmpFont_nonCanvas;
    public Sprite flag;
}
