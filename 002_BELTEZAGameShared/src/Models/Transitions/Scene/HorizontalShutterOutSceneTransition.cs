/*
 * Draws two bars of one colour from the left and right screen edges that shrink toward the edges
 * over the duration, uncovering the scene from the centre outward.
 */
using System.Text.Json.Serialization;
using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Attributes;
using BELTEZA.Game.Shared.Models.Natives;
using BELTEZA.Game.Shared.Models.Resources;
using Color = BELTEZA.Game.Shared.Models.Natives.Color;

namespace BELTEZA.Game.Shared.Models.Transitions.Scene;

[JsonTypeRegistry(typeof(HorizontalShutterOutSceneTransition), typeof(BaseSceneTransition), typeof(BaseTransition), typeof(ITransition))]
public class HorizontalShutterOutSceneTransition : BaseSceneTransition
{
    [JsonIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public override string Name => "Horizontal Shutter Out";
    private GeneratedTextureResource Pixel { get; set; }
    private Color color = Color.Black;
    public Color Color
    {
        get { return color; }
        set
        {
            // Only a real change rebuilds the 1×1 texture. Because Resources is null-checked,
            // setting Color before resources exist leaves Pixel null until OnStart creates it.
            if (UpdateProperty<Color>(ref this.color, value))
            {
                Pixel?.Dispose();
                Pixel = GameAgent.Resources?.GenerateTexture(1, 1, new Color[] { Color });
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();
        Pixel?.Dispose();
    }

    public override void OnStart()
    {
        base.OnStart();

        // Builds the 1×1 colour texture that both bars stretch.
        Pixel = GameAgent.Resources.GenerateTexture(1, 1, new Color[] { Color });
    }

    public override void Render()
    {
        if (Elapsed < Duration)
        {
            // Each bar spans half the width scaled by the remaining fraction. Example: width 800
            // at a quarter of the duration gives 400 × 0.75 = 300, so the bars cover 0–300 and
            // 500–800.
            int width = (int)(GameAgent.Graphics.Width / 2 * (1f - (float)(Elapsed.TotalSeconds / Duration.TotalSeconds)));
            // The tint is white; the colour comes from the Pixel texture.
            GameAgent.Graphics.Draw(Pixel, new(0, 0, width, GameAgent.Graphics.Height), Color.White);
            // Mirrors the left bar by starting it width pixels from the right edge.
            GameAgent.Graphics.Draw(Pixel, new(GameAgent.Graphics.Width - width, 0, width, GameAgent.Graphics.Height), Color.White);
        }
    }
}
