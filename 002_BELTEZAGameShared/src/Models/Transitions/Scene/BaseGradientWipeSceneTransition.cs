/*
 * Covers the screen with a black overlay whose alpha varies pixel by pixel with the brightness of
 * a gradient image, so the scene is wiped in an order set by that image's shading. OnStart loads
 * the image once, turns each pixel into a black pixel plus a brightness value, and creates a
 * texture of the same size. Update then recomputes every alpha from the elapsed fraction and
 * uploads it, and Render stretches the texture over the whole screen. ReadyToRender links the two
 * steps: it blocks recomputing until a Render has drawn the last upload, so the pixels are rebuilt
 * at most once per drawn frame.
 */
using System;
using System.Threading.Tasks;

using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

public abstract class BaseGradientWipeSceneTransition : BaseSceneTransition
{
    /// <summary>
    /// True from an upload in UpdateGradient until the next Render draws it; while true, Update
    /// calls skip the per-pixel work.
    /// </summary>
    protected bool ReadyToRender { get; private set; } = false;
    /// <summary>
    /// Weighted brightness of each gradient pixel (0.299 R + 0.587 G + 0.114 B), indexed like
    /// gradientPixels; it sets when each pixel changes.
    /// </summary>
    protected float[] GradientPixelBrightness { get; set; }

    private string gradientImage;
    public string GradientImage
    {
        get { return gradientImage; }
        set
        {
            UpdateProperty<string>(ref this.gradientImage, value, nameof(GradientImage));
        }
    }

    private OptimizedColor[] gradientPixels;
    private GeneratedTextureResource gradientTexture;

    /// <summary>
    /// False makes the overlay clear over time; a subclass returning true builds the overlay up
    /// instead.
    /// </summary>
    protected virtual bool ReverseAlpha => false;

    public override void Dispose()
    {
        base.Dispose();
        GradientPixelBrightness = null;
        gradientPixels = null;
        gradientTexture?.Dispose();
    }

    public override void OnStart()
    {
        base.OnStart();

        // With no duration, no texture is made and gradientPixels stays null, so UpdateGradient
        // and Render do nothing.
        if (Duration > TimeSpan.Zero)
        {
            using (TextureResource gradientResource = new(GradientImage))
            {
                if (gradientResource.Value != null)
                {
                    Color[] masterGradientPixels = GameAgent.Resources.ReadPixelsFromTexture(gradientResource);
                    gradientPixels = new OptimizedColor[masterGradientPixels.Length];
                    GradientPixelBrightness = new float[gradientPixels.Length];
                    _ = Parallel.For(0, gradientPixels.Length, (int i) =>
                    {
                        gradientPixels[i] = new OptimizedColor()
                        {
                            A = (byte)(masterGradientPixels[i].Alpha * 255f),
                            R = (byte)(masterGradientPixels[i].Red * 255f),
                            G = (byte)(masterGradientPixels[i].Green * 255f),
                            B = (byte)(masterGradientPixels[i].Blue * 255f),
                        };
                        GradientPixelBrightness[i] = (0.299f * masterGradientPixels[i].Red) + (0.587f * masterGradientPixels[i].Green) + (0.114f * masterGradientPixels[i].Blue);
                        // Colour is dropped once the brightness is taken, so the overlay is black
                        // and only alpha varies.
                        gradientPixels[i].R = gradientPixels[i].G = gradientPixels[i].B = 0;
                    });
                    gradientTexture = GameAgent.Resources.GenerateTexture(gradientResource.Width, gradientResource.Height, this.gradientPixels);
                    this.UpdateGradient();
                }
            }
        }
    }

    public override void Render()
    {
        base.Render();

        if (gradientTexture != null)
        {
            GameAgent.Graphics.Draw(gradientTexture, new Rectangle2D(0, 0, GameAgent.Graphics.Width, GameAgent.Graphics.Height));

            ReadyToRender = false;
        }
    }

    public override void Update(TimeSpan interval, TimeSpan total)
    {
        this.UpdateGradient();
        base.Update(interval, total);
    }

    private void UpdateGradient()
    {
        if (ReadyToRender || gradientPixels == null)
        {
            return;
        }
        // At or past the end, every pixel is forced fully opaque (reverse) or fully transparent,
        // whatever its brightness.
        if (Elapsed >= Duration)
        {
            if (ReverseAlpha)
            {
                Parallel.For(0, gradientPixels.Length, (int i) =>
                {
                    gradientPixels[i].A = 255;
                });
            }
            else
            {
                Parallel.For(0, gradientPixels.Length, (int i) =>
                {
                    gradientPixels[i].A = 0;
                });
            }
        }
        else if (GradientPixelBrightness != null)
        {
            if (ReverseAlpha)
            {
                Parallel.For(0, gradientPixels.Length, (int i) =>
                {
                    // Uses the remaining fraction: at the start val is 1 and every pixel is
                    // transparent, and a pixel turns opaque once brightness + remaining falls
                    // below 1, so dark pixels are covered first.
                    float val = MathAgent.Clamp(GradientPixelBrightness[i] + (float)((Duration.TotalMilliseconds - Elapsed.TotalMilliseconds) / Duration.TotalMilliseconds), 0f, 1f);
                    gradientPixels[i].A = (byte)(255f - (val * 255f));
                });
            }
            else
            {
                Parallel.For(0, gradientPixels.Length, (int i) =>
                {
                    // Example: brightness 0.3 at half the duration gives val 0.8 and alpha 255 -
                    // 204 = 51. At the start alpha is 255 × (1 - brightness), so brighter pixels
                    // clear first.
                    float val = MathAgent.Clamp(GradientPixelBrightness[i] + (float)(Elapsed.TotalMilliseconds / Duration.TotalMilliseconds), 0f, 1f);
                    gradientPixels[i].A = (byte)(255f - (val * 255f));
                });
            }
        }
        GameAgent.Resources.WritePixelsToTexture(gradientTexture, this.gradientPixels);
        ReadyToRender = true;
    }
}
