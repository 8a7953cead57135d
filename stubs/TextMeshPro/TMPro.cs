// Stand-in for TextMeshPro (namespace TMPro): a plain stand-in. The text components only hold
// their text, color and font asset; nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>A font asset: art, so a blank placeholder named after its asset.</summary>
    public class TMP_FontAsset : Object { }

    /// <summary>The common base of both text components; color comes from Graphic.</summary>
    public abstract class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public TMP_FontAsset font;
    }

    /// <summary>Text on a canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Text placed in the world, outside a canvas.</summary>
    public class TextMeshPro : TMP_Text { }
}
