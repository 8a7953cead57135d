/*
 * Named font set for the legacy Font and for TextMeshPro on screen-space canvases, world-space
 * canvases and non-canvas text.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationFontData {
    public string name;
    public Font font;
    public TMPro.TMP_FontAsset tmpFont_canvas_screenSpace;
    public TMPro.TMP_FontAsset tmpFont_canvas_worldSpace;
    public TMPro.TMP_FontAsset tmpFont_nonCanvas;
}
