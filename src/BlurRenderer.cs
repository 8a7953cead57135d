/*
 * Renders the Blur effect. The source is first downsampled into a temporary texture with shader
 * pass 0. Each iteration then runs pass 1 and then pass 2, each writing into a new temporary
 * texture, and the last one is copied to the destination.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public sealed class BlurRenderer : PostProcessEffectRenderer<Blur>
{
    Shader shader;
    int parameterID;
    public override void Init()
    {
        base.Init();
        shader = Shader.Find("Hidden/Blur");
        parameterID = Shader.PropertyToID("_Parameter");
    }

    public override void Render(PostProcessRenderContext context)
    {
        int iteration = settings.blurIterations;
        
        if(iteration == 0)
        {
            context.command.Blit(context.source, context.destination);
        }
        else
        {
            var cmd = context.command;
            var sheet = context.propertySheets.Get(shader);

            // Downsample 1 gives 1/2 and downsample 2 gives 1/4, so the blur size is scaled to the
            // smaller texture: size 3 at downsample 1 becomes 1.5.
            float scaling = 1f / (1f * (1 << settings.downsample));
            float blurSize = settings.blurSize;

            sheet.properties.SetFloat(parameterID, blurSize * scaling);

            // Shifting divides by the same power of two: 1920x1080 at downsample 1 gives 960x540.
            int rtW = context.width >> settings.downsample;
            int rtH = context.height >> settings.downsample;

            var rt = RenderTexture.GetTemporary(rtW, rtH, 0, context.sourceFormat);
            rt.filterMode = FilterMode.Bilinear;

            RuntimeUtilities.BlitFullscreenTriangle(cmd, context.source, rt, sheet, 0);

            for (int i = 0; i < iteration; i++)
            {
                float iterationOffset = i * 1.0f;

                // Each iteration widens the spread by its index, so a scaled size of 1.5 gives
                // 1.5, 2.5, 3.5 and so on.
                sheet.properties.SetFloat(parameterID, blurSize * scaling + iterationOffset);

                var rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, context.sourceFormat);
                rt2.filterMode = FilterMode.Bilinear;

                RuntimeUtilities.BlitFullscreenTriangle(cmd, rt, rt2, sheet, 1);

                // Each texture is released once it has been read, so only one temporary is held
                // between passes; the last one is released after the final copy.
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;


                var rt3 = RenderTexture.GetTemporary(rtW, rtH, 0, context.sourceFormat);
                rt3.filterMode = FilterMode.Bilinear;

                RuntimeUtilities.BlitFullscreenTriangle(cmd, rt, rt3, sheet, 2);

                RenderTexture.ReleaseTemporary(rt);
                rt = rt3;
            }

            context.command.Blit(rt, context.destination);
            RenderTexture.ReleaseTemporary(rt);
        }
    }
}
