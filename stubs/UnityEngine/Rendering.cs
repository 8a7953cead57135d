// Stand-in for the Unity engine (UnityEngine): the renderer side. Camera (orthographic size and
// point conversion), SpriteRenderer, sprites, textures, materials, shaders and fonts are plain
// value holders; art is a blank placeholder named after its asset. AudioSource holds its clip,
// volume and play state; ParticleSystem counts what it emits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Sprite sizes are texture pixels over pixelsPerUnit, so Placeholder("x", 2, 1) gets a 200 by
    /// 100 texture and 2 by 1 unit bounds, which SpriteRenderer scales by the object's lossy scale;
    /// Camera maps points from orthographicSize and the Screen size.
    /// </summary>
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum RenderTextureFormat { ARGB32, Default, DefaultHDR }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }

    public class Texture : Object
    {
        public int width = 1;
        public int height = 1;
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }

        /// <summary>
        /// Every call makes a new texture, and the depth and format arguments are not stored; Unity
        /// reuses pooled temporaries, and its ReleaseTemporary returns one to the pool rather than
        /// destroying it.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
            => new RenderTexture(width, height, depthBuffer);

        public static void ReleaseTemporary(RenderTexture temp) => Object.DestroyImmediate(temp);
    }

    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D(100, 100);
        public float pixelsPerUnit = 100f;
        public Vector2 pivot = new Vector2(50, 50);

        /// <summary>A blank placeholder sprite named after its asset, one unit square unless given.</summary>
        public static Sprite Placeholder(string name, float width = 1f, float height = 1f)
        {
            var s = new Sprite { name = name };
            s.texture = new Texture2D((int)(width * s.pixelsPerUnit), (int)(height * s.pixelsPerUnit)) { name = name };
            s.pivot = new Vector2(s.texture.width / 2f, s.texture.height / 2f);
            return s;
        }

        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0));
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, whereas Unity's Find gives null for a shader it does
        /// not know.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(string name, float value) => values[name] = value;
    }

    public class Font : Object
    {
        public Material material = new Material((Shader)null);
        public Font() { }
    }

    /// <summary>World-space text drawn by a MeshRenderer on the same object.</summary>
    public class TextMesh : Component
    {
        public string text = "";
        public Font font;
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        /// <summary>
        /// This material is a field of its own, unrelated to sharedMaterial; Unity's material
        /// property makes a per-renderer copy of the shared material on first access.
        /// </summary>
        public Material material = new Material((Shader)null);
        public Material sharedMaterial;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
        public SpriteDrawMode drawMode;
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = sprite.bounds.size;
                Vector3 scale = transform.lossyScale;
                // Sliced and tiled draw modes, the size field, the sprite's pivot and the object's
                // rotation play no part here, though Unity's sprite bounds take them into account.
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x * scale.x), Math.Abs(s.y * scale.y), 0));
            }
        }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>An orthographic camera over a 16:9 screen; converts points with its size.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public RenderTexture targetTexture;
        public float depth;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
            => Engine.LiveComponents<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3((p.x - c.x + w) / (2 * w), (p.y - c.y + h) / (2 * h), p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = orthographicSize * aspect;
            return new Vector3(c.x - w + v.x * 2 * w, c.y - h + v.y * 2 * h, c.z + v.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public static AudioClip Placeholder(string name) => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float time;
        bool playing;

        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Play and Stop only set flags: time never advances and a clip never ends by itself, while
        /// in Unity a sound that does not loop stops once its clip has finished.
        /// </summary>
        public void Play() { playing = true; }
        public void Stop() { playing = false; time = 0f; }
    }

    public class ParticleSystem : Component
    {
        bool playing = true;
        bool paused;

        /// <summary>How many particles Emit was asked for, in all.</summary>
        public int emittedCount;

        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;

        public void Play() { playing = true; paused = false; }
        public void Play(bool withChildren) { foreach (var p in Family(withChildren)) p.Play(); }
        public void Pause() { paused = true; }
        public void Pause(bool withChildren) { foreach (var p in Family(withChildren)) p.Pause(); }
        public void Stop() { playing = false; paused = false; }
        public void Stop(bool withChildren) { foreach (var p in Family(withChildren)) p.Stop(); }
        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Emit(int count) { emittedCount += count; }
    }
}

namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
