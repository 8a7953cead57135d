// Stand-in for the Unity engine's post-processing package (UnityEngine.Rendering.PostProcessing):
// effect settings with their parameters, the effect renderer base, and a render context whose
// command buffer records the blits it is given instead of drawing them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Effect renderers get a property sheet per shader from the context's factory, set its floats
    /// and pass it to BlitFullscreenTriangle, which records the blit with a copy of the sheet's
    /// floats taken at that moment, so later SetFloat calls leave earlier records unchanged.
    /// </summary>
    public enum PostProcessEvent { BeforeTransparent, BeforeStack, AfterStack }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PostProcessAttribute : Attribute
    {
        public readonly Type renderer;
        public readonly PostProcessEvent eventType;
        public readonly string menuItem;
        public readonly bool allowInSceneView;

        public PostProcessAttribute(Type renderer, PostProcessEvent eventType, string menuItem, bool allowInSceneView = true)
        {
            this.renderer = renderer;
            this.eventType = eventType;
            this.menuItem = menuItem;
            this.allowInSceneView = allowInSceneView;
        }
    }

    [Serializable]
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;
        public static implicit operator T(ParameterOverride<T> prop) => prop.value;
    }

    [Serializable] public sealed class IntParameter : ParameterOverride<int> { }
    [Serializable] public sealed class FloatParameter : ParameterOverride<float> { }
    [Serializable] public sealed class BoolParameter : ParameterOverride<bool> { }

    [Serializable]
    public class PostProcessEffectSettings : ScriptableObject
    {
        public BoolParameter enabled = new BoolParameter { value = true };
    }

    public abstract class PostProcessEffectRenderer
    {
        public virtual void Init() { }
        public abstract void Render(PostProcessRenderContext context);
    }

    public abstract class PostProcessEffectRenderer<T> : PostProcessEffectRenderer where T : PostProcessEffectSettings
    {
        public T settings { get; internal set; }

        /// <summary>Host: gives the renderer its settings, as the post-process layer does.</summary>
        public void SetSettings(T value) => settings = value;
    }

    public sealed class MaterialPropertyBlock
    {
        /// <summary>
        /// Only float properties are kept here, in a dictionary keyed by property ID; Unity's
        /// MaterialPropertyBlock also holds vectors, colors, matrices and textures.
        /// </summary>
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
    }

    public sealed class PropertySheet
    {
        public readonly Shader shader;
        public readonly MaterialPropertyBlock properties = new MaterialPropertyBlock();
        internal PropertySheet(Shader shader) { this.shader = shader; }
    }

    public sealed class PropertySheetFactory
    {
        readonly Dictionary<Shader, PropertySheet> sheets = new Dictionary<Shader, PropertySheet>();

        public PropertySheet Get(Shader shader)
        {
            if (!sheets.TryGetValue(shader, out var sheet)) sheets[shader] = sheet = new PropertySheet(shader);
            return sheet;
        }
    }

    /// <summary>One recorded blit: what was read, what was written, which pass and the value
    /// of the sheet's parameters at that time.</summary>
    public sealed class RecordedBlit
    {
        public Texture source;
        public Texture destination;
        public int pass;
        public int sourceWidth;
        public int sourceHeight;
        public Dictionary<int, float> parameters;
    }

    public sealed class CommandBuffer
    {
        public readonly List<RecordedBlit> blits = new List<RecordedBlit>();

        public void Blit(Texture source, Texture destination) => Record(source, destination, -1, null);

        internal void Record(Texture source, Texture destination, int pass, PropertySheet sheet)
        {
            blits.Add(new RecordedBlit
            {
                source = source,
                destination = destination,
                pass = pass,
                sourceWidth = source != null ? source.width : 0,
                sourceHeight = source != null ? source.height : 0,
                parameters = sheet != null ? new Dictionary<int, float>(sheet.properties.floats) : null,
            });
        }
    }

    public sealed class PostProcessRenderContext
    {
        public CommandBuffer command = new CommandBuffer();
        public Texture source;
        public Texture destination;
        public int width;
        public int height;
        public RenderTextureFormat sourceFormat = RenderTextureFormat.Default;
        public PropertySheetFactory propertySheets = new PropertySheetFactory();
        public Camera camera;
    }

    public static class RuntimeUtilities
    {
        public static void BlitFullscreenTriangle(CommandBuffer cmd, Texture source, Texture destination, PropertySheet propertySheet, int pass)
            => cmd.Record(source, destination, pass, propertySheet);
    }
}
