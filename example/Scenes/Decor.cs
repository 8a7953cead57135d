using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>A street with the game's decor and effect pieces, and a library scene with the
    /// hold-to-listen control.</summary>
    public static class DecorScenes
    {
        [Scene("DecorScene")]
        static void DecorScene()
        {
            GameObject root = GameScenes.Root("DecorRoot");
            Transform r = root.transform;
            GameScenes.Map("DecorScene", -6, 6).transform.SetParent(r);

            // Movers: a bus wrapping on world x, a boat wrapping on its harbour's local x, a
            // cloud kept around the camera and a car mirrored around 0.
            SpriteObj("Bus", r, "bus", 1.5f, 0.5f).gameObject.Add<HorizontalMovingObject>(m => { m.Set("speed", 1f); m.minX = -2; m.maxX = 2; });
            var harbor = Obj("Harbor", r, 3, -2);
            SpriteObj("Boat", harbor.transform, "boat", 0.5f, 0).gameObject.Add<HorizontalMovingObject>(m => { m.Set("speed", -0.5f); m.minX = -1; m.maxX = 1; m.boundaryIsGlobal = false; });
            SpriteObj("SkyCloud", r, "cloud", 4, 2).gameObject.Add<ParallaxCloud>().Set("speed", 3f);
            var car = SpriteObj("Car", r, "car", 2, -1.5f).gameObject;
            car.Add<Animator>().SetClip("drive", 1f, null, true).SetClip("driveFast", 1f, null, true);
            car.Add<Vehicle>(v => v.Set("speed", 1.5f).Set("boundX", -3f).Set("animName", new[] { "drive", "driveFast" }));

            // Triggers along the way to the right, each acting on its own object.
            Trigger("LampTrigger", r, 0.8f, "activator", SpriteObj("Lamp", r, "lamp", 1, 0).gameObject).SetActive(false);
            Trigger("SignTrigger", r, 1.4f, "deactivator", SpriteObj("Sign", r, "sign", 1.5f, 0).gameObject);
            Trigger("CrateTrigger", r, 2.0f, "destroyer", SpriteObj("Crate", r, "crate", 2.5f, -1).gameObject);
            Trigger("KiteTrigger", r, 2.6f, "instantiator", SpriteObj("Kite", r, "kite", 3, 1.5f).gameObject);
            Trigger("LeftBoundTrigger", r, 3.2f, "leftMovementBound", null, true);
            Trigger("RightBoundTrigger", r, 3.8f, "rightMovementBound", null);

            // Stalls per checkpoint; MapManager.TRto is the checkpoint the player came to.
            foreach (var (name, checkpoint, x) in new[] { ("Stall0", 0, -4f), ("Stall1", 1, -3.5f), ("warung", 1, -3f) })
                SpriteObj(name, r, "stall", x, 0).gameObject.Add<MapManager>().checkpoint = checkpoint;

            // Effects driven by the scene's events.
            var paper = SpriteObj("Paper", r, "paper", -2, 1).gameObject;
            paper.Add<_2dxFX_BurnFX>();
            paper.Add<BurnFxControl>();
            var statue = SpriteObj("Statue", r, "statue", -1, 1).gameObject;
            statue.Add<_2dxFX_GrayScale>();
            statue.Add<GrayscaleController>();
            var smoke = Obj("Smoke", r, -3, 1);
            smoke.Add<ParticleSystem>();
            smoke.Add<ParticleController>();
            Obj("Spark", smoke.transform).Add<ParticleSystem>();

            // A log panel capped at 300x200 by LayoutMaxSize, sized by the layout stand-in.
            var canvas = Ui("DecorCanvas", r);
            canvas.Add<Canvas>();
            var list = Ui("LogList", canvas.transform);
            list.Add<LayoutMaxSize>(l => { l.maxWidth = 300; l.maxHeight = 200; });
            var content = (RectTransform)Ui("LogContent", list.transform).transform;
            canvas.Add<LayoutSystem>(l => l.content = content);

            // The blur effect at each downsample, as the post-processing layer would run it.
            for (int d = 0; d <= 2; d++)
            {
                int downsample = d;
                Obj("Blur" + d, r).Add<BlurLayer>(b => b.settings = Asset<Blur>(s => { s.downsample.value = downsample; s.blurSize.value = 3; s.blurIterations.value = 2; }));
            }
            Obj("BlurOff", r).Add<BlurLayer>(b => b.settings = Asset<Blur>(s => s.blurIterations.value = 0));

            // A Cinemachine rig: the brain's camera with its faders and eyes, and the virtual camera.
            var vcam = Obj("CineVcam", r);
            vcam.Add<Cinemachine.CinemachineVirtualCamera>();
            vcam.Add<Cinemachine.CinemachineFramingTransposer>();
            vcam.Add<Cinemachine.CinemachineConfiner>();
            var cine = Obj("CineCamera", r, -5, 0);
            cine.Add<Cinemachine.CinemachineBrain>();
            cine.Add<CineManager>(c =>
            {
                c.dialogueFader = SpriteObj("CineFader", cine.transform, "fader");
                c.Set("vcam", vcam.GetComponent<Cinemachine.CinemachineVirtualCamera>());
                c.Set("transitionEye", new[] { SpriteObj("CineEyeTop", cine.transform, "eye", 0, 4.2f).transform, SpriteObj("CineEyeBottom", cine.transform, "eye", 0, -4.2f).transform });
            });
        }

        static GameObject Trigger(string name, Transform parent, float x, string type, GameObject target, bool dontDestroy = false)
        {
            GameObject go = Obj(name, parent, x, -1.02f);
            go.Add<BoxCollider2D>(b => b.size = new Vector2(0.2f, 1f));
            var kind = System.Enum.Parse(typeof(playerTriggerAction).GetNestedType("triggerType", System.Reflection.BindingFlags.NonPublic), type);
            go.Add<playerTriggerAction>().Set("TypeTrigger", kind).Set("obj", target).Set("dontDestroy", dontDestroy);
            return target;
        }

        /// <summary>The library: Marin peeps at the teacher while Space is held; the whispered
        /// lines and the faders fade with the press and release.</summary>
        [Scene("LibraryScene")]
        static void LibraryScene()
        {
            GameObject root = GameScenes.Root("LibraryRoot");
            Transform r = root.transform;
            GameScenes.Map("LibraryScene", 0, 0, "", "", false, false).transform.SetParent(r);
            var canvas = Ui("LibraryCanvas", r);
            canvas.Add<Canvas>();
            Ui("Whisper", canvas.transform, 0, 100).Add<Text>(t => t.text = "...and then the exam...");
            var guru = SpriteObj("Teacher", r, "teacher", 1, -1).gameObject.Add<Animator>();
            guru.SetClip("talk", 1f, null, true).SetClip("toTalk", 0.5f);
            var marinAnim = SpriteObj("Marin", r, "marin", -1, -1).gameObject.Add<Animator>();
            marinAnim.SetClip("toListen", 0.5f);
            var peeper = SpriteObj("Peeper", r, "marinPeep", -1.5f, -1).gameObject;
            peeper.Add<AudioSource>();
            peeper.Add<Animator>().SetClip("peep", 0.5f, "backFadeOut").SetClip("unpeep", 0.5f, "backFadeIn")
                .SetClip("listenGasp", 0.5f).SetClip("toListen", 0.5f);
            peeper.Add<libraryEavesdrop>(l =>
            {
                l.OnPressAnimation = "peep";
                l.OnReleaseAnimation = "unpeep";
                l.backFader = SpriteObj("BackFader", r, "fader");
                l.backFader.color = new Color(0, 0, 0, 0);
                l.fronFader = SpriteObj("FrontFader", r, "fader");
                l.fronFader.color = new Color(0, 0, 0, 0);
                l.Set("dialogKey", "Library").Set("guruAnim", guru).Set("marinAnim", marinAnim);
            });
            var flowchart = Obj("Flowchart", r).Add<Flowchart>();
            var line = flowchart.AddBlock("Library1", "Library1").AddCommand<FungusFMODPlay>();
            line.eventAudio = "event:/VO/Library1";
            line.typeFMOD = FungusFMODPlay.tipe.SFX;
        }
    }

    /// <summary>Host side: the UI layout system's part for the LayoutMaxSize elements under it.
    /// `Measure W H` is the content text measuring W×H; each pass asks every element for its
    /// layout input and sizes it as a content size fitter does (its preferred size where set,
    /// else its children's extent), telling it when its rect changed, until the size settles.</summary>
    public class LayoutSystem : MonoBehaviour
    {
        public RectTransform content;

        static string F(float v) => v.ToString("0.##", CultureInfo.InvariantCulture);

        public void Measure(float width, float height)
        {
            content.sizeDelta = new Vector2(width, height);
            foreach (LayoutMaxSize element in GetComponentsInChildren<LayoutMaxSize>())
            {
                var rect = (RectTransform)element.transform;
                for (int pass = 0; pass < 4; pass++)
                {
                    element.CalculateLayoutInputHorizontal();
                    element.CalculateLayoutInputVertical();
                    Vector2 extent = Extent(rect);
                    var size = new Vector2(element.preferredWidth != -1 ? element.preferredWidth : extent.x,
                        element.preferredHeight != -1 ? element.preferredHeight : extent.y);
                    if (size == rect.sizeDelta) break;
                    rect.sizeDelta = size;
                    element.SendMessage("OnRectTransformDimensionsChange", SendMessageOptions.DontRequireReceiver);
                }
                Debug.Log($"Layout {element.name}: content ({F(width)}, {F(height)}) preferred ({F(element.preferredWidth)}, {F(element.preferredHeight)}) size ({F(rect.sizeDelta.x)}, {F(rect.sizeDelta.y)})");
            }
        }

        static Vector2 Extent(RectTransform rect)
        {
            var children = Enumerable.Range(0, rect.childCount).Select(i => rect.GetChild(i) as RectTransform).Where(c => c != null).ToList();
            if (children.Count == 0) return rect.sizeDelta;
            float left = children.Min(c => c.localPosition.x - c.sizeDelta.x * c.pivot.x), right = children.Max(c => c.localPosition.x + c.sizeDelta.x * (1 - c.pivot.x));
            float bottom = children.Min(c => c.localPosition.y - c.sizeDelta.y * c.pivot.y), top = children.Max(c => c.localPosition.y + c.sizeDelta.y * (1 - c.pivot.y));
            return new Vector2(right - left, top - bottom);
        }
    }

    /// <summary>Host side: the post-processing layer's part for one Blur volume. `Render` runs
    /// the effect over a screen-sized frame through the post-processing stand-in's context and
    /// prints the blits the command buffer recorded.</summary>
    public class BlurLayer : MonoBehaviour
    {
        public Blur settings;
        BlurRenderer blur;

        public void Render()
        {
            if (blur == null)
            {
                blur = new BlurRenderer();
                blur.SetSettings(settings);
                blur.Init();
            }
            var context = new PostProcessRenderContext
            {
                width = Screen.width,
                height = Screen.height,
                source = new RenderTexture(Screen.width, Screen.height, 0) { name = "source" },
                destination = new RenderTexture(Screen.width, Screen.height, 0) { name = "destination" },
            };
            blur.Render(context);
            int parameter = Shader.PropertyToID("_Parameter");
            var temporaries = new HashSet<Texture>();
            foreach (RecordedBlit b in context.command.blits)
            {
                string value = b.parameters != null && b.parameters.TryGetValue(parameter, out float p) ? " _Parameter=" + p.ToString("0.##", CultureInfo.InvariantCulture) : "";
                Debug.Log($"Blur {name} pass {b.pass}: {Tex(b.source)} {b.sourceWidth}x{b.sourceHeight} -> {Tex(b.destination)} {b.destination.width}x{b.destination.height}{value}");
                foreach (Texture t in new[] { b.source, b.destination }) if ((object)t != context.source && (object)t != context.destination) temporaries.Add(t);
            }
            Debug.Log($"Blur {name}: {temporaries.Count} temporaries, {temporaries.Count(t => t != null)} still held");
        }

        static string Tex(Texture t) => string.IsNullOrEmpty(t.name) ? "temp" : t.name;
    }
}
