/*
 * LocalizedText for a canvas TextMeshProUGUI. It chooses the world-space or screen-space font
 * asset from the render mode of the nearest Canvas on this object or its parents. The screen-space
 * font is also used when no canvas is found.
 */
using UnityEngine;
using TMPro;

public class LocalizedTextMeshProUGUI : LocalizedText {
    public override void UpdateText() {
        TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
        if (autoUpdateText) {
            text.text = GetText();
        }

        Transform parent = transform;
        Canvas canvas = null;
        // Stops at the first Canvas found, starting with this object itself.
        while (parent && !canvas) {
            canvas = parent.GetComponent<Canvas>();
            parent = parent.parent;
        }

        if (canvas == null) {
            Debug.Log("ASD");
        }

        if (canvas != null && canvas.renderMode == RenderMode.WorldSpace) {
            text.font = LocalizationManager.GetActiveFontData().tmpFont_canvas_worldSpace;
        }else{
            text.font = LocalizationManager.GetActiveFontData().tmpFont_canvas_screenSpace;
        }
    }
}
