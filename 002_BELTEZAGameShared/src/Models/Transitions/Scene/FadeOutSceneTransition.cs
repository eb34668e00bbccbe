/*
 * Draws a full-screen colour that grows from transparent to solid over the duration, hiding the
 * scene underneath.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

[JsonTypeRegistry(typeof(FadeOutSceneTransition), typeof(BaseSceneTransition), typeof(BaseTransition), typeof(ITransition))]
public class FadeOutSceneTransition : BaseSceneTransition
{
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override string Name => "Fade Out";
    private GeneratedTextureResource Pixel { get; set; }
    private Color color = Color.Black;
    public Color Color
    {
        get { return color; }
        set
        {
            // TransparentColor is rebuilt only when the value really changes, keeping Color's RGB
            // with zero alpha.
            if (UpdateProperty<Color>(ref this.color, value))
            {
                TransparentColor = new(Color.Red, Color.Green, Color.Blue, 0f);
            }
        }
    }
    private Color TransparentColor { get; set; } = Color.TransparentBlack;

    public override void Dispose()
    {
        base.Dispose();
        Pixel?.Dispose();
    }

    public override void Render()
    {
        if (Elapsed < Duration)
        {
            Pixel?.Dispose();
            // Same as a fade-in but interpolating from TransparentColor toward Color. At half the
            // duration the fraction is 0.5, halfway between the two. Each frame's 1×1 texture
            // replaces the last, and nothing is drawn once Elapsed reaches Duration.
            Pixel = GameAgent.Resources.GenerateTexture(1, 1, new Color[] { this.TransparentColor.Interpolate(Color, (float)(Elapsed.TotalSeconds / Duration.TotalSeconds)) });
            GameAgent.Graphics.Draw(Pixel, new Rectangle2D(0, 0, GameAgent.Graphics.Width, GameAgent.Graphics.Height));
        }
    }
}
