/*
 * Settings for a custom blur drawn after the post-processing stack. Downsample shifts the
 * resolution down by powers of two, and zero iterations copies the image unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(BlurRenderer), PostProcessEvent.AfterStack, "Custom/Blur", true)]
public sealed class Blur : PostProcessEffectSettings
{
    [Range(0f, 2f)]
    public IntParameter downsample = new IntParameter { value = 1 };

    [Range(0f, 10f)]
    public FloatParameter blurSize = new FloatParameter { value = 3 };

    [Range(0f, 4f)]
    public IntParameter blurIterations = new IntParameter { value = 2 };
}
