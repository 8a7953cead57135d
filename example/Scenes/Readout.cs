/*
 * Logs one line describing what a viewer sees of a scene object. Print looks the object up by name
 * through Host.FindObject, and Camera takes the main camera; both pass the object to Describe.
 * Describe starts with activity and position, then adds a key=value part for each component type
 * it finds on the object, and joins the parts with spaces. The object survives scene loads, so
 * calls reach it in any scene.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Host side: on `call Readout.Print NAME` prints what a viewer sees of the named
    /// object that `show` leaves out (activity, animation, facing, colour, effect amounts,
    /// particles, layout size); `call Readout.Camera` does the same for the main camera and the
    /// screen it draws to. One lives among the persistent objects.</summary>
    public class Readout : MonoBehaviour
    {
        void Awake() => DontDestroyOnLoad(gameObject);

        /// <summary>
        /// Prints at most two decimals with the invariant culture, so 1.5f prints 1.5 and 0.333f
        /// prints 0.33 whatever the locale.
        /// </summary>
        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        public void Camera() => Debug.Log(Describe(UnityEngine.Camera.main.gameObject));

        public void Print(string name)
        {
            GameObject go;
            // A lookup that throws ArgumentException is logged as gone, and the exception goes no
            // further.
            try { go = Host.FindObject(name); }
            catch (System.ArgumentException) { Debug.Log($"Readout {name}: gone"); return; }
            Debug.Log(Describe(go));
        }

        static string Describe(GameObject go)
        {
            // Only x and y are printed; z is left out of the readout.
            Vector3 p = go.transform.position;
            var parts = new List<string> { $"Readout {go.name}: active={go.activeInHierarchy}", $"pos=({F(p.x)}, {F(p.y)})" };
            var anim = go.GetComponent<Animator>();
            if (anim != null) parts.Add("anim=" + anim.CurrentState);
            var sr = go.GetComponent<SpriteRenderer>();
            if (sr != null) parts.Add("flipX=" + sr.flipX);
            Color? color = go.GetComponent<Text>()?.color ?? go.GetComponent<Image>()?.color ?? sr?.color;
            // Channels print in Color's 0 to 1 range, e.g. an opaque orange prints as (1, 0.5, 0,
            // 1).
            if (color is Color c) parts.Add($"color=({F(c.r)}, {F(c.g)}, {F(c.b)}, {F(c.a)})");
            var gray = go.GetComponent<_2dxFX_GrayScale>();
            if (gray != null) parts.Add("gray=" + F(gray._EffectAmount));
            var burn = go.GetComponent<_2dxFX_BurnFX>();
            if (burn != null) parts.Add("burn=" + F(burn.Destroyed));
            var ps = go.GetComponent<ParticleSystem>();
            // The paused test comes first, so a paused system reads paused and not playing.
            if (ps != null) parts.Add($"particles={(ps.isPaused ? "paused" : ps.isPlaying ? "playing" : "stopped")} emitted={ps.emittedCount}");
            var rect = go.transform as RectTransform;
            var layout = go.GetComponent<LayoutElement>();
            if (layout != null) parts.Add($"preferred=({F(layout.preferredWidth)}, {F(layout.preferredHeight)}) size=({F(rect.sizeDelta.x)}, {F(rect.sizeDelta.y)})");
            if (go.GetComponent<UnityEngine.Camera>() != null) parts.Add($"screen={Screen.width}x{Screen.height} fullScreen={Screen.fullScreen}");
            var cam = go.GetComponent<DynamicCamera>();
            if (cam != null) parts.Add($"rightOnly={cam.rightOnly} leftOnly={cam.leftOnly}");
            return string.Join(" ", parts);
        }
    }
}
